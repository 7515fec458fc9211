/*
 * Manages two fixed sets of monster slots, box and team, which Awake flags as not owned and owned
 * respectively. Callers check an index with CanPlaceMonster, then put a dragged monster into that
 * slot with PlaceMonster. SaveMonsters writes every slot's content to SaveManager by position,
 * with null for an empty slot, and then calls SaveManager.Save.
 */
using UnityEngine;

public class MonsterSlotController : MonoBehaviour
{
    [SerializeField]
    MonsterSlot[] boxSlots;
    [SerializeField]
    MonsterSlot[] teamSlots;

    void Awake()
    {
        foreach (MonsterSlot monsterSlot in boxSlots)
        {
            monsterSlot.SetOwned(false);
        }

        foreach(MonsterSlot monsterSlot in teamSlots)
        {
            monsterSlot.SetOwned(true);
        }
    }

    /// <summary>
    /// True when index is below the chosen array's length: with 3 team slots, index 2 gives true
    /// and index 3 gives false.
    /// </summary>
    public bool CanPlaceMonster(int index, bool onTeam)
    {
        if(onTeam)
        {
            return teamSlots.Length > index;
        }
        else
        {
            return boxSlots.Length > index;
        }
    }

    /// <summary>
    /// Indexes the array directly, so an index that CanPlaceMonster rejects throws
    /// IndexOutOfRangeException here.
    /// </summary>
    public void PlaceMonster(DraggableItem monster, int index, bool onTeam)
    {
        Debug.Log(string.Format("Placing DraggableMonster to index {0} and onTeam {1}", index, onTeam));
        if(onTeam)
        {
            teamSlots[index].PlaceMonster(monster);
        }
        else
        {
            boxSlots[index].PlaceMonster(monster);
        }
    }

    public void SaveMonsters()
    {
        MonsterSave monsterSave = null;
        Debug.Log("Box Slots has " + boxSlots.Length);
        for (int i = 0; i < boxSlots.Length; i++)
        {
            // Reset for each slot so an empty slot records null at its position instead of the
            // previous slot's save.
            monsterSave = null;
            if (boxSlots[i].MonsterDisplay != null)
            {
                monsterSave = new MonsterSave(boxSlots[i].MonsterDisplay, boxSlots[i].MonsterDisplay.Stats, boxSlots[i].MonsterDisplay.monsterName);
            }
            // Box entries are stored with onTeam false and team entries with true, so both loops
            // can use the same indices.
            SaveManager.SetMonster(monsterSave, i, false);
        }

        for (int i = 0; i < teamSlots.Length; i++)
        {
            monsterSave = null;
            if (teamSlots[i].MonsterDisplay != null)
            {
                monsterSave = new MonsterSave(teamSlots[i].MonsterDisplay, teamSlots[i].MonsterDisplay.Stats, teamSlots[i].MonsterDisplay.monsterName);
            }
            SaveManager.SetMonster(monsterSave, i, true);
        }


        //save/write it to data
        SaveManager.Save();
    }


    /// <summary>
    /// Stops at the first filled team slot; returns false when every slot is empty or there are no
    /// team slots.
    /// </summary>
    public bool HasTeamMember()
    {
        for(int i = 0; i < teamSlots.Length; i++)
        {
            if (teamSlots[i].MonsterDisplay != null)
            {
                return true;
            }
        }
        return false;
    }
}
