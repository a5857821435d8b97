/*
 * Lets the player change sound, language, profile and tutorial settings. Start reads or seeds the
 * "sounds" key into sound_enabled and then translates every label. Each toggle writes to prefs and
 * refreshes its own label. ChangeLanguage cycles through four languages and re-translates the
 * scene in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    public Image easterEgg;

    /// <summary>
    /// This is true only when the stored value is exactly 1, and it is kept in step with the
    /// "sounds" key.
    /// </summary>
    private bool sound_enabled;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("sounds"))
        {
            PlayerPrefs.SetInt("sounds", 1);
            sound_enabled = true;
        }
        else
        {
            sound_enabled = PlayerPrefs.GetInt("sounds") == 1 ? true : false;
        }

        TranslateScene();       
    }

    private void TranslateScene()
    {
        GameObject.Find("txt_translation_thanks").GetComponent<Text>().text = Language.GetString("translation_thanks");
        GameObject.Find("txt_app_version").GetComponent<Text>().text = "SANDIEGO INC. v1.9 (Langdon)";

        GameObject.Find("txt_delete_agent").GetComponent<Text>().text = Language.GetString("option_delete_profile").ToUpper();
        GameObject.Find("txt_restore_tutorial").GetComponent<Text>().text = Language.GetString("option_restore_tutorial").ToUpper();
        GameObject.Find("txt_language").GetComponent<Text>().text = Language.GetString("language").ToUpper() + ": " + Language.GetString("current_language").ToUpper();
        FillSoundButton();        
    }

    private void FillSoundButton()
    {
        if(sound_enabled)
        {
            GameObject.Find("txt_sounds").GetComponent<Text>().text = Language.GetString("option_sound_on").ToUpper();
        }
        else
        {
            GameObject.Find("txt_sounds").GetComponent<Text>().text = Language.GetString("option_sound_off").ToUpper();
        }
    }

    public void EnableDisableSounds()
    {
        if (sound_enabled)
        {
            sound_enabled = false;
            PlayerPrefs.SetInt("sounds", 0);
        }
        else
        {
            sound_enabled = true;
            PlayerPrefs.SetInt("sounds", 1);
        }

        FillSoundButton();
    }

    public void DeleteAgentProfile()
    {
        // A two-press delete: the first press changes the label to a confirmation, and any press
        // while the label differs resets the profile. The check compares against the current
        // language's text, so changing the language resets the label and asks again.
        if (string.Compare(GameObject.Find("txt_delete_agent").GetComponent<Text>().text, Language.GetString("option_delete_profile").ToUpper()) == 0)
        {
            GameObject.Find("txt_delete_agent").GetComponent<Text>().text = Language.GetString("option_confirmation").ToUpper();
        }
        else
        {
            SaveDataEngine.ResetAgentProfile();
            GameObject.Find("txt_delete_agent").GetComponent<Text>().text = Language.GetString("done").ToUpper();
            GameObject.Find("btn_delete_agent").GetComponent<Button>().interactable = false;
        }
    }

    public void RestoreTutorial()
    {
        // The value is reset only if the key exists, because an absent key leaves nothing to undo.
        if(PlayerPrefs.HasKey("tutorial_done"))
            PlayerPrefs.SetInt("tutorial_done", 0);

        GameObject.Find("txt_restore_tutorial").GetComponent<Text>().text = Language.GetString("done").ToUpper();
        GameObject.Find("btn_restore_tutorial").GetComponent<Button>().interactable = false;
    }

    public void ChangeLanguage()
    {
        // The easter egg is hidden on every change and reappears only through ShowEasterEgg while
        // Chinese is active.
        easterEgg.gameObject.SetActive(false);

        // Cycles English to Spanish to Portuguese to Chinese and back to English. Any other
        // current language matches no case, so the saved language is simply reapplied.
        switch (Language.currentLanguage)
        {
            case "English":
                SaveDataEngine.SetLanguage(StaticCommon.LanguageToString(SystemLanguage.Spanish));
                break;
            case "Spanish":
                SaveDataEngine.SetLanguage(StaticCommon.LanguageToString(SystemLanguage.Portuguese));
                break;
            case "Portuguese":
                SaveDataEngine.SetLanguage(StaticCommon.LanguageToString(SystemLanguage.Chinese));
                break;
            case "Chinese":
                SaveDataEngine.SetLanguage(StaticCommon.LanguageToString(SystemLanguage.English));
                break;
        }

        Language.SetLanguage(SaveDataEngine.GetLanguage());
        TranslateScene();
    }

    public void Back()
    {
        SceneManager.LoadScene("main_menu");
    }

    public void ShowEasterEgg()
    {
        if (Language.currentLanguage == "Chinese")
            easterEgg.gameObject.SetActive(true);
    }
}
