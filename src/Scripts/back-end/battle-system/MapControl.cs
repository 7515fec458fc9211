/*
 * Runs one trip on a map: it clones the map's tiles, keeps the team's x,y, and moves the team one
 * tile per Move call, lifting fog around each tile reached. A reached tile may show a sign, gather
 * a material into a fresh ten-slot bag, or count down steps until BattleCore begins an encounter.
 * Barrier tiles open BarrierInfo instead, and the team crosses one only through
 * FinishBarrierTravel. Captured monsters queue for naming one at a time, and GoHome stores fog and
 * monsters, saves, and loads the Home scene.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MapControl : MonoBehaviour
{
    public BattleCore battleCore;
    public MapTileDisplayController mapDisplayer;
    public BarrierInfo barrierInfo;

    public GameObject sign;
    public TextMeshProUGUI signText;

    public CapturedMonsterPrompt capturedMonsterPrompt;
    public MonsterSlotController monsterSlotController;

    public EquipmentSlotHome[] equipmentSlotHomes;

    public TextMeshProUGUI bagText;

    const int BAG_SIZE = 10;

    //0 up, 1 right, 2 down, 3 left
    private static readonly int[] DIRECTION_X = { 0, 1, 0, -1 };
    /// <summary>
    /// Y grows downward, so up is -1: from (2,3), direction 1 reaches (3,3) and direction 0 reaches
    /// (2,2).
    /// </summary>
    private static readonly int[] DIRECTION_Y = { -1, 0, 1, 0 };

    private MapTileBaseData[] tiles;
    private int x;
    private int y;

    private MapTileBaseData barrierTile;

    private bool inEncounter = false;
    private int encounterId = 0;
    private int stepsLeft;

    /// <summary>
    /// Indices into SaveManager's monster list that still need a nickname; the first one is the
    /// monster shown in the prompt.
    /// </summary>
    private List<int> capturedIndexes = new List<int>();

    private void Start()
    {
        string mapKey = PlayerPrefs.GetString("map_key");
        MapBaseData map = Database.GetMapBaseData(mapKey);

        //Clone the tiles so a destroyed barrier stays in the Database.
        tiles = new MapTileBaseData[map.mapTiles.Length];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = map.mapTiles[i].Clone();
        }

        x = map.startX;
        y = map.startY;

        SaveManager.SetMaterialBag(new int[BAG_SIZE]);
        UpdateBagText();

        battleCore.SetMapControl(this);

        mapDisplayer.Draw(tiles, mapKey);
        mapDisplayer.SetTeamPosition(x, y);
        LiftFogAround();
    }

    public void Move(int direction)
    {
        // Movement is refused while a battle or any of the three pop-ups is open, so those must be
        // closed first.
        if (inEncounter || sign.activeInHierarchy || barrierInfo.gameObject.activeInHierarchy || capturedMonsterPrompt.gameObject.activeInHierarchy)
        {
            return;
        }

        // direction must be 0 to 3, as it indexes the tables; a step off the map finds no tile and
        // is ignored.
        MapTileBaseData tile = GetTile(x + DIRECTION_X[direction], y + DIRECTION_Y[direction]);

        if (tile == null)
        {
            return;
        }

        if (tile.special == "barrier")
        {
            barrierTile = tile;
            barrierInfo.gameObject.SetActive(true);
            barrierInfo.Load(tile);
            return;
        }

        Step(tile);
    }

    private MapTileBaseData GetTile(int tileX, int tileY)
    {
        foreach (MapTileBaseData tile in tiles)
        {
            if (tile.x == tileX && tile.y == tileY)
            {
                return tile;
            }
        }

        return null;
    }

    private void Step(MapTileBaseData tile)
    {
        x = tile.x;
        y = tile.y;

        battleCore.MoveTeam();
        mapDisplayer.SetTeamPosition(x, y);
        LiftFogAround();

        if (tile.special == "sign")
        {
            signText.text = Database.GetSignBaseData(tile.specialId).text;
            sign.SetActive(true);
        }
        else if (tile.special == "gather")
        {
            Gather(Database.GetGatherBaseData(tile.specialId));
        }

        // Tiles with encounter ID zero never count toward an encounter.
        if (tile.encounterId != 0)
        {
            CountStep(tile.encounterId);
        }
    }

    private void LiftFogAround()
    {
        // The current tile and its four neighbours are cleared; LiftFog ignores coordinates that
        // have no fog, including off-map ones.
        mapDisplayer.LiftFog(x, y);
        mapDisplayer.LiftFog(x, y - 1);
        mapDisplayer.LiftFog(x + 1, y);
        mapDisplayer.LiftFog(x, y + 1);
        mapDisplayer.LiftFog(x - 1, y);
    }

    private void Gather(GatherBaseData gather)
    {
        // Tool ID zero means no tool is needed; otherwise missing equipment shows a message on the
        // sign and nothing is gathered.
        if (gather.tool != 0 && !SaveManager.HasEquipment(gather.tool))
        {
            signText.text = $"You need a {Database.GetItemBaseData(gather.tool).name} to gather here.";
            sign.SetActive(true);
            return;
        }

        List<int> found = new List<int>();
        if (gather.i1 != 0) found.Add(gather.i1);
        if (gather.i2 != 0) found.Add(gather.i2);
        if (gather.i3 != 0) found.Add(gather.i3);

        // Picks one of the non-zero item IDs with equal chance: i1=4, i2=0, i3=7 gives a list
        // [4,7], so Range(0,2) yields 4 or 7.
        AddMaterial(Database.GetItemBaseData(found[Random.Range(0, found.Count)]));
    }

    private void CountStep(int tileEncounterId)
    {
        // A new count is drawn only when the ID differs from the last zone counted, so leaving a
        // zone over zero-ID tiles and coming back keeps the old count.
        if (tileEncounterId != encounterId)
        {
            encounterId = tileEncounterId;
            DrawSteps();
        }

        stepsLeft--;

        if (stepsLeft <= 0)
        {
            // inEncounter blocks Move and GoHome until EndEncounter is called, which also draws a
            // new count.
            inEncounter = true;
            battleCore.BeginEncounter(Database.GetEncounterBaseData(encounterId));
        }
    }

    private void DrawSteps()
    {
        EncounterBaseData encounter = Database.GetEncounterBaseData(encounterId);
        // The int Range excludes its upper bound, hence max + 1: min 3 and max 5 give 3, 4 or 5
        // steps.
        stepsLeft = Random.Range(encounter.min, encounter.max + 1);
    }

    public void EndEncounter()
    {
        inEncounter = false;
        DrawSteps();
    }

    public void CancelBarrierMove()
    {
        barrierTile = null;
    }

    public void FinishBarrierTravel()
    {
        // Steps onto the tile saved by Move; this and DestroyBarrier need that tile still set,
        // which CancelBarrierMove undoes by nulling it.
        Step(barrierTile);
    }

    public void DestroyBarrier()
    {
        barrierTile.special = "";
        mapDisplayer.RemoveBarrier(barrierTile.x, barrierTile.y);
    }

    public void AddMaterial(ItemBaseData item)
    {
        int[] bag = SaveManager.GetMaterialBag();

        // Takes the first free slot; once all ten hold items, the new one is dropped with only a
        // log message.
        for (int i = 0; i < bag.Length; i++)
        {
            if (bag[i] == 0)
            {
                bag[i] = item.id;
                UpdateBagText();
                return;
            }
        }

        Debug.Log("The bag is full! Dropped " + item.name);
    }

    private void UpdateBagText()
    {
        List<string> names = new List<string>();

        foreach (int id in SaveManager.GetMaterialBag())
        {
            if (id != 0)
            {
                names.Add(Database.GetItemBaseData(id).name);
            }
        }

        bagText.text = names.Count == 0 ? "Bag: empty" : "Bag: " + string.Join(", ", names);
    }

    public void AddCapturedIndex(int index)
    {
        capturedIndexes.Add(index);

        // Only the first queued capture opens the prompt; later ones wait until
        // NameCapturedMonster works through the queue.
        if (capturedIndexes.Count == 1)
        {
            ShowCapturedMonster();
        }
    }

    private void ShowCapturedMonster()
    {
        capturedMonsterPrompt.Display(SaveManager.GetMonsters()[capturedIndexes[0]]);
        capturedMonsterPrompt.gameObject.SetActive(true);
    }

    public void NameCapturedMonster(string name)
    {
        SaveManager.SetMonsterName(name, capturedIndexes[0]);
        SaveManager.AddCapturedMonsterName(name);
        capturedIndexes.RemoveAt(0);

        if (capturedIndexes.Count > 0)
        {
            ShowCapturedMonster();
        }
        else
        {
            capturedMonsterPrompt.gameObject.SetActive(false);
        }
    }

    public void UpdateEquipmentDisplays()
    {
        foreach (EquipmentSlotHome equipmentSlotHome in equipmentSlotHomes)
        {
            equipmentSlotHome.UpdateText();
        }
        foreach (EquipmentSlotHome equipmentSlotHome in battleCore.equipmentSlotHomes)
        {
            equipmentSlotHome.UpdateText();
        }
    }

    public void GoHome()
    {
        if (inEncounter)
        {
            return;
        }

        PlayerPrefs.SetInt("returning_home", 1);

        // Fog is stored under the current map_key, so the next visit restores revealed tiles when
        // MapTileDisplayController.Draw reads it back.
        SaveManager.SetFogInfo(PlayerPrefs.GetString("map_key"), mapDisplayer.GetFogSave());

        monsterSlotController.SaveMonsters();

        SaveManager.Save();

        SceneManager.LoadScene("Home");
    }
}
