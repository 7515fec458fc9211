/*
 * Holds a named floor type and its color as three float channels.
 */
using UnityEngine;

[System.Serializable]
public class FloorBaseData {
    public string name;

    public float R;
    public float G;
    public float B;
}
