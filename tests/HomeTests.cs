/*
 * Tests home-screen behaviour on saves made by NewGame or Start: moving monsters into team slots,
 * the stats panel, material info, crafting, taking and clearing equipment, and travelling out.
 * Drags and clicks go through Game's scripts, and the results are checked in the shown screens and
 * afterward in the saved JSON.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class HomeTests
{
    [Fact]
    public void DraggingAMonsterOntoATeamSlotPutsItThereFacingRightAndTravelSavesIt()
    {
        using Game game = new Game();
        game.NewGame();
        string output = game.Run("click Continue", "drag Goo TeamSlot2", "show", "click ExploreButton(Clone)");
        // Team slot 2 sits at y -120; slot 1, in the next test, sits at -60.
        Assert.Contains("Goo: image (1, 1, 1) at (300, -120)", output);
        Assert.Contains("Am I supposed to be facing right? True", output);
        JsonNode save = game.Save;
        Assert.Equal("Goo", (string)save["team"][2]["nickname"]);
        // The box slot Goo left now holds the empty entry, species 0.
        Assert.Equal(0, (int)save["monsters"][0]["speciesID"]);
    }

    [Fact]
    public void ADragThatEndsOnNoSlotPutsTheMonsterBack()
    {
        using Game game = new Game();
        game.NewGame();
        // GoExplore is not a slot, so Goo ends back at slot 1's -60.
        string output = game.Run("click Continue", "drag Goo TeamSlot1", "drag Goo GoExplore", "show");
        Assert.Contains("Goo: image (1, 1, 1) at (300, -60)", output);
    }

    [Fact]
    public void DroppingAMonsterOnTheStatsPanelShowsItsStatsAndCloseRemovesItsLook()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            save["team"][0]["experience"] = 100;
            save["team"][0]["partIndexes"] = new JsonArray(0, 0);
            // Part choices 0, 0 and one colour give the Round body and BigEyes, both tinted (0.4,
            // 0.9, 0.5).
            save["team"][0]["monsterColors"] = new JsonArray(new JsonObject { ["id"] = 0, ["r"] = 0.4, ["g"] = 0.9, ["b"] = 0.5 });
        });
        string[] screens = Game.Screens(game.Run("click Continue", "drag Goo StatsDropArea", "show", "click CloseStats", "drag Goo StatsDropArea", "show"));
        string look = "StatsMonster\n      Goo: image (1, 1, 1)\n        Body\n          BodyShape\n            Round\n              RoundImage: image (0.4, 0.9, 0.5)\n"
            + "          Eyes\n            BigEyes\n              BigEyesImage: image (0.4, 0.9, 0.5)\n    CloseStats";
        // 100 of 311 XP at level 2; the slider's range runs from 0 to the same 311.
        foreach (string shown in new[] { "StatsHP: \"62/62\"", "StatsMP: \"60/60\"", "StatsXP: \"100/311 XP\"", "StatsXPSlider: slider 100 (0..311)", "MoveName: \"Slime Slap\"", look })
        {
            Assert.Contains(shown, screens[0]);
        }
        // After a second drop there are two looks, one at home and one in the panel, which shows
        // the close removed the first panel look.
        Assert.Equal(2, Regex.Matches(screens[1], "Goo: image").Count);
    }

    [Fact]
    public void AMaterialShowsWhereItIsFoundAndWhichRecipesUseIt()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            // Two Moss (item 3) and one Heart of Steel (item 6); only the Moss is expected in the
            // material list.
            save["itemStorage"] = Game.Items(3, 2, 6, 1);
            save["unlockedRecipes"] = new JsonArray(1);
        });
        string output = game.Run("click Continue", "click MaterialButton(Clone)", "show");
        Assert.Contains("Label: \"2 x Moss\"", output);
        Assert.DoesNotContain("Heart of Steel", output);
        string shown = string.Join("\n", Regex.Matches(output, "MatInfo\\(Clone\\): (.*)").Select(m => m.Groups[1].Value));
        // Recipe 1 is unlocked and named; another recipe that uses Moss is counted as unknown.
        Assert.Equal("\"Gathered in Slimy Ground\"\n\"Common drop from Mosswing\"\n\"Healing Salve\"\n\"1 unknown recipe\"", shown);
    }

    [Fact]
    public void CraftingMakesTheSlidersAmountAndUsesTheComponentsUp()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            save["itemStorage"] = Game.Items(1, 7, 4, 4);
            save["unlockedRecipes"] = new JsonArray(2);
        });
        string[] screens = Game.Screens(game.Run("click Continue", "click EquipmentButton(Clone)", "slider CraftAmount 2", "show", "click Craft", "show"));
        // Each craft takes 2 Slime Goo and 1 Pebble (4/7 and 2/4 at amount 2), so 7 Slime Goo caps
        // the slider at 3.
        Assert.Contains("CraftAmount: slider 2 (1..3)", screens[0]);
        Assert.Contains("EquipMaterials: \"4/7 Slime Goo | 2/4 Pebble | \"", screens[0]);
        // Two crafts leave 7 - 4 = 3 Slime Goo and 4 - 2 = 2 Pebble.
        foreach (string label in new[] { "2 x Heart of Steel", "3 x Slime Goo", "2 x Pebble" })
        {
            Assert.Contains("Label: \"" + label + "\"", screens[1]);
        }
    }

    [Fact]
    public void TakingEquipmentTopsUpAMatchingSlotThenFillsAFreeOneAndClearingReturnsIt()
    {
        using Game game = new Game();
        game.Start(save =>
        {
            save["itemStorage"] = Game.Items(5, 8);
            save["unlockedRecipes"] = new JsonArray(1);
            save["equipment"] = Game.Items(5, 3, 0, 0, 0, 0, 0, 0);
        });
        // Storage has 8 and slot 0 has 3 of 5: the first Take moves 2 (storage 6), the second
        // fills slot 1 with 5 (storage 1), and clearing slot 0 returns 5, giving 6.
        string[] screens = Game.Screens(game.Run("click Continue", "click EquipmentButton(Clone)", "click Take", "show", "click Take", "click ClearSlot0", "show"));
        Assert.Contains("EquipmentSlot0\n      SlotText: \"Healing Salve |  | 5/5\"", screens[0]);
        Assert.Contains("EquipmentSlot1\n      SlotText: \"Empty\"", screens[0]);
        Assert.Contains("EquipmentSlot0\n      SlotText: \"Empty\"", screens[1]);
        Assert.Contains("EquipmentSlot1\n      SlotText: \"Healing Salve |  | 5/5\"", screens[1]);
        Assert.Contains("Label: \"6 x Healing Salve\"", screens[1]);
    }

    [Fact]
    public void TravelNeedsATeamMemberThenSavesTheTeamAndLoadsTheMap()
    {
        using Game game = new Game();
        game.NewGame();
        // GoExplore with an empty team shows the sign; after Goo joins slot 0, ExploreButton
        // travels.
        string[] screens = Game.Screens(game.Run("click Continue", "click ExploreButton(Clone)", "click GoExplore", "show", "drag Goo TeamSlot0", "click ExploreButton(Clone)", "show"));
        Assert.Contains("You need at least one monster on your team", screens[0]);
        Assert.Contains("== World ==", screens[1]);
        Assert.Equal("Slimy Ground", (string)game.Prefs["map_key"]);
        Assert.Equal("Goo", (string)game.Save["team"][0]["nickname"]);
        Assert.Contains("== SampleScene ==", game.Run("click Continue", "click GoExplore", "show"));
    }
}
