/*
 * Holds one element record read from JSON: its id and name.
 */
using UnityEngine;

[System.Serializable]
public class ElementBaseData {
    public int id;
    public string name;
}
