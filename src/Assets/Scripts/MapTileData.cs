/*
 * Holds one map tile: position, floor name, encounter id and an optional special with its id.
 */
using UnityEngine;

[System.Serializable]
public class MapTileBaseData {
    public int encounterId;
    public int x;
    public int y;
    public string floorId;
    public string special;
    public int specialId;

    /// <summary>
    /// Builds a new tile with each field copied, so changing a field on the copy leaves the
    /// original tile as it was.
    /// </summary>
    public MapTileBaseData Clone() {
        return new MapTileBaseData() {
            encounterId = this.encounterId,
            x = this.x,
            y = this.y,
            floorId = this.floorId,
            special = this.special,
            specialId = this.specialId
        };
    }
}
