/*
 * Wrapper that JsonUtility fills with the array of monster records.
 */
using UnityEngine;

[System.Serializable]
public class MonstersBaseData {
    public MonsterBaseData[] monsters;
}
