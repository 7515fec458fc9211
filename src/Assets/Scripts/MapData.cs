/*
 * Holds one map: its tiles, key, name and starting coordinates.
 */
using UnityEngine;

[System.Serializable]
public class MapBaseData {
    public MapTileBaseData[] mapTiles;

    public string key;
    public string name;

    public int startX;
    public int startY;
}
