/*
 * Shows the briefing during a case and leads to the suspect data, back to the game, or out of the
 * mission. The briefing text is taken from Fax.story when the fax scene has set it. The quit flow
 * asks for confirmation, restarts game values and returns to the play menu. Both navigation
 * buttons load their scene after a short delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionData : MonoBehaviour
{
    public MessageBox messageBox;

    void Start()
    {
        Text fax_text = GameObject.Find("txt_message").GetComponent<Text>();

        // Fax.story is null until the fax scene has run, so the fallback sets the language from
        // the device and shows a fixed briefing.
        if (Fax.story != null)
        {
            fax_text.text = Fax.story;
        }
        else
        {
            Language.SetLanguage(StaticCommon.LanguageToString(Application.systemLanguage));
            fax_text.text = "- CASE RECEIVED -\n\nHello again agent.\n\nYour rank is big boss.\n\nA national treasure has been stolen in Spain.\n" +
                "\nThe suspect is a man who has take away a DaVinci painting.\n" +
                "\nYou must follow the suspect to his base and arrest him before Sunday at 5:00 pm.\n";

        }

        GameObject.Find("txt_scene_title").GetComponent<Text>().text = Language.GetString("mission_data_title");
        GameObject.Find("btn_suspects_data").GetComponentInChildren<Text>().text = Language.GetString("suspect_data_title").ToUpper();
        GameObject.Find("txt_btn_quit").GetComponent<Text>().text = Language.GetString("mission_quit_title").ToUpper();
    }

    /// <summary>
    /// Unlike EndGame.CheckSound, this only plays and never stops the source.
    /// </summary>
    private void CheckSound(AudioSource streamtoplay)
    {
        if (PlayerPrefs.GetInt("sounds") != 0)
            streamtoplay.Play();
    }

    public void GoToSuspectsData()
    {
        StartCoroutine(SceneWaitForSuspectsData());
    }

    public void Back()
    {
        StartCoroutine(SceneWaitForGame());
    }

    public void ButtonQuit()
    {
        GameObject msgBox = Instantiate(messageBox.gameObject);
        msgBox.transform.SetParent(transform, false);
        msgBox.GetComponent<MessageBox>().SetButtonYesRedColored();
        msgBox.GetComponent<MessageBox>().Show(Language.GetString("mission_quit_title").ToUpper(), Language.GetString("mission_quit_message"), Language.GetString("mission_quit_abort").ToUpper(), Language.GetString("no").ToUpper());
        msgBox.GetComponent<MessageBox>().OnButtonYesClicked += new MessageBox.ActionYes(QuitMessageBoxActionYes);
    }

    private void QuitMessageBoxActionYes()
    {
        // Values are restarted before leaving so an aborted case does not carry over.
        Core.RestartGameValues();
        SceneManager.LoadScene("play_menu");
    }

    IEnumerator SceneWaitForSuspectsData()
    {
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("suspects_data");
    }

    IEnumerator SceneWaitForGame()
    {
        // The first Sounds source plays before the 0.09 s delay, so it can start before the scene
        // changes.
        AudioSource[] soundSource = GameObject.Find("Sounds").GetComponents<AudioSource>();
        CheckSound(soundSource[0]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("game");
    }
}
