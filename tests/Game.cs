/*
 * Each Game owns a fresh temp folder and plays the example program in it as a separate dotnet
 * process, one script per Run. The process writes save.json and PlayerPrefs.json there, and Save
 * and Prefs read and overwrite them between runs. Start chains a NewGame run with an edit of the
 * save, and Dispose deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

// One player's data folder: runs the example on a script and reads or edits what it saved.
public sealed class Game : IDisposable
{
    public string Dir { get; } = Directory.CreateTempSubdirectory("monstreasure-").FullName;

    public string SavePath => Path.Combine(Dir, "save.json");

    /// <summary>
    /// Each get parses the file anew, so edits to the returned node reach disk only by assigning
    /// Save.
    /// </summary>
    public JsonNode Save
    {
        get => JsonNode.Parse(File.ReadAllText(SavePath));
        set => File.WriteAllText(SavePath, value.ToJsonString());
    }

    public JsonNode Prefs
    {
        get => JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "PlayerPrefs.json")));
        set => File.WriteAllText(Path.Combine(Dir, "PlayerPrefs.json"), value.ToJsonString());
    }

    public string Run(params string[] lines)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Monstreasure.Example.dll"), "--data", Dir, "--seed", "7" })
        {
            info.ArgumentList.Add(arg);
        }
        using Process process = Process.Start(info);
        // Both streams are read before any input is written, so a chatty game cannot block on a
        // full pipe.
        Task<string> output = process.StandardOutput.ReadToEndAsync();
        Task<string> errors = process.StandardError.ReadToEndAsync();
        // quit is appended so every script ends the game; closing stdin marks the end of input.
        process.StandardInput.Write(string.Join("\n", lines.Append("quit")) + "\n");
        process.StandardInput.Close();
        // After 60 s the whole process tree is killed and the output so far is thrown with the
        // error.
        if (!process.WaitForExit(60000))
        {
            process.Kill(true);
            throw new TimeoutException("The game did not quit:\n" + output.Result);
        }
        return output.Result + errors.Result;
    }

    // Plays the starter flow: Goo, a level-2 goopler, in box slot 0.
    public string NewGame() => Run("click NewGame", "click SelectA", "type Nickname Goo", "click Confirm");

    // Starts a game whose save is then edited: Goo on the team, its box slot empty, tutorials done unless edited back.
    public void Start(Action<JsonNode> edit)
    {
        NewGame();
        JsonNode save = Save;
        save["team"][0] = save["monsters"][0].DeepClone();
        // Box slot 1 is still empty after a new game, so copying it clears Goo's box entry.
        save["monsters"][0] = save["monsters"][1].DeepClone();
        foreach (string tutorial in new[] { "tutorial1", "tutorial2", "tutorial3" })
        {
            save[tutorial] = true;
        }
        edit(save);
        Save = save;
    }

    // The screens that each 'show' of a run printed, in order.
    public static string[] Screens(string output)
    {
        // Splits at each echoed '> show' and cuts each piece at the next '> ' prompt, so output
        // lines 'x> show', 'A', '> click B', '> show', 'C' give 'A' and 'C' with its trailing
        // newline; text before the first show is dropped.
        return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
    }

    public static JsonNode Monster(JsonNode like, string name, int species, int level, int experience = 0, params int[] moves)
    {
        JsonNode monster = like.DeepClone();
        monster["nickname"] = name;
        monster["speciesID"] = species;
        monster["level"] = level;
        monster["experience"] = experience;
        for (int i = 0; i < 4; i++)
        {
            // Moves 1, 4, 5 fill move1 to move3 and set move4 to 0.
            monster["move" + (i + 1)] = i < moves.Length ? moves[i] : 0;
        }
        return monster;
    }

    public static JsonNode Items(params int[] idsAndAmounts)
    {
        JsonArray items = new JsonArray();
        for (int i = 0; i < idsAndAmounts.Length; i += 2)
        {
            // Items(5, 2, 0, 0) gives {ID 5, amount 2} and {ID 0, amount 0}; an odd count leaves
            // the last ID without an amount and throws.
            items.Add(new JsonObject { ["ID"] = idsAndAmounts[i], ["amount"] = idsAndAmounts[i + 1] });
        }
        return items;
    }

    public void Dispose()
    {
        Directory.Delete(Dir, true);
    }
}
