/*
 * Holds one status record read from JSON: its id and name.
 */
using UnityEngine;

[System.Serializable]
public class StatusBaseData {
    public int id;
    public string name;
}
