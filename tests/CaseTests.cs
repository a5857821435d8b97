/*
 * Drives the case flow one scene at a time. The connection scene greets the agent, asks a new
 * agent for a name and fetches a mission. The fax scene types a new case or reports the last one,
 * the interlude plays the ad and the plane, and mission_data shows the briefing. Each test sets
 * the statics these scenes read, loads a scene, advances time with Engine.Run, then checks texts,
 * active objects, the log and the scene loaded last. The constructor runs after the GameTest
 * reset, so its values replace those defaults.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CaseTests : GameTest, IDisposable
{
    /// <summary>
    /// MissionServer listens on server. The tests expect no answer from nobody, so a request there
    /// counts as a failed connection.
    /// </summary>
    private const string server = "http://127.0.0.1:5091/", nobody = "http://127.0.0.1:1/";
    /// <summary>
    /// xUnit builds a new CaseTests for each test and calls Dispose afterwards, so each test gets
    /// its own server on the same address. Test parallelization is disabled, so two servers never
    /// share that port at once.
    /// </summary>
    private readonly MissionServer missionServer = new MissionServer(server);

    public CaseTests()
    {
        Connection.url = server;
        Connection.urlSecondary = nobody;
        // Every test starts with a mission already retrieved. The fax types this initial_speech
        // after its header, which is why the expected fax text contains it.
        Core.mision_retrieved = new Core.mision { initial_speech = "\n\nThe crown is gone." };
        // The fax turns this deadline into a weekday and a time. A test that fetches a new mission
        // replaces it.
        Core.final_date = new DateTime(2026, 12, 13, 17, 0, 0);
    }

    public void Dispose() => missionServer.Dispose();

    [Fact]
    public void NewAgentIsAskedForANameThatIsSavedTrimmed()
    {
        Load("connection");
        // Three seconds are enough for the greeting to reach the name prompt and open the
        // keyboard, prefilled with Anonymous.
        Engine.Run(3);
        Assert.EndsWith("Unidentified agent. Type your name.", Text("txt_message"));
        Assert.Equal("Anonymous", TouchScreenKeyboard.open.text);
        // The padding on both sides checks that the saved name is trimmed.
        TouchScreenKeyboard.open.text = "  Ann ";
        TouchScreenKeyboard.open.status = TouchScreenKeyboard.Status.Done;
        Engine.Frame();
        Assert.Equal("Ann", SaveDataEngine.GetAgentName());
        Engine.Run(2);
        Assert.StartsWith("SECURE LINE TO HEADQUARTERS\n\nHello agent Ann.\n\nYour rank is Rookie.", Text("txt_message"));

        // Clearing the name makes the connection scene treat the player as new again.
        SaveDataEngine.SetAgentName(string.Empty);
        Load("connection");
        Engine.Run(3);
        // An empty entry falls back to Agent X, not to the keyboard's prefilled text.
        TouchScreenKeyboard.open.text = string.Empty;
        TouchScreenKeyboard.open.status = TouchScreenKeyboard.Status.Done;
        Engine.Frame();
        Assert.Equal("Agent X", SaveDataEngine.GetAgentName());

        SaveDataEngine.SetAgentName(string.Empty);
        Load("connection");
        Engine.Run(3);
        // Cancelling keeps the prefilled Anonymous as the name.
        TouchScreenKeyboard.open.status = TouchScreenKeyboard.Status.Canceled;
        Engine.Frame();
        Assert.Equal("Anonymous", SaveDataEngine.GetAgentName());
    }

    [Fact]
    public void MissionIsRequestedAfterTheGreetingAndKept()
    {
        SaveDataEngine.SetAgentName("Ann");
        Language.SetLanguage("Spanish");
        // The six rounds should appear in the fetched mission's text as the number of places.
        Connection.rounds = 6;
        // A null mission makes the scene request a new one after the greeting.
        Core.mision_retrieved = null;
        Load("connection");
        // Continue stays disabled while the request runs.
        Assert.False(Find("btn_continue").GetComponent<Button>().interactable);
        Engine.Run(10);
        Assert.Contains("Hola agente Ann.\n\nTu rango es Novato.", Text("txt_message"));
        Assert.EndsWith("MISIÓN RECIBIDA", Text("txt_message"));
        Assert.Contains("cruzará 6 lugares", Core.mision_retrieved.initial_speech);
        // The mission starts at 9:00 and its deadline is 128 hours later. The quit in the last
        // test restores time_left to the same 128.
        Assert.Equal(9, Core.start_date.Hour);
        Assert.Equal(TimeSpan.FromHours(128), Core.final_date - Core.start_date);
        // Receiving a mission also preloads an interstitial ad.
        Assert.Contains("interstitial ad loaded", Log);
        Assert.Equal("CONTINUAR", Text("txt_btn_continue"));
        Press("Next");
        Assert.Equal("fax", Scene);
    }

    [Fact]
    public void BackupServerAnswersWhenTheFirstFailsAndRetryFollowsWhenBothFail()
    {
        SaveDataEngine.SetAgentName("Ann");
        (Connection.url, Connection.urlSecondary) = (nobody, server);
        Load("connection");
        Engine.Run(10);
        Assert.EndsWith("MISSION RECEIVED", Text("txt_message"));

        // Now both urls fail. The mission stays null, and continue becomes RETRY, which reloads
        // connection instead of going to the fax.
        Connection.urlSecondary = nobody;
        Core.mision_retrieved = null;
        Load("connection");
        Engine.Run(10);
        Assert.EndsWith("Connection failed. Check your network and retry.", Text("txt_message"));
        Assert.Null(Core.mision_retrieved);
        Assert.Equal("RETRY", Text("txt_btn_continue"));
        Assert.True(Find("btn_continue").GetComponent<Button>().interactable);
        Press("Next");
        Assert.Equal("connection", Scene);
    }

    [Fact]
    public void FaxTypesTheNewCaseAndSkipShowsItAll()
    {
        Load("fax");
        // After 0.3 s only the start of the header has been typed.
        Engine.Run(0.3);
        Assert.Equal("- CASE R", Text("txt_fax").Substring(0, 8));
        Assert.False(Active("btn_continue"));
        Press("Skip");
        Engine.Run(0.03);
        // The weekday and time in this text come from the Core.final_date set in the constructor.
        Assert.Equal("- CASE RECEIVED -\n\nThe crown is gone.\n\nYou must arrest the suspect before Sunday, 17:00. Good luck, agent.\n", Text("txt_fax"));
        // Once the text is complete, only continue is left and the fax sound has stopped.
        Assert.True(Active("btn_continue") && !Active("btn_no") && !Active("btn_skip"));
        Assert.False(Find("Fax").GetComponent<AudioSource>().isPlaying);
        Press("Next");
        Assert.Equal("interlude", Scene);
        // GoMainMenu leads to play_menu, not to main_menu.
        Load("fax");
        Press("GoMainMenu");
        Assert.Equal("play_menu", Scene);
    }

    [Theory]
    [InlineData(false, "- CASE FAILED -\n\nThe end.", "RETRY", "fax")]
    [InlineData(true, "- CASE CLOSED -\n\nThe end.", "NEW MISSION", "connection")]
    public void FaxAfterACaseReportsItAndGoesOn(bool victory, string report, string button, string next)
    {
        (Fax.mision_finished, Fax.victory) = ("The end.", victory);
        Load("fax");
        Engine.Run(5);
        Assert.Equal((report, button), (Text("txt_fax"), Text("txt_btn_continue")));
        Assert.True(Active("btn_continue") && Active("btn_no"));
        // Loading the scene consumes both fields, so the report shows only once.
        Assert.Equal((string.Empty, false), (Fax.mision_finished, Fax.victory));
        Press("Next");
        Assert.Equal(next, Scene);
        // Only a loss, which retries through fax, preloads an ad. A win starts over from
        // connection.
        Assert.Equal(!victory, Log.Contains("interstitial ad loaded"));
    }

    [Fact]
    public void InterludeShowsTheAdAt5SecondsAndTheGameAfterThePlane()
    {
        // The ad is loaded first. The interlude should show it between 4.9 and 5.1 seconds.
        AdEngine.LoadInterstitialAd();
        Load("interlude");
        Assert.Equal("DETECTIVE AGENCY", Text("Text Subtitle"));
        Assert.Contains(Find("obj_plane").GetComponent<Image>().sprite?.name, new[] { null, "plane2", "plane3" });
        Engine.Run(4.9);
        Assert.DoesNotContain("interstitial ad shown", Log);
        Engine.Run(0.2);
        Assert.Contains("interstitial ad shown", Log);
        Assert.True(Active("obj_title"));
        // Title and subtitle are gone by 6.1 s while the scene stays; the game scene loads by 7.1
        // s.
        Engine.Run(1);
        Assert.False(Active("obj_title") || Active("obj_subtitle"));
        Assert.Equal("interlude", Scene);
        Engine.Run(1);
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void AnimationEventsPlaySoundsOnlyWithSoundOnAndHideThePlane()
    {
        Load("interlude");
        // The plane carries two sources. The first plays from the start; by 6 s it has stopped,
        // the second plays and the plane is hidden.
        AudioSource[] sounds = Find("obj_plane").GetComponents<AudioSource>();
        Assert.True(sounds[0].isPlaying && !sounds[1].isPlaying);
        Engine.Run(6);
        Assert.True(!sounds[0].isPlaying && sounds[1].isPlaying);
        Assert.False(Active("obj_plane"));

        // With sounds off in the prefs, neither source plays.
        PlayerPrefs.SetInt("sounds", 0);
        Load("interlude");
        sounds = Find("obj_plane").GetComponents<AudioSource>();
        Engine.Run(6);
        Assert.False(sounds[0].isPlaying || sounds[1].isPlaying);
    }

    [Fact]
    public void MissionDataShowsTheBriefingAndQuittingResetsTheCase()
    {
        Load("mission_data");
        // With no Fax.story set, the briefing is a generic greeting. Once the story is set, it is
        // shown as it is.
        Assert.StartsWith("- CASE RECEIVED -\n\nHello again agent.", Text("txt_message"));
        Fax.story = "The briefing.";
        Load("mission_data");
        Assert.Equal(("The briefing.", "Case briefing", "SUSPECTS DATA"), (Text("txt_message"), Text("txt_scene_title"), Text("Text")));
        Press("GoToSuspectsData");
        // Scene changes from this screen are delayed, so a tenth of a second passes before
        // suspects_data or game loads.
        Engine.Run(0.1);
        Assert.Equal("suspects_data", Scene);
        Load("mission_data");
        Press("Back");
        // Back plays a sound before the delayed load.
        Assert.True(Find("Sounds").GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.1);
        Assert.Equal("game", Scene);

        Load("mission_data");
        (Core.time_left, Core.warrantOptionsUsed, Core.minTravelTime) = (5, 1, 4);
        Press("ButtonQuit");
        Assert.Equal(("QUIT CASE", "ABORT"), (Text("textTitle"), Text("textButtonYes")));
        Press("ButtonActionYes");
        Assert.Equal((128, 0, 2), (Core.time_left, Core.warrantOptionsUsed, Core.minTravelTime));
        Assert.Equal("play_menu", Scene);
    }
}
