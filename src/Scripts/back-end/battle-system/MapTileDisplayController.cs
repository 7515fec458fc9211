/*
 * Builds the map's UI: one coloured image per tile, placed from its grid coordinates, with child
 * barrier and fog objects, all keyed by a "Tile x,y" name. Fog lifted on earlier visits is removed
 * using the saved fog list for the map key, and GetFogSave rebuilds that list from whichever fog
 * objects remain. The team marker is reparented onto the tile it stands on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapTileDisplayController : MonoBehaviour
{
    public Image tilePrefab;
    public GameObject fogPrefab;
    public GameObject barrierPrefab;
    public RectTransform teamMarker;

    const float TILE_SIZE = 50f;

    private MapTileBaseData[] tiles;
    private Dictionary<string, Image> tileImages = new Dictionary<string, Image>();
    private Dictionary<string, GameObject> fogs = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> barriers = new Dictionary<string, GameObject>();

    public void Draw(MapTileBaseData[] tiles, string mapKey)
    {
        this.tiles = tiles;

        foreach (MapTileBaseData tile in tiles)
        {
            string tileName = TileName(tile.x, tile.y);

            Image image = Instantiate(tilePrefab, transform);
            image.gameObject.name = tileName;
            // Y is negated so rows run down the screen: tile (2,3) sits at (100,-150).
            image.GetComponent<RectTransform>().anchoredPosition = new Vector2(tile.x * TILE_SIZE, -tile.y * TILE_SIZE);

            FloorBaseData floor = Database.GetFloorBaseData(tile.floorId);
            image.color = new Color(floor.R, floor.G, floor.B);

            // Tile coordinates must be unique, since Dictionary.Add throws on a repeated key.
            tileImages.Add(tileName, image);

            if (tile.special == "barrier")
            {
                GameObject barrier = Instantiate(barrierPrefab, image.transform);
                barrier.name = "Barrier";
                barriers.Add(tileName, barrier);
            }

            // Fog is created after the barrier, so as the later sibling it draws on top and hides
            // the barrier until lifted.
            GameObject fog = Instantiate(fogPrefab, image.transform);
            fog.name = "Fog";
            fogs.Add(tileName, fog);
        }

        //An empty list means the map has never been visited: all fogged.
        foreach (FogSaveInfo info in SaveManager.GetFogInfo(mapKey))
        {
            if (!info.hasFog)
            {
                LiftFog(info.x, info.y);
            }
        }
    }

    private string TileName(int x, int y)
    {
        return $"Tile {x},{y}";
    }

    public void LiftFog(int x, int y)
    {
        string tileName = TileName(x, y);

        if (fogs.TryGetValue(tileName, out GameObject fog))
        {
            Destroy(fog);
            fogs.Remove(tileName);
        }
    }

    public void SetTeamPosition(int x, int y)
    {
        // The tile must exist, as the indexer throws on a missing key; a zero anchored position
        // puts the marker at the tile's anchor point.
        teamMarker.SetParent(tileImages[TileName(x, y)].transform);
        teamMarker.anchoredPosition = new Vector2(0, 0);
    }

    public void RemoveBarrier(int x, int y)
    {
        string tileName = TileName(x, y);

        // Throws when the tile has no barrier left, so each barrier can be removed only once.
        Destroy(barriers[tileName]);
        barriers.Remove(tileName);
    }

    public List<FogSaveInfo> GetFogSave()
    {
        List<FogSaveInfo> fogSave = new List<FogSaveInfo>();

        foreach (MapTileBaseData tile in tiles)
        {
            fogSave.Add(new FogSaveInfo { x = tile.x, y = tile.y, hasFog = fogs.ContainsKey(TileName(tile.x, tile.y)) });
        }

        return fogSave;
    }
}
