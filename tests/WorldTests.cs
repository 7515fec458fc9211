/*
 * Tests exploring Slimy Ground from Home: fog lifting and how it is saved, gathering into the bag
 * and storing it at home, the bag limit, and barriers that take machetes or a monster's move. Each
 * test starts from Start's save and moves the team with MoveUp, MoveDown and MoveRight clicks.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class WorldTests
{
    static readonly string[] Explore = { "click Continue", "click ExploreButton(Clone)" };

    [Fact]
    public void ExploringLiftsTheFogGathersIntoTheBagAndGoingHomeSavesTheFog()
    {
        using Game game = new Game();
        game.Start(save => { });
        string[] screens = Game.Screens(game.Run(Explore.Concat(new[] { "show", "click MoveDown", "show", "click GoHome", "show" }).ToArray()));
        Assert.Contains("Tile 0,0: image (0.55, 0.4, 0.25)\n      Team: \"team\"", screens[0]);
        // Before moving, tile 1,1 still has its Fog child; after one step down to 0,1 it has none.
        Assert.Contains("Tile 1,1: image (0.5, 0.85, 0.6) at (50, -50)\n      Fog:", screens[0]);
        Assert.Contains("Tile 0,1: image (0.55, 0.4, 0.25) at (0, -50)\n      Team: \"team\"", screens[1]);
        Assert.Contains("Tile 1,1: image (0.5, 0.85, 0.6) at (50, -50)\n    Tile 2,1", screens[1]);
        Assert.Matches("Bag: \"Bag: (Pebble|Moss)\"", screens[1]);
        Assert.Contains("== Home ==", screens[2]);
        Assert.DoesNotContain("new!", screens[2]);
        JsonNode fog = game.Save["fogSaves"][0];
        Assert.Equal("Slimy Ground", (string)fog["map_key"]);
        // Exactly the four tiles around the path are cleared, compared in sorted order.
        Assert.Equal(new[] { "1,1", "0,1", "1,0", "0,0" }.OrderBy(t => t), fog["tiles"].AsArray().Where(t => !(bool)t["hasFog"]).Select(t => t["x"] + "," + t["y"]).OrderBy(t => t));
        // A new run loads the saved fog, so 1,1 stays clear.
        Assert.Contains("Tile 1,1: image (0.5, 0.85, 0.6) at (50, -50)\n    Tile 2,1", game.Run(Explore.Append("show").ToArray()));
    }

    [Fact]
    public void ComingHomeStoresAndListsTheBagAndLearnsRecipesNowCraftable()
    {
        using Game game = new Game();
        // One Slime Goo is already stored, so one gathered material makes two storage entries.
        game.Start(save => save["itemStorage"] = Game.Items(1, 1));
        string output = game.Run(Explore.Concat(new[] { "click MoveDown", "click GoHome", "show" }).ToArray());
        Assert.Contains("Header(Clone): \"Gathered Materials\"", output);
        Assert.Matches("Detail\\(Clone\\): \"1 (Pebble|Moss)\"", output);
        Assert.Contains("Header(Clone): \"Learned How to Make\"", output);
        JsonNode save = game.Save;
        Assert.Equal(2, save["itemStorage"].AsArray().Count);
        Assert.Single(save["unlockedRecipes"].AsArray());
    }

    [Fact]
    public void AFullBagDropsWhatIsGathered()
    {
        using Game game = new Game();
        game.Start(save => { });
        // Eleven down-and-up pairs, 22 steps, gather more than the bag's 10.
        string[] steps = Enumerable.Repeat(new[] { "click MoveDown", "click MoveUp" }, 11).SelectMany(pair => pair).ToArray();
        string output = game.Run(Explore.Concat(steps).Append("click GoHome").ToArray());
        Assert.Contains("The bag is full! Dropped", output);
        Assert.Equal(10, game.Save["itemStorage"].AsArray().Sum(item => (int)item["amount"]));
    }

    [Fact]
    public void MachetesMergeIntoOneBarrierOptionThatCutsTheWayToGatherBeyond()
    {
        using Game game = new Game();
        // Machetes (item 7) in two slots, 1 and 2, merge into one option with 3 left; using it
        // empties the slot that held 1.
        game.Start(save => save["equipment"] = Game.Items(7, 1, 7, 2, 0, 0, 0, 0));
        string[] screens = Game.Screens(game.Run(Explore.Concat(new[] { "click MoveDown", "click MoveRight", "click MoveRight", "show", "click Option0", "click MoveRight", "click MoveUp", "show" }).ToArray()));
        Assert.Contains("BarrierName: \"Thorny Vines\"", screens[0]);
        Assert.Contains("OptionText: \"Use a Machete? | (3 left)\"", screens[0]);
        Assert.DoesNotContain("Option1", screens[0]);
        // Once cut, the barrier is gone from the next screen.
        Assert.DoesNotContain("Barrier", screens[1]);
        Assert.Contains("MapEquipment0\n    SlotText: \"Empty\"", screens[1]);
        Assert.Matches("Bag: \"Bag: (Pebble|Moss), Moss\"", screens[1]);
        Assert.Contains("SignText: \"Welcome to Slimy Ground!", screens[1]);
    }

    [Fact]
    public void ABarrierOffersAMonstersCheapestMoveCancelStaysAndGatheringNeedsItsTool()
    {
        using Game game = new Game();
        // Level 3 with moves 1, 4 and 5; the cheapest barrier move offered is Wing Cut.
        game.Start(save => save["team"][0] = Game.Monster(save["team"][0], "Goo", 1, 3, 0, 1, 4, 5));
        string[] screens = Game.Screens(game.Run(Explore.Concat(new[] { "click MoveDown", "click MoveRight", "click MoveRight", "show", "click CancelBarrier", "show", "click MoveRight", "click Option0", "click MoveRight", "show" }).ToArray()));
        Assert.Contains("OptionText: \"Use Goo's Wing Cut? | (Costs 5 of their 66 MP)\"", screens[0]);
        Assert.DoesNotContain("BarrierInfo", screens[1]);
        // Cancel leaves the team on 1,1, in front of the barrier.
        Assert.Contains("Tile 1,1: image (0.5, 0.85, 0.6) at (50, -50)\n      Team: \"team\"", screens[1]);
        Assert.Contains("Tile 3,1: image (0.35, 0.7, 0.3) at (150, -50)\n      Team: \"team\"", screens[2]);
        // Paying 5 leaves 61 of 66 MP, about 0.92.
        Assert.Contains("MP: slider 0.92", screens[2]);
        // The move gets past the barrier, but gathering on 3,1 still needs a Machete.
        Assert.Contains("SignText: \"You need a Machete to gather here.\"", screens[2]);
        Assert.Matches("Bag: \"Bag: (Pebble|Moss)\"", screens[2]);
    }
}
