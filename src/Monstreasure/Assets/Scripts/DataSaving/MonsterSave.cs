/*
 * Serializable snapshots of a monster. MonsterSave copies species, level, experience, four move
 * ids, nickname, part indexes and colors from a display and its stats. MonsterColorSave keeps one
 * color as an id plus red, green and blue.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MonsterSave
{
    public string nickname;
    public int speciesID;
    public uint level;
    public uint experience;
    public List<int> partIndexes;
    public int move1;
    public int move2;
    public int move3;
    public int move4;
    public MonsterColorSave[] monsterColors; 

    public MonsterSave()
    {

    }
    public MonsterSave(MonsterDisplayBase display, MonsterStats monsterStats, string monsterName)
    {
        MonsterColors cols = display.GetMonsterColors();
        
        speciesID = monsterStats.speciesID;
        experience = monsterStats.experience;
        level = monsterStats.level;

        move1 = monsterStats.move1;
        move2 = monsterStats.move2;
        move3 = monsterStats.move3;
        move4 = monsterStats.move4;

        nickname = monsterName;

        
        // Sorted ids keep the color array in the same order from one save to the next.
        List<int> keys = cols.GetKeys(true); //set sort to true just incase
         
        // The list is shared with the display's MonsterColors rather than copied.
        partIndexes = cols.GetIndexes();
        monsterColors = new MonsterColorSave[keys.Count];
        for(int i = 0; i < keys.Count; ++i)
        {
            MonsterColor monsterColor = cols.GetMonsterColor(keys[i]);
            monsterColors[i] = new MonsterColorSave(monsterColor);
        }

    }

    /// <summary>
    /// Empty move slots hold 0, so passing a moveID of 0 returns true whenever any slot is empty.
    /// </summary>
    public bool KnowsMove(int moveID)
    {
        return (move1 == moveID || move2 == moveID || move3 == moveID || move4 == moveID);
    }
}

[Serializable]
public class MonsterColorSave
{
    public int id;
    public float r;
    public float g;
    public float b;

    public MonsterColorSave()
    {

    }

    /// <summary>
    /// Only the id and RGB are stored; the color's name and alpha are dropped.
    /// </summary>
    public MonsterColorSave(MonsterColor monsterColor)
    {
        id = monsterColor.id;
        r = monsterColor.color.r;
        g = monsterColor.color.g;
        b = monsterColor.color.b;
    }
}
