/*
 * Runs a real-time battle between the player's team and randomly drawn enemies, driven from
 * Unity's per-frame Update. BeginEncounter spawns enemies by weighted random choice and may show a
 * tutorial sign. A ready team monster calls StartPlayerMove, and the chosen move arrives at
 * HitMonsterWithPlayerMove, while enemies attack through UseEnemyMove. Each hit ends in
 * CheckDeaths, which sets flags that Update acts on once nothing is paused: a loss saves and loads
 * the Home scene, and a win runs EndEncounter, which pays drops and splits XP. Update then feeds
 * that XP in over time, queues level-up menus and finally hands control back to the map, so
 * SetMapControl must be called before an encounter can end or equipment can be used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattleCore : MonoBehaviour
{
    private List<MonsterBattle> team = new List<MonsterBattle>();
    /// <summary>
    /// Each enemy is told its position in this list when it spawns, and the list is only cleared in
    /// EndEncounter, so its order stays fixed for the whole encounter.
    /// </summary>
    private List<MonsterBattle> enemies = new List<MonsterBattle>();
    /// <summary>
    /// Team index of the monster whose move is being chosen. StartPlayerMove sets it, and
    /// HitMonsterWithPlayerMove and EndPlayerMove read it, so those must run after a
    /// StartPlayerMove call.
    /// </summary>
    private int moveUserIndex = -1;


    public TempPrefabHolder prefabHolder;

    public RectTransform monsterParent;
    public MonsterSlotController monsterSlotController;
    public RectTransform[] enemyPositions;
    public GameObject BattleBarsPrefab;

    public MapTileDisplayController mapDisplayer;

    public DraggableMove move1;
    public DraggableMove move2;
    public DraggableMove move3;
    public DraggableMove move4;

    public EquipmentSlotHome[] equipmentSlotHomes;

    public RectTransform currentMonsterDisplay;

    public AnimatedMessages animatedMessages;

    public LevelUpMenu levelUpMenu;

    public MoveDisplay moveDisplay;

    public CapturedMonsterPrompt capturedMonsterPrompt;

    /// <summary>
    /// Each chance is compared against a roll from 0 to 1. The rare roll is made separately from
    /// the common one, so one enemy can give both drops.
    /// </summary>
    const float COMMON_DROP_CHANCE = 0.4f;
    const float RARE_DROP_CHANCE = 0.08f;

    public GameObject sign;
    public TextMeshProUGUI signText;

    private MapControl mapControl;

    /// <summary>
    /// Set by CheckDeaths but acted on only in Update while not paused, so the ending waits for
    /// open menus and running animations to finish.
    /// </summary>
    private bool readyToEndEncounter = false;
    private bool playerLost = false;

    /// <summary>
    /// Static, so every instance shares it through IsPaused; CheckPaused recomputes it each frame.
    /// </summary>
    private static bool paused = false;

    /// <summary>
    /// Queue of team indices waiting for a level-up menu. Opening one menu pauses the battle, so
    /// the next entry waits until the current menu closes.
    /// </summary>
    private List<int> monsters_to_level = new List<int>();

    /// <summary>
    /// Move placed in the first slot when the current monster has no usable move.
    /// </summary>
    const int NO_MOVES_ID = 3;


    public static bool IsPaused => paused;

    public int TeamCount => team.Count;

    private void Update()
    {
        for (int i = 0; i < equipmentSlotHomes.Length; i++)
        {
            // A used item is taken out of the save, the text of both the battle and map copies of
            // the slot is refreshed, and the flag is cleared so the item is consumed once. The use
            // then counts as the current monster's turn.
            if (equipmentSlotHomes[i].ItemUsed)
            {
                SaveManager.UseFromEquipmentSlot(i);

                equipmentSlotHomes[i].UpdateText();
                mapControl.equipmentSlotHomes[i].UpdateText();
                equipmentSlotHomes[i].ClearItemUsed();
                EndPlayerMove();
            }
        }

        // Pause is recomputed first so the ending, level-up and XP steps below all see this
        // frame's state.
        CheckPaused();

        if (readyToEndEncounter && !IsPaused)
        {
            if (playerLost)
            {
                // The flag is cleared before RunHome loads another scene, and the return skips the
                // rest of this frame.
                readyToEndEncounter = false;
                RunHome();
                return;
            }
            else
            {
                EndEncounter();
                readyToEndEncounter = false;
            }
        }

        if (monsters_to_level.Count > 0 && !IsPaused)
        {
            //Display Level Up Menu
            MonsterDisplayBase monsterDisplay = team[monsters_to_level[0]].Stats.GetComponent<MonsterDisplayBase>();
            // Builds a MonsterSave from the first queued member's display and stats to fill the
            // menu. Activating the menu makes CheckPaused report paused on the next frame.
            MonsterSave monsterSave = new MonsterSave(monsterDisplay, team[monsters_to_level[0]].Stats, monsterDisplay.monsterName);

            levelUpMenu.Init(monsterSave);

            levelUpMenu.gameObject.SetActive(true);

            monsters_to_level.RemoveAt(0);
        }


        //Gain new level XP

        if (xp_mode && !IsPaused)
        {
            // Fractional XP builds up at xp_gained per SECONDS_FOR_XP seconds, so a grant of any
            // size takes about 1.5 s. For example, xp_gained 30 with a 0.02 s frame adds 0.4 per
            // frame.
            xp_growth += xp_gained * Time.deltaTime / SECONDS_FOR_XP;
            
            //one xp at a time.
            if (xp_growth >= 1)
            {
                uint trueGrowth = Convert.ToUInt32(Mathf.FloorToInt(xp_growth));

                // Clamps the grant so the total given never exceeds xp_gained. For example,
                // xp_gained 10, xp_given 9 and growth 2.3 floor to 2, which is clamped to 1.
                if (trueGrowth + xp_given > xp_gained)
                {
                    trueGrowth = xp_gained - xp_given;
                }

                for (int i = 0; i < team.Count; i++)
                {
                    if (!(team[i].Dead))
                    {
                        // Every living member gets the same amount. A true return from GainExp
                        // queues a level-up menu and adds any move learned at the new level.
                        if (team[i].Stats.GainExp(trueGrowth))
                        {
                            monsters_to_level.Add(i);
                            team[i].Stats.AddMoveByNewLevel();
                        }
                    }
                }
                // Only the whole points granted are removed, so the leftover fraction carries into
                // the next frame.
                xp_growth -= trueGrowth;
                xp_given += trueGrowth;
            }

            // Finishes only when all XP is paid and no level-up menu is pending. It then hides the
            // XP bars, lets the battlers run again and returns control to the map.
            if (xp_given >= xp_gained && monsters_to_level.Count == 0)
            {
                xp_mode = false;

                //Turn XP display off
                for (int i = 0; i < team.Count; i++)
                {
                    team[i].ShowXP = false;
                }

                SetAllWaiting(false);

                mapControl.EndEncounter();
            }
        }
    }

    private void CheckPaused()
    {
        // Paused while the level-up menu, the capture prompt or the sign is open, or while any
        // battler is animating.
        paused = levelUpMenu.gameObject.activeInHierarchy || capturedMonsterPrompt.gameObject.activeInHierarchy || sign.activeInHierarchy || SomeoneAnimating();
    }

    /// <summary>
    /// Make sure that all team members have stopped animating.
    /// This is to ensure that we don't pull up the next menu too soon.
    /// </summary>
    /// <returns></returns>
    private bool SomeoneAnimating()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].IsAnimating) return true;
        }
        for (int i = 0; i < team.Count; i++)
        {
            if (team[i].IsAnimating) return true;
        }

        return false;
    }

    //Added weight select
    public void BeginEncounter(EncounterBaseData encounterBaseData)
    {
        readyToEndEncounter = false;

        ClearMoveInfo();
        // Equipment stays locked until a team monster starts its move.
        SetDraggability(false);
        //No Draw. Only Win or Loss.

        int totalWeight = 0;
        foreach (EncounterMonsterBaseData eMBD in encounterBaseData.monsters)
        {
            // The sum of all weights sets the range of the roll below.
            totalWeight += eMBD.weight;
        }
        
        

        //Create n monsters in front of player.
        for (int i = 0; i < encounterBaseData.monsterCount; i++)
        {
            // The upper bound of Random.Range on ints is exclusive, so the roll runs from 1 to
            // totalWeight, and each weight is subtracted until the roll reaches 0 or below. For
            // example, with weights 3 and 1, rolls 1–3 pick the first monster and 4 picks the
            // second, a 75/25 split.
            int weight = UnityEngine.Random.Range(1, totalWeight + 1);

            foreach (EncounterMonsterBaseData eMBD in encounterBaseData.monsters)
            {
                weight -= eMBD.weight;
                if (weight <= 0)
                {
                    // The +1 makes levelMax itself reachable.
                    uint level = (uint)(UnityEngine.Random.Range(eMBD.levelMin, eMBD.levelMax + 1));

                    MonsterBaseData monsterBaseData = Database.GetMonsterBaseData(eMBD.species);

                    MonsterDisplayBase obj = Instantiate(prefabHolder.GetMonsterPrefab(monsterBaseData.name), monsterParent).GetComponent<MonsterDisplayBase>();
                    obj.Stats.BuildStats(eMBD.species, level, 0);

                    // Enemy i takes enemyPositions[i], so monsterCount must not exceed the number
                    // of positions.
                    obj.SetPosition(enemyPositions[i]);

                    MonsterBattle monsterBattle = Instantiate(BattleBarsPrefab, obj.GetComponent<RectTransform>()).GetComponent<MonsterBattle>();

                    // enemies.Count is read before the Add below, so the index given equals the
                    // enemy's position in the list.
                    monsterBattle.SetBattleCore(this, true, enemies.Count);
                    monsterBattle.Begin();

                    enemies.Add(monsterBattle);
                    break;
                }
            }
        }

        // At most one sign is shown per encounter, in a fixed order. Each flag is set before its
        // sign appears, so every sign shows once, and an open sign pauses the battle through
        // CheckPaused.
        if (!SaveManager.Tutorial1)
        {
            SaveManager.Tutorial1 = true;
            //Do explanation
            SignBaseData signBaseData = Database.GetSignBaseData(5);

            signText.text = signBaseData.text;
            sign.SetActive(true);
        }
        else if (!SaveManager.Tutorial2)
        {
            SaveManager.Tutorial2 = true;
            //Do second explanation
            SignBaseData signBaseData = Database.GetSignBaseData(6);

            signText.text = signBaseData.text;
            sign.SetActive(true);
        }
        else if (!SaveManager.Tutorial3 && SaveManager.HasEquipment(6))
        {
            SaveManager.Tutorial3 = true;
            //Do third part once the heart of steel is born.
            SignBaseData signBaseData = Database.GetSignBaseData(7);

            signText.text = signBaseData.text;
            sign.SetActive(true);


        }

        //Probably needs a visual update
        for (int i = 0; i < team.Count; i++)
        {
            // Only monsters added through AddTeamMonster before this call are started.
            team[i].Begin();
        }
    }


    public void AddTeamMonster(MonsterBattle monsterBattle)
    {
        team.Add(monsterBattle);
    }

    private void SetDraggability(bool canDrag)
    {
        foreach (EquipmentSlotHome equipmentSlotHome in equipmentSlotHomes)
        {
            // Even when canDrag is true, a slot stays locked if its item lacks the slot's required
            // tag or is used up.
            equipmentSlotHome.SetDraggable(canDrag);
        }
    }

    public void UseEnemyMove(MonsterStats enemy, int moveID)
    {
        // The enemy attacks a uniformly random living team member.
        List<int> validTargets = new List<int>();
        for (int i = 0; i < team.Count; i++)
        {
            if (!(team[i].Dead))
            {
                validTargets.Add(i);
            }
        }

        int targetIndex = validTargets[UnityEngine.Random.Range(0, validTargets.Count)];

        Debug.Log("Team ID:" + targetIndex + ", team count: " + team.Count);

        MoveBaseData moveBaseData = Database.GetMoveBaseData(moveID);

        int damage = CalculateDamage(enemy, team[targetIndex].Stats, moveBaseData);

        Debug.Log($"Taking {damage} damage!");

        animatedMessages.DamageAlly(team[targetIndex].MyRectTransformParent, damage);

        team[targetIndex].TakeDamage(damage);

        // Any death or defeat is caught here, right after the enemy's hit.
        CheckDeaths();
    }

    public void StartPlayerMove(MonsterStats stats, int teamIndex, RectTransform rectTransform)
    {
        // The marker is moved over the acting monster, and every battler is held while the player
        // chooses.
        currentMonsterDisplay.gameObject.SetActive(true);
        currentMonsterDisplay.position = rectTransform.position;
        moveUserIndex = teamIndex;

        SetAllWaiting(true);

        SetDraggability(true);

        PlacePlayerMoves(stats);
    }

    private void SetAllWaiting(bool waiting)
    {
        for (int i = 0; i < team.Count; i++)
        {
            team[i].SetWaiting(waiting);
        }
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].SetWaiting(waiting);
        }
    }

    private void PlacePlayerMoves(MonsterStats stats)
    {
        bool valid = false;

        // Every slot is placed, and valid is true if at least one placed move reports itself
        // usable.
        valid |= PlacePlayerMove(move1, stats.move1, stats.currMP);
        valid |= PlacePlayerMove(move2, stats.move2, stats.currMP);
        valid |= PlacePlayerMove(move3, stats.move3, stats.currMP);
        valid |= PlacePlayerMove(move4, stats.move4, stats.currMP);

        if (!valid)
        {
            Debug.Log("There are no moves available!");

            ClearMove(move1);
            ClearMove(move2);
            ClearMove(move3);
            ClearMove(move4);

            // The fallback move's own result is ignored; it is shown whatever MP the monster has.
            PlacePlayerMove(move1, NO_MOVES_ID, stats.currMP);
        }
    }

    //This is a bit of a hack. Apologies, future me.
    private bool PlacePlayerMove(DraggableMove move, int moveID, int monsterMP)
    {
        // ID 0 marks an empty move slot, which is hidden and never counts as usable.
        if (moveID == 0)
        {
            move.badImage.SetActive(true);
            move.gameObject.SetActive(false);
            return false;
        }

        // The move is shown even when SetMoveData reports it unusable with the current MP.
        bool validMove = move.SetMoveData(moveID, monsterMP);

        move.gameObject.SetActive(true);
        
        
        return validMove;
    }

    private void ClearMove(DraggableMove move)
    {
        move.badImage.SetActive(true);
        move.gameObject.SetActive(false);
    }

    private int CalculateDamage(MonsterStats attacker, MonsterStats defender, MoveBaseData move)
    {
        // Example: attack 10, move damage 20, defense 15 give 1.5·10·20/15 = 20, plus 2 is 22.
        // That is scaled by 0.85–1.15 to 18.7–25.3, truncated and raised by 1, giving 19–26.
        return (int)(((1.5f * attacker.attack * move.damage) / defender.defense + 2) * UnityEngine.Random.Range(0.85f, 1.15f)) + 1;
    }

    private void RunHome()
    {
        // Records the current map's fog and saves the monsters and game before loading the Home
        // scene.
        PlayerPrefs.SetInt("returning_home", 2);

        SaveManager.SetFogInfo(PlayerPrefs.GetString("map_key"), mapDisplayer.GetFogSave());

        monsterSlotController?.SaveMonsters();

        SaveManager.Save();

        SceneManager.LoadScene("Home");
    }

    public void SetMoveInfo(MoveBaseData moveBaseData)
    {
        moveDisplay.Init(moveBaseData);
        moveDisplay.gameObject.SetActive(true);
    }

    private void ClearMoveInfo()
    {
        move1.gameObject.SetActive(false);
        move2.gameObject.SetActive(false);
        move3.gameObject.SetActive(false);
        move4.gameObject.SetActive(false);

        moveDisplay.gameObject.SetActive(false);
    }

    public void HitMonsterWithPlayerMove(MoveBaseData moveBaseData, bool targetIsEnemy, int targetIndex)
    {
        Debug.Log("Hitting enemy with player move!");

        MonsterBattle user = team[moveUserIndex];

        MonsterBattle target;

        if (targetIsEnemy)
        {
            target = enemies[targetIndex];
        }
        else
        {
            target = team[targetIndex];
        }

        // A dead or captured target is ignored, so no MP is spent, the turn does not end and the
        // player can pick another target.
        if (target.Dead || target.Captured) return;
        
        int damage = CalculateDamage(user.Stats, target.Stats, moveBaseData);
        

        user.RemoveMP(moveBaseData.MP_cost);

        bool dead = target.TakeDamage(damage);

        Debug.Log($"Enemy took {damage} damage. It now has {target.Stats.currHP} HP. Is it dead? {dead}");

        if(moveBaseData.ContainsValueTag("recoil_max"))
        {
            // The tag value is a whole-number percent of the user's max HP. For example,
            // recoil_max 25 with maxHP 80 deals 20 recoil; int.Parse throws if the value is not an
            // integer.
            float recoilMaxPercent = int.Parse(moveBaseData.GetTagValue("recoil_max")) / 100f;
            Debug.Log("The percent is " + recoilMaxPercent);
            int recoilDamage = (int)(user.Stats.maxHP * recoilMaxPercent);
            user.TakeDamage(recoilDamage);
            animatedMessages.DamageAlly(user.MyRectTransformParent, recoilDamage);
        }

        // The recoil may have left the user at 0 HP, in which case the attack animation is
        // skipped; the death itself is handled in CheckDeaths.
        if (user.Stats.currHP != 0)
        {
            user.AttackAnim();
        }

        if (targetIsEnemy)
        {
            animatedMessages.DamageEnemy(target.MyRectTransformParent, damage);
        }
        else
        {
            animatedMessages.DamageAlly(target.MyRectTransformParent, damage);
        }
        EndPlayerMove();
    }

    private void EndPlayerMove()
    {
        currentMonsterDisplay.gameObject.SetActive(false);

        // Resets the acting monster's timer, then checks deaths before hiding the move UI and
        // letting every battler run again.
        team[moveUserIndex].ResetBattleTimer();

        Debug.Log("Checking Deaths");
        CheckDeaths();

        ClearMoveInfo();

        SetAllWaiting(false);

        SetDraggability(false);

        ClearMove(move1);
        ClearMove(move2);
        ClearMove(move3);
        ClearMove(move4);
    }

    private void CheckDeaths()
    {
        bool loser = false;
        for (int i = 0; i < team.Count; i++)
        {
            // A team member at 0 HP that is not yet marked dead is killed here. The flag is set
            // while any member is still alive, so no survivors means a loss.
            if (!team[i].Dead && team[i].Stats.currHP <= 0)
            {
                team[i].Die();
            }
            if (!team[i].Dead)
            {
                loser = true;
            }
        }

        // If both sides are defeated at once, playerLost stays set and Update takes the loss path.
        if (!loser)
        {
            playerLost = true;
            readyToEndEncounter = true;
        }

        bool winner = false;


        for (int i = 0; i < enemies.Count; i++)
        {
            Debug.Log("Checking enemy " + i + " for death.");
            if (!enemies[i].Dead && enemies[i].Stats.currHP <= 0)
            {
                Debug.Log("Not dead, but should be.");
                enemies[i].Die();
            }
            // Captured enemies count as beaten, so victory comes when every enemy is dead or
            // captured.
            if (!enemies[i].Dead && !enemies[i].Captured)
            {
                winner = true;
            }
        }

        if (!winner)
        {
            readyToEndEncounter = true;
        }
    }

    /// <summary>
    /// xp_gained is each living member's share, xp_given is how much has been paid so far, and
    /// xp_growth holds the fractional amount still waiting; xp_mode drives the feed in Update.
    /// </summary>
    private uint xp_gained;
    private uint xp_given;
    private float xp_growth;
    private bool xp_mode;
    const float SECONDS_FOR_XP = 1.5f;

    void EndEncounter()
    {
        currentMonsterDisplay.gameObject.SetActive(false);

        ClearMoveInfo();

        //Calculate Experience Gain
        //Remove dead Monsters from enemy list
        uint total_xp = 0;
        for (int i = 0; i < enemies.Count; i++)
        {
            // Captured enemies are passed to the map control and give no XP or drops.
            if (enemies[i].Captured)
            {
                mapControl.AddCapturedIndex(enemies[i].CaptureIndex);
                Destroy(enemies[i].Stats.gameObject);
            }
            else
            {
                total_xp += enemies[i].Stats.ExpGiven();

                // Both drop rolls happen only when the enemy has a common drop.
                if (enemies[i].Stats.commonDrop > 0)
                {
                    if (UnityEngine.Random.Range(0f, 1f) <= COMMON_DROP_CHANCE)
                    {
                        mapControl.AddMaterial(Database.GetItemBaseData(enemies[i].Stats.commonDrop));
                    }
                    if (UnityEngine.Random.Range(0f, 1f) <= RARE_DROP_CHANCE)
                    {
                        mapControl.AddMaterial(Database.GetItemBaseData(enemies[i].Stats.rareDrop));
                    }
                }
                Destroy(enemies[i].Stats.gameObject);
            }
        }
        enemies.Clear();


        Debug.Log("The team count is " + team.Count);
        //Remove XP Bar
        uint team_count = 0;
        for (int i = 0; i < team.Count; i++)
        {
            if (!team[i].Dead)
            {
                team_count++;
            }
            // End is called on every member, dead or alive, while the living ones are counted.
            team[i].End();
        }
        Debug.Log("There are " + team_count + " living monsters");
        //Display XP Gain Menu
        xp_gained = total_xp / team_count;
        xp_given = 0;

        //Display XP Level Menu
        for (int i = 0; i < team.Count; i++)
        {
            team[i].ShowXP = true;

            //Display a message over just the living monsters.
            if (!(team[i].Dead))
            {
                // XP bars are shown for everyone, but the gain message appears only over living
                // members.
                animatedMessages.GainXP(team[i].MyRectTransform, xp_gained);
            }
        }
        // Update picks up the XP feed from the next frame.
        xp_mode = true;
    }

    public void SetMapControl(MapControl mapControl)
    {
        this.mapControl = mapControl;
    }

    //On turn advancement
    public void MoveTeam()
    {
        for (int i=0; i<team.Count; i++)
        {
          // Dead members are skipped.
          if(!team[i].Dead)
          {
            team[i].Move();
          }       
        }
    }
}
