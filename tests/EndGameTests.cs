/*
 * Checks the end_game scene for each outcome. End records the outcome with a day and time, which
 * only the time-out ending shows, and loads the scene. The scene picks the image and sound, writes
 * the fax report and sets Fax.victory. It keeps continue disabled for about five seconds. Wins
 * raise the saved rank and rounds, and a win takes a screenshot and shows sharing on low SDK
 * levels. Pressing continue adds the case to the saved totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Status = EndGame.SceneStatus;

public class EndGameTests : GameTest
{
    private static void End(Status status)
    {
        EndGame.SetEnding(status, "The end.", "Sunday", "17:00");
        Load("end_game");
    }

    [Theory]
    [InlineData(Status.winner, "ending-win", 1, "Congratulations agent Ann! The suspect is behind bars.\n\nYou are promoted to detective.\n\nA new case")]
    [InlineData(Status.time_out, "ending-no-time", 0, "Bad news agent Ann. The suspect got away.\n\nHeadquarters gives")]
    [InlineData(Status.warrant_not_stablished, "ending-no-warrant", 0, "Bad news agent Ann.")]
    public void EachEndingShowsItsImageSoundAndTexts(Status status, string image, int sound, string report)
    {
        SaveDataEngine.SetAgentName("Ann");
        End(status);
        AudioSource[] sounds = Find("Sounds").GetComponents<AudioSource>();
        // sounds[0] is the loss sound and sounds[1] the win sound, so the sound parameter picks
        // the one that must play.
        Assert.True(sounds[sound].isPlaying && !sounds[1 - sound].isPlaying);
        Assert.Equal(image, Find("image_end").GetComponent<Image>().sprite.name);
        Assert.Equal("The end.", Text("txt_message"));
        Assert.Equal(status == Status.time_out, Active("txt_day") && Active("txt_time"));
        if (status == Status.time_out)
            Assert.Equal(("Sunday", "17:00"), (Text("txt_day"), Text("txt_time")));
        // Only the start of the report is compared.
        Assert.StartsWith(report, Fax.mision_finished);
        Assert.Equal(status == Status.winner, Fax.victory);

        Assert.Equal("WAIT", Text("txt_btn_continue"));
        // Continue becomes enabled between 4.8 and 4.9 s, and its label then changes from WAIT.
        Engine.Run(4.8);
        Assert.False(Find("btn_continue").GetComponent<Button>().enabled);
        Engine.Run(0.1);
        Assert.True(Find("btn_continue").GetComponent<Button>().enabled);
        Assert.Equal("CONTINUE", Text("txt_btn_continue"));
    }

    [Fact]
    public void WinsPromoteAtOneThreeSixNineAndThirteen()
    {
        var ranks = new List<int>();
        // Each win loads end_game again. The rank starts at 1 and rises on wins 1, 3, 6, 9 and 13,
        // reaching 6.
        for (int win = 1; win <= 13; win++)
        {
            End(Status.winner);
            ranks.Add(PlayerPrefs.GetInt("agent_rank"));
        }
        Assert.Equal([2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 5, 6], ranks);
        // Each promotion adds a round: the 4 set by GameTest plus 5 promotions gives 9, both in
        // the static and in the prefs.
        Assert.Equal((9, 9), (Connection.rounds, PlayerPrefs.GetInt("rounds")));
        // At rank 6 a fourteenth win promotes no further, so the report leaves out the promotion
        // line.
        End(Status.winner);
        Assert.DoesNotContain("promoted", Fax.mision_finished);
    }

    [Fact]
    public void AWinTakesAScreenshotAndOpensTheShareButtonUpToApi25()
    {
        End(Status.winner);
        Engine.Run(2);
        Assert.Contains("screenshot taken", Log);
        Assert.Contains("share button opened", Log);
        Assert.True(Active("ShareButton"));

        // SDK level 26 hides the share button, which shows at the default level.
        AndroidJavaClass.statics["android.os.Build$VERSION.SDK_INT"] = 26;
        End(Status.winner);
        Assert.False(Active("ShareButton"));

        // The log is cleared so that the time-out check sees only its own output.
        output.GetStringBuilder().Clear();
        End(Status.time_out);
        Engine.Run(3);
        Assert.DoesNotContain("screenshot", Log);
    }

    [Fact]
    public void ContinueCountsTheCaseAndTheStreak()
    {
        // Saved time 10 plus the 30 spent gives 40. The first case is solved, the streak is 1, and
        // a win goes on to score.
        SaveDataEngine.SetTotalTime(10);
        Core.timeSpent = 30;
        End(Status.winner);
        Engine.Run(5);
        Press("GoFax");
        Assert.Equal((1, 40, 1, 1), (SaveDataEngine.GetTotalCases(), SaveDataEngine.GetTotalTime(), SaveDataEngine.GetSolvedCases(), PlayerPrefs.GetInt("consecutive_solved_cases")));
        Assert.Equal("score", Scene);

        // This adds another 30, giving 70, so timeSpent was still 30 after the win. The loss
        // counts the case but not as solved, breaks the streak, sets timeSpent to 0 and goes to
        // fax.
        End(Status.warrant_not_stablished);
        Engine.Run(5);
        Press("GoFax");
        Assert.Equal((2, 70, 1, 0), (SaveDataEngine.GetTotalCases(), SaveDataEngine.GetTotalTime(), SaveDataEngine.GetSolvedCases(), PlayerPrefs.GetInt("consecutive_solved_cases")));
        Assert.Equal(0, Core.timeSpent);
        Assert.Equal("fax", Scene);
    }
}
