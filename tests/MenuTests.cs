/*
 * Tests launch-screen behaviour across separate runs on one data folder: the version line,
 * Continue needing a save, trip prefs being cleared, the overwrite warning, settings and the
 * starter choice.
 */
using System.Text.Json.Nodes;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheVersionClearsTripPrefsAndContinuesOnlyWithASave()
    {
        using Game game = new Game();
        // With no save yet, Continue cannot be clicked.
        string first = game.Run("show", "click Continue");
        Assert.Matches("Version: \"Version \\d", first);
        Assert.Contains("Continue is not interactable", first);
        game.NewGame();
        // Prefs are set as if left mid-trip; launching clears map_key, and Home opens without the
        // losing screen's Oh Crap! header.
        game.Prefs = JsonNode.Parse("{\"returning_home\": 2, \"map_key\": \"Slimy Ground\"}");
        string home = game.Run("click Continue", "show");
        Assert.Contains("== Home ==", home);
        Assert.DoesNotContain("Oh Crap!", home);
        Assert.Null(game.Prefs["map_key"]);
    }

    [Fact]
    public void NewGameWarnsBeforeOverwritingASave()
    {
        using Game game = new Game();
        Assert.Contains("== LaunchScene ==", game.Run("click NewGame", "show"));
        game.NewGame();
        // With a save, NewGame first shows the warning, and confirming stays in LaunchScene.
        string[] screens = Game.Screens(game.Run("click NewGame", "show", "click ConfirmNewGame", "show"));
        Assert.Contains("A save already exists", screens[0]);
        Assert.Contains("== LaunchScene ==", screens[1]);
    }

    [Fact]
    public void SettingsRememberTheFpsDisplayAndShowPathsMachineAndItems()
    {
        using Game game = new Game();
        // The FPS display is off at the first show; FPSOn turns it on for the next run, which
        // shows 20 until FPSToggle turns it off and stores 0.
        string first = game.Run("show", "click FPSOn", "click LoadItems");
        Assert.DoesNotContain("FPSDisplay", first);
        // The paths are game.Dir joined with a forward slash.
        Assert.Contains("Location of save | " + game.Dir + "/save.json", first);
        Assert.Contains("Location of log | " + game.Dir + "/log.log", first);
        Assert.Contains("Operating System: ", first);
        Assert.Contains("I belong to DataTest", first);
        Assert.Contains("There are 7 items", first);
        string[] screens = Game.Screens(game.Run("show", "click FPSToggle", "show"));
        Assert.Contains("FPSDisplay: \"20\"", screens[0]);
        Assert.DoesNotContain("FPSDisplay", screens[1]);
        Assert.Equal(0, (int)game.Prefs["fps_display"]);
    }

    [Fact]
    public void ChoosingAStarterPromptsForItsNameAndConfirmSavesItInBoxSlotZero()
    {
        using Game game = new Game();
        string[] screens = Game.Screens(game.Run("click NewGame", "click SelectB", "show", "type Nickname Wings", "click Confirm", "show"));
        Assert.Contains("Species: \"Mosswing\"", screens[0]);
        Assert.Contains("Level: \"Level 2\"", screens[0]);
        Assert.Contains("NameText: \"Wings\"", screens[1]);
        JsonNode monster = game.Save["monsters"][0];
        // SelectB gives species 2, Mosswing, at level 2 in box slot 0.
        Assert.Equal(("Wings", 2, 2), ((string)monster["nickname"], (int)monster["speciesID"], (int)monster["level"]));
    }
}
