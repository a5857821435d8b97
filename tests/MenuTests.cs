/*
 * Covers main_menu, play_menu, options and profile. Tests set prefs or the UI culture, load a
 * scene, press buttons by method name or Escape through Input, and check texts, saved values, the
 * log and the scene loaded last. Handlers on Application's urlOpened and quitting record opened
 * urls and quit requests. Each test removes them before it ends, so they don't reach later tests.
 */
using System.Collections.Generic;
using System.Globalization;
using AppAdvisory.social;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunTakesTheDeviceLanguageAndRecordsTheSettings()
    {
        // The base constructor saved sounds. Clearing the prefs again makes this a real first run,
        // with only a rank of 2 saved and a Spanish device culture.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("agent_rank", 2);
        CultureInfo.CurrentUICulture = new CultureInfo("es-MX");
        Load("main_menu");
        // A first run stores the device language, sounds on and the app version. The rank 2 saved
        // earlier is read as Inspector.
        Assert.Equal(("Spanish", 1, "1.9"), (SaveDataEngine.GetLanguage(), PlayerPrefs.GetInt("sounds"), PlayerPrefs.GetString("app_version")));
        Assert.Equal("Inspector", SaveDataEngine.GetAgentRankString());
        Assert.Contains("ads initialized", Log);
        Assert.Equal("ENTRAR", Text("txt_btn_start"));
        Assert.True(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SavedSettingsWinOverTheDevice()
    {
        // The saved Portuguese and sounds off win over the Spanish culture.
        SaveDataEngine.SetLanguage("Portuguese");
        PlayerPrefs.SetInt("sounds", 0);
        CultureInfo.CurrentUICulture = new CultureInfo("es-MX");
        Load("main_menu");
        Assert.Equal("ENVIAR UMA PISTA", Text("txt_btn_send_clue"));
        Assert.False(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MainMenuButtonsLoadScenesAndOpenUrls()
    {
        var urls = new List<string>();
        // Add collects each opened url in order.
        Application.urlOpened += urls.Add;
        foreach (var (button, scene) in new[] { ("GoToOptions", "options"), ("GoToPlayMenu", "play_menu"), ("GoToSendClues", "send_clues") })
        {
            Load("main_menu");
            Press(button);
            Assert.Equal(scene, Scene);
        }
        Load("main_menu");
        Press("Rate");
        Press("FollowUsFacebook");
        Press("FollowUsTwitter");
        Application.urlOpened -= urls.Add;
        Assert.Equal(["market://details?id=com.ixvotrastudios.sandiego", "https://www.facebook.com/ixvotrastudios/", "https://twitter.com/ixvotragames"], urls);
    }

    [Fact]
    public void EscapeOpensTheQuitBoxWhoseYesQuitsAndNoCloses()
    {
        int quits = 0;
        void Quit() => quits++;
        Application.quitting += Quit;
        Load("main_menu");
        // Escape on the main menu opens the quit message box, which appears after the next frame.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(("QUIT GAME", "Do you really want to leave the agency?", "EXIT", "NO"), (Text("textTitle"), Text("textMessage"), Text("textButtonYes"), Text("textButtonNo")));
        Assert.Equal(140 / 255f, Find("textButtonYes").GetComponent<Text>().color.r);
        Press("ButtonActionNo");
        // Both answers destroy the box; only Yes raises quitting.
        Assert.Null(Find("MessageBox(Clone)"));
        Assert.Equal(0, quits);
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Press("ButtonActionYes");
        Application.quitting -= Quit;
        Assert.Equal(1, quits);
        Assert.Null(Find("MessageBox(Clone)"));
    }

    [Fact]
    public void PlayMenuShowsItsTextsAndGoesToItsScenes()
    {
        Load("play_menu");
        Assert.Equal(("NEW MISSION", "AGENT PROFILE", "LEADERBOARD"), (Text("StartButtonText"), Text("ProfileButtonText"), Text("LeaderboardButtonText")));
        foreach (var (button, scene) in new[] { ("GoToConnection", "connection"), ("GoToProfile", "profile"), ("GoToMainMenu", "main_menu") })
        {
            Load("play_menu");
            Press(button);
            Assert.Equal(scene, Scene);
        }
        Load("play_menu");
        // On play_menu, Escape goes back to main_menu instead of opening a box.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("main_menu", Scene);
    }

    [Fact]
    public void LeaderboardSignsInFirstThenShows()
    {
        LeaderboardManager.signedIn = false;
        Load("play_menu");
        // The first press only signs in. The leaderboard shows on the second press, once signed
        // in.
        Press("ShowLeaderboard");
        Assert.Contains("signed in", Log);
        Assert.DoesNotContain("leaderboard shown", Log);
        Press("ShowLeaderboard");
        Assert.Contains("leaderboard shown", Log);
    }

    [Fact]
    public void OptionsToggleSoundDeleteTheProfileAndRestoreTheTutorial()
    {
        SaveDataEngine.SetAgentName("Ann");
        PlayerPrefs.SetInt("tutorial_done", 1);
        Load("options");
        Assert.Equal("SANDIEGO INC. v1.9 (Langdon)", Text("txt_app_version"));
        Assert.Equal("SOUND: ON", Text("txt_sounds"));
        Press("EnableDisableSounds");
        Assert.Equal(("SOUND: OFF", 0), (Text("txt_sounds"), PlayerPrefs.GetInt("sounds")));
        Press("EnableDisableSounds");
        Assert.Equal(("SOUND: ON", 1), (Text("txt_sounds"), PlayerPrefs.GetInt("sounds")));

        // Deleting takes two presses. The first asks, and the second clears the name and disables
        // the button.
        Press("DeleteAgentProfile");
        Assert.Equal(("ARE YOU SURE?", "Ann"), (Text("txt_delete_agent"), SaveDataEngine.GetAgentName()));
        Press("DeleteAgentProfile");
        Assert.Equal(("DONE", ""), (Text("txt_delete_agent"), SaveDataEngine.GetAgentName()));
        Assert.False(Find("btn_delete_agent").GetComponent<Button>().interactable);

        // Restore sets tutorial_done to 0 and disables its button. When the key is missing, it
        // isn't created.
        Press("RestoreTutorial");
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial_done"));
        Assert.False(Find("btn_restore_tutorial").GetComponent<Button>().interactable);
        PlayerPrefs.DeleteKey("tutorial_done");
        Press("RestoreTutorial");
        Assert.False(PlayerPrefs.HasKey("tutorial_done"));
    }

    [Fact]
    public void LanguageCyclesAndTheEasterEggShowsOnlyInChinese()
    {
        Load("options");
        // The egg is held directly because Find, which Active relies on, returns null for inactive
        // objects.
        GameObject egg = Find("Options").GetComponent<Options>().easterEgg.gameObject;
        Press("ShowEasterEgg");
        Assert.False(egg.activeInHierarchy);
        var seen = new List<string>();
        // Starting from English, the language cycles through Spanish, Portuguese, Chinese and back
        // to English. The egg shows only at i == 2, in Chinese, and hides again when the language
        // moves on.
        for (int i = 0; i < 4; i++)
        {
            Press("ChangeLanguage");
            seen.Add(Text("txt_language"));
            if (i == 2)
            {
                Press("ShowEasterEgg");
                Assert.True(egg.activeInHierarchy);
            }
        }
        Assert.False(egg.activeInHierarchy);
        Assert.Equal(["IDIOMA: ESPAÑOL", "IDIOMA: PORTUGUÊS", "语言: 中文", "LANGUAGE: ENGLISH"], seen);
        Assert.Equal("English", SaveDataEngine.GetLanguage());
    }

    [Fact]
    public void ProfileShowsTheAgentAndTruncatedAverage()
    {
        SaveDataEngine.SetAgentName("Ann");
        SaveDataEngine.SetAgentRank(6);
        SaveDataEngine.SetTotalCases(3);
        SaveDataEngine.SetSolvedCases(2);
        SaveDataEngine.SetTotalTime(10);
        PlayerPrefs.SetInt("gold_medals", 2);
        PlayerPrefs.SetInt("cherry_gums", 5);
        Load("profile");
        Assert.Equal(("Ann", "Big boss", "3", "2"), (Text("txtName"), Text("txtRank"), Text("txtTotalCases"), Text("txtSolvedCases")));
        // The average is total time over total cases with the fraction dropped: 10 / 3 gives 3h.
        // With 0 cases it shows 0h.
        Assert.Equal(("10h", "3h per case"), (Text("txtTotalTime"), Text("txtAverageTime")));
        Assert.Equal(("2", "0", "5"), (Text("txtGoldMedals"), Text("txtSilverMedals"), Text("txtGums")));
        SaveDataEngine.SetTotalCases(0);
        Load("profile");
        Assert.Equal("0h per case", Text("txtAverageTime"));
    }
}
