/*
 * Holds the colors chosen for one monster, keyed by id, with a list of chosen part-option indexes
 * in the order the parts added them. MonsterDisplayPart adds one index per part while randomizing,
 * the color pickers add colors, and MonsterSave reads both back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterColors
{
    Dictionary<int,MonsterColor> colors = new Dictionary<int, MonsterColor>();
    List<int> indexes = new List<int>();

    public MonsterColor GetMonsterColor(int id)
    {
        if(colors.ContainsKey(id))
        {
            return colors[id];
        }
        return null;
    }
    /// <summary>
    /// A repeated id replaces the earlier entry instead of throwing.
    /// </summary>
    public void AddMonsterColor(int id, string name, Color color)
    {
        if(colors.ContainsKey(id))
        {
            colors[id] = new MonsterColor(id, name, color);
        }
        else
        {
            colors.Add(id, new MonsterColor(id, name, color));
        }
    }
    /// <summary>
    /// Returns a new list on each call; with sort set, the ids come back in ascending order.
    /// </summary>
    public List<int> GetKeys(bool sort = false)
    {
        var keysList = colors.Keys.ToList();
        if(sort)
        {
            keysList.Sort();
        }
        return keysList;
    }
    /// <summary>
    /// Returns the live list, not a copy, so whoever holds it sees later additions.
    /// </summary>
    public List<int> GetIndexes()
    {
        return indexes;
    }

    public void AddPartIndex(int i)
    {
        indexes.Add(i);
    }
}
public class MonsterColor
{
    public int id;
    public string name;
    public Color color;

    public MonsterColor(int id, string name, Color color)
    {
        this.id = id;
        this.name = name;
        this.color = color;
    }
}
