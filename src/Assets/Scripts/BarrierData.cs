/*
 * Holds one barrier record read from JSON, with semicolon-separated tags inherited from
 * TaggedBaseData.
 */
using UnityEngine;

[System.Serializable]
public class BarrierBaseData : TaggedBaseData {
    public int id;
    public string name;
    public string description;
    public bool getsDestroyed;
}
