/*
 * Sends feedback from the launch screen twice: once with a local netDumbster SMTP server
 * listening, and once with none.
 */
using System.IO;
using System.Linq;
using netDumbster.smtp;
using Xunit;

// Both tests use port 2525 (email.json): a class's tests run one after another.
public class FeedbackTests
{
    [Fact]
    public void FeedbackIsMailedWithTheLogWhichIsThenDeletedAndThePanelClosesASecondLater()
    {
        using Game game = new Game();
        using SimpleSmtpServer server = SimpleSmtpServer.Start(2525);
        // After sending, 30 checks a quarter second apart (7.5 s) watch for the success text, then
        // 1.5 s more lets the panel close.
        string[] script = new[] { "focus off", "click Feedback", "type Message The slime ate my save", "click Send" }
            .Concat(Enumerable.Repeat(new[] { "wait 0.25", "show" }, 30).SelectMany(pair => pair)).Concat(new[] { "wait 1.5", "show" }).ToArray();
        string[] screens = Game.Screens(game.Run(script));
        Assert.Contains(screens, screen => screen.Contains("Success: \"Thanks!"));
        Assert.DoesNotContain("FeedbackPanel", screens.Last());
        Assert.Equal(1, server.ReceivedEmailCount);
        Assert.Contains("The slime ate my save", server.ReceivedEmail[0].Data);
        // log.log appears in the raw message as the attached file's name.
        Assert.Contains("log.log", server.ReceivedEmail[0].Data);
        // Quitting writes a new log.log, without the lines mailed before.
        Assert.DoesNotContain("I belong to DataTest", File.ReadAllText(Path.Combine(game.Dir, "log.log")));
    }

    [Fact]
    public void FeedbackWithNoMailServerShowsFailure()
    {
        using Game game = new Game();
        // With nothing listening on the port, the send fails within two seconds.
        string output = game.Run("click Feedback", "type Message Hello", "click Send", "wait 2", "show");
        Assert.Contains("Failure: \"Sorry", output);
        Assert.DoesNotContain("Success:", output);
    }
}
