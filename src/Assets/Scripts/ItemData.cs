/*
 * Holds one item record with tags; maxStack is 1 unless the JSON sets it.
 */
using UnityEngine;

[System.Serializable]
public class ItemBaseData : TaggedBaseData {
    public int id;
    public string name;
    public string description;
    public int maxStack = 1;
}
