/*
 * Keeps a single SaveData in memory for the whole game and exposes it through static methods. Save
 * writes it as JSON to save.json in the persistent data path, and Load reads it back. Most
 * accessors call Init first, which loads the file when nothing is in memory and makes sure the
 * unlocked maps list holds at least the default map. Methods that skip Init, such as SetMonster,
 * AddUnlockedMap, HasEquipment, RemoveEquipment and AddNewMonster, need the data to be already set
 * or loaded. Captured monster names live in a separate list outside SaveData.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class SaveManager
{
    private const string DEFAULT_MAP_NAME = "Slimy Ground";
    /// <summary>
    /// Built once, when the class is first used.
    /// </summary>
    private static string fileName = Application.persistentDataPath + "/save.json";

    private static SaveData saveData = null;

    /// <summary>
    /// The tutorial flags go straight to saveData without calling Init, so a save must already be
    /// loaded or set.
    /// </summary>
    public static bool Tutorial1
    {
        get
        {
            return saveData.tutorial1;
        }
        set
        {
            saveData.tutorial1 = value;
        }
    }
    public static bool Tutorial2
    {
        get
        {
            return saveData.tutorial2;
        }
        set
        {
            saveData.tutorial2 = value;
        }
    }
    public static bool Tutorial3
    {
        get
        {
            return saveData.tutorial3;
        }
        set
        {
            saveData.tutorial3 = value;
        }
    }
    
    /// <summary>
    /// Replaces the in-memory save wholesale; Init will not reload while this is non-null.
    /// </summary>
    public static void SetSaveData(SaveData data)
    {
        saveData = data;
    }

    /// <summary>
    /// Returns false and writes nothing when no data is in memory; otherwise it overwrites the
    /// file.
    /// </summary>
    public static bool Save()
    {
        if(saveData == null)
        {
            return false;
        }

        var json = JsonUtility.ToJson(saveData);

        File.WriteAllText(fileName, json);
        Debug.Log("Saved to " + fileName);
        return true;
    }

    /// <summary>
    /// When team is true this writes to the 4-slot team array, otherwise to the 16-slot storage
    /// array; index must fit the chosen array.
    /// </summary>
    public static void SetMonster(MonsterSave monster, int index, bool team)
    { 
        Debug.Log($"Index: {index}. Team: {team}. SaveData Teams {saveData.team.Length}, SaveData Monsters {saveData.monsters.Length}");
        if(team)
        {
            saveData.team[index] = monster;
        }
        else
        {
            saveData.monsters[index] = monster;
        }
    }

    /// <summary>
    /// Touches only the storage array, and the slot at index must already hold a monster.
    /// </summary>
    public static void SetMonsterName(string name, int index)
    {
        Debug.Log("SetMonsterName index is " + index.ToString());
        saveData.monsters[index].nickname = name;

    }

    public static void SetMaterialBag(int[] materials)
    {
        saveData.materialBag = materials;
    }

    public static int[] GetMaterialBag()
    {
        return saveData.materialBag;
    }

    /// <summary>
    /// Zeroes every entry in place, keeping the array and its length; the bag must have been set
    /// first.
    /// </summary>
    public static void EmptyMaterialBag()
    {
        for(int i = 0; i < saveData.materialBag.Length; ++i)
        {
            saveData.materialBag[i] = 0;
        }
    }
    /// <summary>
    /// Uses map_key as the unique identifier for each map
    /// </summary>
    public static void SetFogInfo(string mapKey, List<FogSaveInfo> fogSaves)
    {
        // Matches on map_key. An existing entry gets its tile list replaced by the given list;
        // otherwise a new entry is appended.
        Init();
        // Check if it already exists
        foreach(FogSaveMap s in saveData.fogSaves)
        {
            if(s.map_key == mapKey)
            {
                s.tiles = fogSaves;
                return; // If we found it, set the data and end 
            }
        }
        FogSaveMap fogMap = new FogSaveMap();
        fogMap.map_key = mapKey;
        fogMap.tiles = fogSaves;
        saveData.fogSaves.Add(fogMap);
    }

    /// <summary>
    /// Uses map_key as the unique identifier for each map
    /// </summary>
    public static List<FogSaveInfo> GetFogInfo(string mapKey)
    {
        // An unknown key yields a fresh empty list that is not stored, so adding to it saves
        // nothing until SetFogInfo is called.
        Init();
        foreach(FogSaveMap s in saveData.fogSaves)
        {
            if(s.map_key == mapKey)
            {
                return s.tiles;
            }
        }
        return new List<FogSaveInfo>();
    }

    /// <summary>
    /// ID 0 is ignored. The first stack with a matching ID grows by amountToIncrease; if there is
    /// none, a new stack is appended. For example, calling AddItem(7) twice gives one stack of item
    /// 7 with amount 2.
    /// </summary>
    public static void AddItem(int id, int amountToIncrease = 1)
    {
        Init();

        if(id == 0)
        {
            return;
        }

        for(int i = 0; i < saveData.itemStorage.Count; ++i)
        {
            if (saveData.itemStorage[i].ID == id)
            {
                Debug.Log("Increasing " + Database.GetItemBaseData(saveData.itemStorage[i].ID).name + " by " + amountToIncrease.ToString());
                saveData.itemStorage[i].amount +=  amountToIncrease;
                return;
            }
        }
        var save = new ItemSave()
        {
            amount = amountToIncrease,
            ID = id
        };
        saveData.itemStorage.Add(save);
        return;
    }

    /// <summary>
    /// Subtracts from the first matching stack without a floor, so the amount can reach zero or
    /// below while the entry stays in the list; an unknown id does nothing.
    /// </summary>
    public static void RemoveItem(int id, int amount = 1)
    {
        Init();

        if(id == 0)
        {
            return;
        }

        for(int i = 0; i < saveData.itemStorage.Count; ++i)
        {
            if(saveData.itemStorage[i].ID == id)
            {
                saveData.itemStorage[i].amount -= amount;
                return;
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so edits by callers change the save.
    /// </summary>
    public static List<ItemSave> GetItemSaves()
    {
        Init();
        return saveData.itemStorage;
    }

    /// <summary>
    /// Items not in storage count as 0.
    /// </summary>
    public static int GetItemCount(int id)
    {
        Init();
        foreach(ItemSave save in saveData.itemStorage)
        {
            if(save.ID == id)
            {
                return save.amount;
            }
        }

        return 0;
    }

    /// <summary>
    /// Attempts to load data, returns false if no save file exists
    /// </summary>
    public static bool Load()
    {
        // A missing file leaves saveData untouched and returns false.
        if(File.Exists(fileName))
        {
            var json = File.ReadAllText(fileName);
            saveData = JsonUtility.FromJson<SaveData>(json);

            // Entries read back with speciesID 0 are treated as empty slots and set to null, so
            // later code can test slots against null.
            for(int i = 0; i < saveData.monsters.Length; ++i)
            {
                if(saveData.monsters[i].speciesID == 0)
                {
                    saveData.monsters[i] = null;
                }
            }

            for(int i = 0; i < saveData.team.Length; ++i)
            {
                if(saveData.team[i].speciesID == 0)
                {
                    saveData.team[i] = null;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The array is returned by reference, so writing into it changes the save directly.
    /// </summary>
    public static MonsterSave[] GetMonsters()
    {
        Init();
        return saveData.monsters;
    }

    public static MonsterSave[] GetTeam()
    {
        Init();
        return saveData.team;
    }

    public static List<string> GetUnlockedMapKeys()
    {
        Init();
        return saveData.unlockedMaps;
    }

    /// <summary>
    /// Skips Init and ignores a key that is already present, so each map appears once.
    /// </summary>
    public static void AddUnlockedMap(string key)
    {
        if(saveData.unlockedMaps.Contains(key))
        {
            return;
        }
        saveData.unlockedMaps.Add(key);
    }
    public static List<int> GetUnlockedRecipes()
    {
        Init();
        return saveData.unlockedRecipes;
    }

    /// <summary>
    /// Duplicate recipe ids are ignored.
    /// </summary>
    public static void AddUnlockedRecipe(int key)
    {
        Init();
        if(saveData.unlockedRecipes.Contains(key))
        {
            return;
        }
        saveData.unlockedRecipes.Add(key);
        Debug.Log($"Unlocking recipe {key}");
    }

    /// <summary>
    /// A slot counts as free when it is null, holds ID 0, or has amount 0.
    /// </summary>
    public static bool HasEmptyEquipmentSlot()
    {
        Init();
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            if(saveData.equipment[i] == null)
            {
                return true;
            }

            if(saveData.equipment[i].ID == 0 || saveData.equipment[i].amount == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stacks with a zero or negative amount do not count as holding the item.
    /// </summary>
    public static bool HasEquipment(int itemID)
    {
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            if(saveData.equipment[i] != null && saveData.equipment[i].ID == itemID && saveData.equipment[i].amount > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Consumes one unit from the matching stack with the smallest positive amount, nulling any
    /// matching stack at zero or below during the scan. Example: three slots hold item 5 with
    /// amounts 3, 1 and 0. The third is cleared, the second is picked, drops to 0 and is cleared
    /// too, leaving 3 in the first.
    /// </summary>
    public static void RemoveEquipment(int itemID)
    {
        int pickedIndex = -1;
        int lowestAmount = int.MaxValue;
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            if(saveData.equipment[i] != null && saveData.equipment[i].ID == itemID)
            {
                //null it out while we're here if it's at or below 0
                if(saveData.equipment[i].amount <= 0)
                {
                    saveData.equipment[i] = null;
                }
                else if(saveData.equipment[i].amount < lowestAmount)
                {
                    pickedIndex = i;
                    lowestAmount = saveData.equipment[i].amount;
                }
            }
        }

        if(pickedIndex != -1)
        {
            saveData.equipment[pickedIndex].amount -= 1;
            if(saveData.equipment[pickedIndex].amount <= 0)
            {
                saveData.equipment[pickedIndex] = null;
            }
        }
    }

    /// <summary>
    /// Walks the slots in order. A stack of this item that can take the whole amount without
    /// passing maxStack is topped up. A free slot is taken only when EquipmentSlotAmountSpace
    /// reports less room than the amount. Example with maxStack 10, adding 3: for slots [empty,
    /// item at 2], slot 0 is skipped because slot 1 has 8 free, and slot 1 grows to 5. For slots
    /// [item at 8, empty], slot 1 gets a new stack of 3.
    /// </summary>
    public static void AddToEquipmentSlot(int itemID, int amount, int maxStack)
    {
        Init();
        //Check THIS BEFORE you use the function. This will not check for you.
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            if(saveData.equipment[i] != null && saveData.equipment[i].ID == itemID && saveData.equipment[i].amount + amount <= maxStack)
            {
                //We found an available slot already with the item, and it can take the amount we're giving it.
                saveData.equipment[i].amount += amount;
                return;
            }
            else if((saveData.equipment[i] == null || saveData.equipment[i].ID == 0 || saveData.equipment[i].amount==0) && EquipmentSlotAmountSpace(itemID, maxStack) < amount)
            {
                //At this point, we know that we haven't been able to find a slot with already the item in there,
                //or we have but it can't take our amount
                //So, we give it a new slot
                saveData.equipment[i] = new ItemSave()
                {
                    amount = amount,
                    ID = itemID
                };
                return;
            }
            //At some point, it will go through the entire thing with no available slots, but
            //again, this check is on them making sure we actually have a space available
        }
    }

    /// <summary>
    /// Reports the free room in the first stack of this item that is below maxStack, or 0 if there
    /// is none; a stack of 8 with maxStack 10 gives 2.
    /// </summary>
    public static int EquipmentSlotAmountSpace(int itemID, int maxStack)
    {
        Init();
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            if(saveData.equipment[i] != null && saveData.equipment[i].ID == itemID && saveData.equipment[i].amount < maxStack)
            {
                return maxStack - saveData.equipment[i].amount;
            }
        }
        return 0;
    }

    /// <summary>
    /// slotID must be a valid index into the equipment array. An empty slot is left alone, and the
    /// stack is cleared once it reaches zero.
    /// </summary>
    public static void UseFromEquipmentSlot(int slotID)
    {
        Init();
        if(saveData.equipment[slotID] == null)
        {
            return;
        }

        saveData.equipment[slotID].amount -= 1;
        if(saveData.equipment[slotID].amount <= 0)
        {
            saveData.equipment[slotID] = null;
        }
    }

    /// <summary>
    /// Moves the whole stack back into item storage through AddItem before clearing the slot.
    /// </summary>
    public static void RemoveFromEquipmentSlot(int slotID)
    {
        Init();
        if(saveData.equipment[slotID] != null)
        {
            AddItem(saveData.equipment[slotID].ID, saveData.equipment[slotID].amount);
            saveData.equipment[slotID] = null;
        }
    }

    /// <summary>
    /// Clears every slot without returning the items to storage, unlike RemoveFromEquipmentSlot.
    /// </summary>
    public static void RemoveAllEquipment()
    {
        Init();
        for(int i = 0; i < saveData.equipment.Length; ++i)
        {
            saveData.equipment[i] = null;
        }
    }

    public static ItemSave GetEquipmentSlot(int slotID)
    {
        Init();
        return saveData.equipment[slotID];
    }

    /// <summary>
    /// When nothing is in memory it tries Load, logging an error if no file exists. It then creates
    /// the unlocked maps list if it is missing and seeds it with the default map when empty, so the
    /// list is never empty after Init.
    /// </summary>
    private static void Init()
    {
        if(saveData == null)
        {
            // Attempt to load, return if failed. There's nothing to save so we should just error or catch 
            // this case EARLIER (Like, in the main menu - "No save found!")
            if(!Load())
            {
                Debug.LogError("There is no save data and nothing to load! Can't get monsters!");
            }
        }
        if(saveData.unlockedMaps == null)
        {
            saveData.unlockedMaps = new List<string>();
        }
        if(saveData.unlockedMaps.Count == 0)
        {
            saveData.unlockedMaps.Add(DEFAULT_MAP_NAME);
        }
    }

    /// <summary>
    /// Looks only at the storage array, treating null or speciesID 0 as free.
    /// </summary>
    public static bool MonsterSlotAvailable()
    {
        for(int i = 0; i < saveData.monsters.Length; ++i)
        {
            if(saveData.monsters[i] == null || saveData.monsters[i].speciesID == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Places the monster in the first free storage slot and returns that index, or -1 when every
    /// slot is taken.
    /// </summary>
    public static int AddNewMonster(MonsterSave monsterSave)
    {
        for(int i = 0; i < saveData.monsters.Length; ++i)
        {
            if(saveData.monsters[i] == null || saveData.monsters[i].speciesID == 0)
            {
                saveData.monsters[i] = monsterSave;
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Checks only that the file is present, not that it can be read.
    /// </summary>
    public static bool SaveExists()
    {
        return File.Exists(fileName);
    }

    /// <summary>
    /// Lives outside SaveData, so these names are never written by Save and last only while the
    /// game runs.
    /// </summary>
    private static List<string> capturedMonsters = new List<string>();
    public static List<string> GetCapturedMonsterNames()
    {
        return capturedMonsters;
    }
    public static void ClearCapturedMonsterNames()
    {
        capturedMonsters.Clear();
    }
    
    public static void AddCapturedMonsterName(string nickname)
    {
        capturedMonsters.Add(nickname);
    }
}
