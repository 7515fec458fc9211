/*
 * Reads one row from each static Database table and round-trips a save through SaveManager, with
 * the data path set to a temp folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

// In-process: the only tests that touch the game's statics (SaveManager's file name is fixed on first use).
public class DataTests
{
    /// <summary>
    /// One temp folder, shared by both tests.
    /// </summary>
    static readonly string Folder = Directory.CreateTempSubdirectory("monstreasure-data-").FullName;

    /// <summary>
    /// Runs before xUnit builds the first DataTests instance, so the path is set before either test
    /// reaches SaveManager.
    /// </summary>
    static DataTests()
    {
        Application.persistentDataPath = Folder;
    }

    [Fact]
    public void DatabaseLoadsEveryTable()
    {
        Assert.Equal("goopler", Database.GetMonsterBaseData(1).name);
        Assert.Equal(8, Database.GetMapBaseData("Slimy Ground").mapTiles.Length);
        Assert.Equal(0.7f, Database.GetFloorBaseData("grass").G);
        Assert.Equal(2, Database.GetEncounterBaseData(1).max);
        Assert.Equal(7, Database.GetRecipeBaseData(3).result);
        Assert.Equal(7, Database.GetGatherBaseData(2).tool);
        Assert.Equal(4, Database.GetMonsterMovesBaseData(1)[1].move);
        Assert.Equal("10", Database.GetMoveBaseData(3).GetTagValue("recoil_max"));
        Assert.True(Database.GetItemBaseData(7).ContainsTag("barrier:cut"));
        Assert.Equal("Nature", Database.GetElementBaseData(3).name);
        Assert.True(Database.GetBarrierBaseData(1).getsDestroyed);
        Assert.Equal("Sticky", Database.GetStatusBaseData(1).name);
        Assert.StartsWith("You need at least one monster", Database.GetSignBaseData(4).text);
    }

    [Fact]
    public void ASavedGameLoadsBackWithItsMonsterAndNullEmptySlots()
    {
        SaveData data = new SaveData();
        // level is unsigned, hence 2u below.
        data.monsters[0] = new MonsterSave { nickname = "Goo", speciesID = 1, level = 2, move1 = 1 };
        SaveManager.SetSaveData(data);
        Assert.True(SaveManager.Save());
        // Clearing the data in memory makes Load read back the file that Save wrote.
        SaveManager.SetSaveData(null);
        Assert.True(SaveManager.Load());
        MonsterSave[] monsters = SaveManager.GetMonsters();
        Assert.Equal(("Goo", 1, 2u), (monsters[0].nickname, monsters[0].speciesID, monsters[0].level));
        Assert.Null(monsters[1]);
        // GetTeam gives null for every slot of a fresh SaveData's team.
        Assert.All(SaveManager.GetTeam(), Assert.Null);
    }
}
