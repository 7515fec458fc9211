/*
 * On-disk layout of a game save, written and read as JSON by SaveManager. It holds 16 stored
 * monsters, a team of 4, 4 equipment slots, item stacks, fog per map, unlocked maps and recipes,
 * the material bag and three tutorial flags.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
    public MonsterSave[] monsters = new MonsterSave[16];
    public MonsterSave[] team = new MonsterSave[4];
    public List<ItemSave> itemStorage = new List<ItemSave>();
    public List<FogSaveMap> fogSaves = new List<FogSaveMap>();
    public List<string> unlockedMaps = new List<string>();
    public List<int> unlockedRecipes = new List<int>();
    /// <summary>
    /// Has no initializer, so it stays null until SetMaterialBag assigns it.
    /// </summary>
    public int[] materialBag;

    public ItemSave[] equipment = new ItemSave[4];

    public bool tutorial1;
    public bool tutorial2;
    public bool tutorial3;
}
/// <summary>
/// SaveManager's item and equipment methods treat an ID of 0 as no item.
/// </summary>
[Serializable]
public class ItemSave
{
    public int ID;
    public int amount;
}
