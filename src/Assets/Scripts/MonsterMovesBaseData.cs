/*
 * Holds one row linking a monster to a move learned at a level.
 */
using UnityEngine;

[System.Serializable]
public class MonsterMovesBaseData {
    public int id;
    public int monster;
    public int level;
    public int move;
}
