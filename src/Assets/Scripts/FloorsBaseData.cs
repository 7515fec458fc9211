/*
 * Wrapper that JsonUtility fills with the array of floor records.
 */
using UnityEngine;

[System.Serializable]
public class FloorsBaseData {
    public FloorBaseData[] floors;
}
