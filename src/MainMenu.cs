/*
 * Prepares the app on entry and routes to the other menus. Start initializes encrypted prefs, then
 * the language, then saved-data upgrades and ads, and stores a default sound setting on first
 * launch before translating the labels. Update opens a quit confirmation when Escape is pressed.
 * The remaining methods load scenes named in the inspector or open external pages.
 */
using AppAdvisory.social;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public MessageBox messageBox;
    public string OptionsSceneName;
    public string PlayMenuSceneName;
    public string SendCluesSceneName;

    void Start()
    {
        // This runs first, before any saved data below is read.
        ZPlayerPrefs.Initialize("YOUR_ZPLAYERPREFS_PASSWORD", "YOUR_ZPLAYERPREFS_SALT");

        // An empty language means no choice has been saved, so the device language is stored.
        if (SaveDataEngine.GetLanguage() == string.Empty)
            SaveDataEngine.SetLanguage(StaticCommon.LanguageToString(Application.systemLanguage));

        Language.SetLanguage(SaveDataEngine.GetLanguage());

        // refactor legacy agent id's
        SaveDataEngine.RefactorLegacyAgentRank();
        SaveDataEngine.SetAppVersion();

        AdEngine.Initialize();

        // Save sound options in the first load.        
        if (PlayerPrefs.HasKey("sounds"))
        {
            // Only an explicit 0 stops the menu music, and a first launch stores 1 so sound starts
            // on.
            if (PlayerPrefs.GetInt("sounds") == 0)
                GetComponent<AudioSource>().Stop();
        }
        else        
            PlayerPrefs.SetInt("sounds", 1);

        GameObject.Find("txt_subtitle").GetComponent<Text>().text = Language.GetString("menu_subtitle").ToUpper();
        GameObject.Find("txt_btn_start").GetComponent<Text>().text = Language.GetString("enter").ToUpper();
        GameObject.Find("txt_btn_send_clue").GetComponent<Text>().text = Language.GetString("send_clue_send").ToUpper();
        GameObject.Find("txt_follow_us").GetComponent<Text>().text = Language.GetString("follow_us");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Each Escape press creates a new box under this menu, and choosing Yes quits the
            // application.
            GameObject msgBox = Instantiate(messageBox.gameObject);
            msgBox.transform.SetParent(transform, false);
            msgBox.GetComponent<MessageBox>().SetButtonYesRedColored();
            msgBox.GetComponent<MessageBox>().Show(Language.GetString("game_quit_title").ToUpper(), Language.GetString("game_quit_message"), Language.GetString("game_quit_exit").ToUpper(), Language.GetString("no").ToUpper());
            msgBox.GetComponent<MessageBox>().OnButtonYesClicked += new MessageBox.ActionYes(QuitMessageBoxActionYes);
        }
    }

    private void QuitMessageBoxActionYes()
    {
        Application.Quit();
    }

    public void Rate()
    {
        // Opens the app's store listing through a market URI.
        Application.OpenURL("market://details?id=com.ixvotrastudios.sandiego");
    }

    public void GoToOptions()
    {
        SceneManager.LoadScene(OptionsSceneName);
    }

    public void GoToPlayMenu()
    {
        SceneManager.LoadScene(PlayMenuSceneName);
    }
    
    public void GoToSendClues()
    {
        SceneManager.LoadScene(SendCluesSceneName);
    }

    public void FollowUsFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ixvotrastudios/");
    }

    public void FollowUsTwitter()
    {
        Application.OpenURL("https://twitter.com/ixvotragames");
    }
}
