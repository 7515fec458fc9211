using System;
using System.IO;
using Xunit;
public class Scratch
{
    [Fact]
    public void Try()
    {
        using Game g = new Game();
        g.NewGame();
        string script = Environment.GetEnvironmentVariable("SCRIPT") ?? "show";
        File.WriteAllText("/tmp/scratch.txt", g.Run(script.Split('|')));
    }
}
