/*
 * Holds one move record with tags: damage, element, description and MP cost.
 */
using UnityEngine;

[System.Serializable]
public class MoveBaseData : TaggedBaseData {
    public int id;
    public string name;
    public int damage;
    public int element;
    public string description;
    public int MP_cost;
}
