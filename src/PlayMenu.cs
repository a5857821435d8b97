/*
 * Play menu that translates its labels in Start, returns to the main menu on Escape, and loads the
 * connection, main menu or profile scenes by inspector-set names.
 */
using AppAdvisory.social;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayMenu : MonoBehaviour
{
    public string ConnectionSceneName;
    public string MainMenuSceneName;
    public string ProfileSceneName;

    public Text SubtitleText;
    public Text StartButtonText;
    public Text ProfileButtonText;
    public Text LeaderboardButtonText;

    void Start()
    {
        SubtitleText.text = Language.GetString("menu_subtitle").ToUpper();
        StartButtonText.text = Language.GetString("new_mission").ToUpper();
        ProfileButtonText.text = Language.GetString("report_title").ToUpper();
        LeaderboardButtonText.text = Language.GetString("leaderboard").ToUpper();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            GoToMainMenu();
    }

    public void GoToConnection()
    {
        SceneManager.LoadScene(ConnectionSceneName);
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(MainMenuSceneName);
    }

    public void GoToProfile()
    {
        SceneManager.LoadScene(ProfileSceneName);
    }

    /// <summary>
    /// If the leaderboard is initialized it is shown; otherwise Android authentication is started
    /// instead.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (LeaderboardManager.IsInitialized())
            LeaderboardManager.ShowLeaderboardUI();
        else
            LeaderboardManager.AuthAndroid();
    }
}
