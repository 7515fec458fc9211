/*
 * Holds one encounter table entry: id, min and max range, description and weighted monster list.
 */
using UnityEngine;

[System.Serializable]
public class EncounterBaseData {
    public int id;
    public int min;
    public int max;
    public string description;

    public int monsterCount;
    public EncounterMonsterBaseData[] monsters;

    /// <summary>
    /// Formats as id, description and range; id 3, "Cave", 1 and 4 give "[3] Cave (1-4)".
    /// </summary>
    public override string ToString() {
        return string.Format("[{0}] {1} ({2}-{3})", id, description, min, max);
    }
}
