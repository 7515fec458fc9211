/*
 * Runs one monster's part in a battle: while begun and unpaused, a gauge fills at a rate set by
 * the monster's speed, and when it is full a player monster hands its turn to BattleCore while an
 * enemy uses a random move. BattleCore wires each monster with SetBattleCore, then drives the
 * gauge with Begin, End, SetWaiting and ResetBattleTimer. Drops onto the monster either send a
 * dragged move to BattleCore with this monster as the target or apply a healing or capture item
 * here. HP and MP changes go to the MonsterStats found on this object or a parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MonsterBattle : MonoBehaviour, IDropHandler
{
    //Speed 50 fills the gauge in two seconds.
    const float SPEED_SCALE = 50f;
    public const float FULL_TIMER = 2f;

    private BattleCore battleCore;
    private bool isEnemy;
    private int index;

    private MonsterStats stats;
    private MonsterAnimator monsterAnimator;
    private RectTransform myRectTransform;
    private RectTransform myRectTransformParent;

    private bool active = false;
    private bool waiting = false;
    private float battleTimer = 0f;
    private bool dead = false;
    private bool captured = false;
    private int captureIndex = -1;

    public MonsterStats Stats => stats;
    public bool Active => active;
    public float BattleTimer => battleTimer;
    public bool Dead => dead;
    public bool Captured => captured;
    public int CaptureIndex => captureIndex;
    public bool IsAnimating => monsterAnimator.IsAnimating;
    public RectTransform MyRectTransform => myRectTransform;
    public RectTransform MyRectTransformParent => myRectTransformParent;

    public bool ShowXP { get; set; }

    void Awake()
    {
        stats = GetComponentInParent<MonsterStats>();
        monsterAnimator = GetComponentInParent<MonsterAnimator>();
        myRectTransform = GetComponent<RectTransform>();
        myRectTransformParent = transform.parent.GetComponent<RectTransform>();
    }

    void Update()
    {
        // Nothing in this class clears dead or captured, so either one stops the gauge for good.
        if (!active || waiting || dead || captured || BattleCore.IsPaused)
        {
            return;
        }

        // Speed 25 adds 0.5 per second and fills the gauge in four seconds; speed 100 fills it in
        // one.
        battleTimer = Mathf.Min(battleTimer + Time.deltaTime * stats.baseSpeed / SPEED_SCALE, FULL_TIMER);

        // A full timer stays at 2, so the branch below runs every frame until the monster is held
        // or its timer is reset.
        if (battleTimer < FULL_TIMER)
        {
            return;
        }

        if (!isEnemy)
        {
            //BattleCore sets us waiting until the move is over.
            battleCore.StartPlayerMove(stats, index, myRectTransformParent);
        }
        else if (TeamAlive())
        {
            // With no player monster alive, an enemy keeps its full gauge and does nothing.
            UseRandomMove();
        }
    }

    public void SetBattleCore(BattleCore battleCore, bool isEnemy, int index)
    {
        this.battleCore = battleCore;
        this.isEnemy = isEnemy;
        this.index = index;

        monsterAnimator.SetEnemy(isEnemy);
    }

    public void Begin()
    {
        active = true;
        battleTimer = 0f;
    }

    public void End()
    {
        active = false;
    }

    /// <summary>
    /// A monster with 5 HP that takes 8 damage ends at 0 and returns true; calling Die is left to
    /// the caller.
    /// </summary>
    public bool TakeDamage(int damage)
    {
        stats.currHP = Mathf.Max(0, stats.currHP - damage);
        monsterAnimator.HurtAnim();

        return stats.currHP == 0;
    }

    public void Die()
    {
        dead = true;
        monsterAnimator.DieAnim();
    }

    public void RemoveMP(int mp)
    {
        stats.RemoveMP(mp);
    }

    public void AttackAnim()
    {
        monsterAnimator.AttackAnim();
    }

    public void Move()
    {
        monsterAnimator.MoveAnim();
    }

    public void ResetBattleTimer()
    {
        battleTimer = 0f;
    }

    public void SetWaiting(bool waiting)
    {
        this.waiting = waiting;
    }

    /// <summary>
    /// Counts every MonsterBattle under the same root, this one included, so player monsters count
    /// only if they share that root.
    /// </summary>
    private bool TeamAlive()
    {
        foreach (MonsterBattle monsterBattle in transform.root.GetComponentsInChildren<MonsterBattle>())
        {
            if (!monsterBattle.isEnemy && !monsterBattle.Dead)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empty slots hold 0 and are skipped: slots 3, 0, 5, 0 pick 3 or 5 half the time each, and at
    /// least one slot must be nonzero.
    /// </summary>
    private void UseRandomMove()
    {
        List<int> moves = new List<int>();
        foreach (int moveID in new int[] { stats.move1, stats.move2, stats.move3, stats.move4 })
        {
            if (moveID != 0)
            {
                moves.Add(moveID);
            }
        }

        battleCore.UseEnemyMove(stats, moves[Random.Range(0, moves.Count)]);
        AttackAnim();
        ResetBattleTimer();
    }

    /// <summary>
    /// A usable move takes priority; a move that is not usable falls through to the item check.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            DraggableMove move = eventData.pointerDrag.GetComponent<DraggableMove>();
            DraggableSimple item = eventData.pointerDrag.GetComponent<DraggableSimple>();

            if (move != null && move.Usable)
            {
                battleCore.HitMonsterWithPlayerMove(move.MoveBaseData, isEnemy, index);
            }
            else if (item != null && item.enabled)
            {
                UseItem(item);
            }
        }
    }

    /// <summary>
    /// Any drop that fails these checks does nothing and keeps the item.
    /// </summary>
    private void UseItem(DraggableSimple item)
    {
        ItemBaseData itemBaseData = Database.GetItemBaseData(item.DragID);

        if (itemBaseData.ContainsValueTag("heal") && !isEnemy && !dead)
        {
            stats.GainHP(int.Parse(itemBaseData.GetTagValue("heal")));
            item.Use();
        }
        else if (itemBaseData.ContainsTag("capture") && isEnemy && !dead && !captured && SaveManager.MonsterSlotAvailable())
        {
            // The item is spent before the roll, so a failed try still uses it up.
            item.Use();

            // The roll is 0 to 99, so difficulty 30 succeeds on 70 rolls out of 100, difficulty 0
            // on all of them and 100 on none.
            if (Random.Range(0, 100) >= stats.MyBaseData.capture_difficulty)
            {
                captured = true;
                monsterAnimator.TamedAnim();

                MonsterDisplayBase display = stats.GetComponent<MonsterDisplayBase>();
                captureIndex = SaveManager.AddNewMonster(new MonsterSave(display, stats, stats.MyBaseData.UpperName));
            }
            else
            {
                Debug.Log(stats.MyBaseData.UpperName + " broke free!");
            }
        }
    }
}
