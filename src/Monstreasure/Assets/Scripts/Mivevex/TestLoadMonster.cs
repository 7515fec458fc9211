/*
 * On Awake, rebuilds monster objects from the save. Each filled storage slot and team slot whose
 * index the slot controller accepts gets the prefab for its species name. Its display and stats
 * are restored from the save, and it is placed at that same index. Team monsters also face right,
 * and in a battle area each one gets a battle bar object attached and registered with the
 * BattleCore.
 */
using UnityEngine;

public class TestLoadMonster : MonoBehaviour
{
   
    public TempPrefabHolder prefabHolder;
    public RectTransform monsterParent;
    public MonsterSlotController monsterSlotController;
    public bool battleArea;
    public GameObject BattleBarsPrefab;
    public BattleCore battleCore;
    void Awake()
    {
        MonsterSave[] monsters = SaveManager.GetMonsters();
        for(int i = 0; i < monsters.Length; ++i)
        {
            if(monsters[i] != null && monsters[i].speciesID != 0 && monsterSlotController.CanPlaceMonster(i, false))
            {
                MonsterBaseData baseData = Database.GetMonsterBaseData(monsters[i].speciesID);

                DraggableItem monster = Instantiate(prefabHolder.GetMonsterPrefab(baseData.name), monsterParent).GetComponent<DraggableItem>();
                // FromSave marks the display as created, so its Start does not randomize the looks
                // over the saved ones.
                monster.MonsterDisplay.FromSave(monsters[i]);
                monster.MonsterDisplay.Stats.FromSave(monsters[i]);
                monsterSlotController.PlaceMonster(monster, i, false);
            }
        }

        MonsterSave[] team = SaveManager.GetTeam();
        for(int i = 0; i < team.Length; ++i)
        {
            if(team[i] != null && team[i].speciesID != 0 && monsterSlotController.CanPlaceMonster(i, true))
            {
                MonsterBaseData baseData = Database.GetMonsterBaseData(team[i].speciesID);

                DraggableItem monster = Instantiate(prefabHolder.GetMonsterPrefab(baseData.name), monsterParent).GetComponent<DraggableItem>();
                monster.FaceRight();
                monster.MonsterDisplay.FromSave(team[i]);
                monster.MonsterDisplay.Stats.FromSave(team[i]);
                monsterSlotController.PlaceMonster(monster, i, true);
                if(battleArea)
                {
                    MonsterBattle monsterbattle = Instantiate(BattleBarsPrefab, monster.GetComponent<RectTransform>()).GetComponent<MonsterBattle>();
                    monsterbattle.End();
                    // TeamCount is read before AddTeamMonster, so each monster is handed the team
                    // count as it stood before its own addition.
                    monsterbattle.SetBattleCore(battleCore, false, battleCore.TeamCount);
                    battleCore.AddTeamMonster(monsterbattle);
                }
            }
        }
    }
    /// <summary>
    /// Passes saving on to the slot controller.
    /// </summary>
    public void SaveMonsters()
    {
        monsterSlotController.SaveMonsters();
    }
}
