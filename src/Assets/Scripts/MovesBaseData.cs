/*
 * Wrapper that JsonUtility fills with the array of move records.
 */
using UnityEngine;

[System.Serializable]
public class MovesBaseData {
    public MoveBaseData[] moves;
}
