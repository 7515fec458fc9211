/*
 * Plays battles end to end through Game. Each test edits a fresh save, runs a script that walks
 * from Continue into the grass battle and drags moves or items onto battle bars, then checks the
 * text of each shown screen and reads the save afterward. In these scripts bar #2 is the enemy and
 * bar #1 the player's team, as the healing and capture tests show.
 */
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// A battle starts within the two grass steps; a team gauge is full again at most 4 s after a move.
public class BattleTests
{
    static readonly string[] ToBattle = { "click Continue", "click ExploreButton(Clone)", "click MoveRight", "click MoveRight" };

    static string[] Script(params string[] lines) => ToBattle.Concat(lines).ToArray();

    /// <summary>
    /// Reads the first HP slider fraction on a screen, parsed with the invariant culture so the dot
    /// is always read as the decimal point.
    /// </summary>
    static float GooHP(string screen) => float.Parse(Regex.Match(screen, "HP: slider ([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void WinningABattleHitsWithMovesPaysMPAndLevelsUpLearningAMove()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            // 311 XP is the level-2 threshold (see HomeTests), so 310 plus any XP from the battle
            // reaches level 3.
            save["team"][0]["experience"] = 310;
            // Turned back on so the battle sign shows and CloseSign has something to close.
            save["tutorial1"] = false;
        });
        string hit = "drag Move1 BattleBars(Clone)#2";
        string[] screens = Game.Screens(game.Run(Script("show", "click CloseSign", "wait 5", "show", hit, "show", "wait 5", hit, "wait 5", hit, "wait 5", "show", "click CloseLevelUp", "wait 3", "click GoHome")));
        Assert.Contains("SignText: \"A battle!", screens[0]);
        Assert.Contains("CurrentMonster: \"your turn\"\n  Move1\n    MoveName: \"Slime Slap\"", screens[1]);
        // Goo has 60 MP, so 0.95 leaves 57, which means the first Slime Slap cost 3.
        Assert.Contains("MP: slider 0.95", screens[2]);
        Assert.Matches("FloatingNumber\\(Clone\\): \"-\\d+\"", screens[2]);
        Assert.Contains("LevelUpLevel: \"3\"", screens[3]);
        Assert.Contains("LevelUpMove2\n      Element: \"[Slime]\"\n      MoveName: \"Goo Burst\"", screens[3]);
        JsonNode goo = game.Save["team"][0];
        // Move 4 is species 1's second learnable move (see DataTests), now in move2.
        Assert.Equal((3, 4), ((int)goo["level"], (int)goo["move2"]));
    }

    [Fact]
    public void AMonsterWithNoAffordableMoveStrugglesAndTakesRecoil()
    {
        using Game game = new Game();
        // Level 2 with every move slot at 0, so the only move offered is Struggle.
        game.Start(save => save["team"][0] = Game.Monster(save["team"][0], "Goo", 1, 2));
        string[] screens = Game.Screens(game.Run(Script("wait 5", "show", "drag Move1 BattleBars(Clone)#2", "show")));
        Assert.Contains("Move1\n    MoveName: \"Struggle\"", screens[0]);
        Assert.DoesNotContain("Move2", screens[0]);
        Assert.Contains("FloatingNumber(Clone): \"-6\"", screens[1]);
    }

    [Fact]
    public void LosingTheWholeTeamRunsHomeAndLosesTheBagAndEquipment()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            save["team"][0] = Game.Monster(save["team"][0], "Goo", 1, 0);
            // Four equipment slots: two Healing Salves (item 5) in the first, the rest empty.
            save["equipment"] = Game.Items(5, 2, 0, 0, 0, 0, 0, 0);
        });
        // Four turns, each letting the gauge fill and then dropping Move1 on bar #1.
        string[] turns = Enumerable.Repeat(new[] { "wait 5", "drag Move1 BattleBars(Clone)#1" }, 4).SelectMany(pair => pair).ToArray();
        string output = game.Run(new[] { "click Continue", "click ExploreButton(Clone)", "click MoveDown", "click MoveUp", "click MoveRight", "click MoveRight" }.Concat(turns).Append("show").ToArray());
        Assert.Contains("Header(Clone): \"Oh Crap!\"", output);
        JsonNode save = game.Save;
        Assert.Empty(save["itemStorage"].AsArray());
        Assert.All(save["equipment"].AsArray(), slot => Assert.Equal(0, (int)slot["amount"]));
    }

    [Fact]
    public void AHealingItemHealsATeamMonsterOnlyAndEndsTheTurn()
    {
        using Game game = new Game();
        game.Start(save => save["equipment"] = Game.Items(5, 2, 0, 0, 0, 0, 0, 0));
        // A salve dropped on the enemy's bar does nothing and keeps the turn; dropped on the
        // team's bar it heals and ends the turn.
        string[] screens = Game.Screens(game.Run(Script("wait 5", "drag Move1 BattleBars(Clone)#1", "wait 5", "drag BattleItem0 BattleBars(Clone)#2", "wait 0.1", "show", "drag BattleItem0 BattleBars(Clone)#1", "show", "wait 0.1", "show")));
        Assert.Contains("your turn", screens[0]);
        Assert.Contains("BattleItem0\n    SlotText: \"Healing Salve |  | 2/5\"", screens[0]);
        // A 20 HP heal on Goo's 62 max HP raises the slider by about 0.32; the tolerance covers
        // rounding of the shown values.
        Assert.Equal(GooHP(screens[0]) + 20f / 62f, GooHP(screens[1]), 0.011);
        Assert.DoesNotContain("your turn", screens[2]);
        Assert.Contains("BattleItem0\n    SlotText: \"Healing Salve |  | 1/5\"", screens[2]);
        Assert.Contains("MapEquipment0\n    SlotText: \"Healing Salve |  | 1/5\"", screens[2]);
    }

    [Fact]
    public void ACapturedEnemyIsNamedSavedInTheBoxAndListedAtHome()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            // Three Hearts of Steel (item 6) for capture tries; setting tutorial3 to false brings
            // back the sign about carrying one.
            save["equipment"] = Game.Items(6, 3, 0, 0, 0, 0, 0, 0);
            save["tutorial3"] = false;
        });
        string[] tries = Enumerable.Repeat(new[] { "wait 5", "drag BattleItem0 BattleBars(Clone)#2" }, 3).SelectMany(pair => pair).ToArray();
        // After the capture, the naming screen takes Blob, and GoHome leads to the home list.
        string[] screens = Game.Screens(game.Run(Script("show", "click CloseSign").Concat(tries).Concat(new[] { "wait 3", "show", "type Nickname Blob", "click Confirm", "wait 2", "click GoHome", "show" }).ToArray()));
        Assert.Contains("SignText: \"You carry a Heart of Steel!", screens[0]);
        Assert.Contains("Level: \"Level 1\"", screens[1]);
        Assert.Contains("Header(Clone): \"Captured Monsters\"\n      Detail(Clone): \"Blob\"", screens[2]);
        Assert.Contains(game.Save["monsters"].AsArray(), monster => (string)monster["nickname"] == "Blob");
    }

    [Fact]
    public void CapturingIntoAFullBoxFailsWithoutUsingTheItem()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            save["equipment"] = Game.Items(6, 3, 0, 0, 0, 0, 0, 0);
            // Sixteen box entries leave no free slot, so the capture check fails before the item
            // is spent.
            save["monsters"] = new JsonArray(Enumerable.Range(0, 16).Select(i => save["team"][0].DeepClone()).ToArray());
        });
        string output = game.Run(Script("wait 5", "drag BattleItem0 BattleBars(Clone)#2", "wait 0.1", "show"));
        Assert.Contains("BattleItem0\n    SlotText: \"Heart of Steel |  | 3/3\"", output);
        Assert.Contains("your turn", output);
    }
}
