/*
 * Wrapper that JsonUtility fills with the array of monster-move rows.
 */
using UnityEngine;

[System.Serializable]
public class MonstersMovesBaseData {
    public MonsterMovesBaseData[] monstermoves;
}
