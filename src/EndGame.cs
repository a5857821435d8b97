/*
 * Runs the end-of-case scene and decides where play goes next. Another scene calls the static
 * SetEnding before loading this one, and Start reads those static values to pick the sound,
 * picture and texts. Start also launches StartNewGame, which writes the result into Fax's static
 * fields, picks the next scene and keeps the continue button disabled for a few seconds. Pressing
 * continue calls GoFax, which records the case in the saved statistics and loads the chosen scene.
 * GoFax relies on StartNewGame having already set Fax.victory and scene_to_go.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
	/// <summary>
	/// Only time_out and warrant_not_stablished get their own branches in Start; any other value
	/// falls to the default branch and plays the win ending.
	/// </summary>
	public enum SceneStatus
	{
		winner,
		time_out,        
		warrant_not_stablished
	}

	public GameObject ShareButton;

	/// <summary>
	/// These are static so the values SetEnding stores before the scene change are still there when
	/// Start runs in the new scene.
	/// </summary>
	private static EndGame.SceneStatus current_scene_status;
	private static string time = string.Empty;
	private static string day = string.Empty;
	private static string message = string.Empty;
	/// <summary>
	/// StartNewGame overwrites this with "score" after a win or "fax" otherwise, and GoFax loads
	/// whatever it holds when pressed.
	/// </summary>
	private string scene_to_go = "fax";
				
	private void Start()
	{
		AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
		int sdkInt = buildVersion.GetStatic<int>("SDK_INT");

		// The share button is hidden on Android API levels above 25.
		if (sdkInt > 25)
			ShareButton.SetActive(false);

		// The Sounds object needs at least two AudioSources: index 0 plays for both losing endings
		// and index 1 for the win.
		AudioSource[] soundSource = GameObject.Find("Sounds").GetComponents<AudioSource>();
		Image image = GameObject.Find("image_end").GetComponent<Image>();
		Text txt_day = GameObject.Find("txt_day").GetComponent<Text>();
		Text txt_hour = GameObject.Find("txt_time").GetComponent<Text>();
		Text txt_message = GameObject.Find("txt_message").GetComponent<Text>();

		txt_message.text = EndGame.message;

		switch (current_scene_status)
		{
			case SceneStatus.time_out:
				CheckSound(soundSource[0]);
				image.sprite = Resources.Load<Sprite>("ending-no-time");
				txt_hour.text = EndGame.time;
				txt_day.text = EndGame.day;
				StartCoroutine(StartNewGame(false));
				break;
			case SceneStatus.warrant_not_stablished:
				CheckSound(soundSource[0]);
				image.sprite = Resources.Load<Sprite>("ending-no-warrant");
				// Only the time_out ending shows the day and time, so both labels are hidden here.
				txt_hour.gameObject.SetActive(false);
				txt_day.gameObject.SetActive(false);
				StartCoroutine(StartNewGame(false));
				break;			
			default:
				CheckSound(soundSource[1]);
				image.sprite = Resources.Load<Sprite>("ending-win");
				txt_hour.gameObject.SetActive(false);
				txt_day.gameObject.SetActive(false);				
				StartCoroutine(StartNewGame(true));
				// The screenshot is taken at 1.5 s and the share button opens at 2 s, so ShowShare
				// runs after a screenshot should exist.
				Invoke("TakeScreenShot", 1.5f);
				Invoke("ShowShare", 2f);
				break;
		}
	}

	/// <summary>
	/// Call this before loading the scene, because Start reads these values only once.
	/// </summary>
	public static void SetEnding(SceneStatus status, string end_message, string ending_day, string ending_time)
	{
		EndGame.current_scene_status = status;
		EndGame.day = ending_day;
		EndGame.time = ending_time;
		EndGame.message = end_message;
	}

	public void GoFax()
	{        
        // Every press counts as a case and adds Core.timeSpent to the saved total. Fax.victory was
        // set by StartNewGame for this ending, and the Core counters are reset here only in the
        // losing branch.
        SaveDataEngine.SetTotalCases(SaveDataEngine.GetTotalCases() + 1);
        SaveDataEngine.SetTotalTime(SaveDataEngine.GetTotalTime() + Core.timeSpent);

        if (Fax.victory == true)
        {
            SaveDataEngine.SetSolvedCases(SaveDataEngine.GetSolvedCases() + 1);
            SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.add);
        }
        else
        {
            Debug.Log("Time Spent:" + Core.timeSpent.ToString());
            Core.timeSpent = 0;
            Core.warrantOptionsUsed = 0;
            Core.minTravelTime = 2;
            SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.remove);
        }

        SceneManager.LoadScene(scene_to_go);
	}

	private void CheckSound(AudioSource streamtoplay)
	{
		// A value of 0 means sound is off, and a missing key also reads as 0, so the stream is
		// stopped.
		if (PlayerPrefs.GetInt("sounds") != 0)        
			streamtoplay.Play();        
		else        
			streamtoplay.Stop();        
	}

    public void TakeScreenShot()
    {
        AppAdvisory.SharingSystem.VSSHARE.DOTakeScreenShot();

        if (PlayerPrefs.GetInt("sounds") == 0)
            GameObject.Find("VSSHARE").GetComponent<AudioSource>().enabled = false;
    }

    public void ShowShare()
    {
        var success = AppAdvisory.SharingSystem.VSSHARE.DOOpenScreenshotButton();

        if (success)
            Debug.Log("Successfully opened screenshot because one screenshot is available.");
        else
            Debug.LogWarning("We can't open screenshot if no screenshot is available.");
    }

    /// <summary>
    /// Disables continue, builds the text the fax scene will show, counts wins and promotions, then
    /// re-enables the button after about 4.9 s (1.4 + 3.5).
    /// </summary>
    IEnumerator StartNewGame(bool victory)
	{
		GameObject.Find("btn_continue").GetComponent<Button>().enabled = false;
		GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("wait").ToUpper();

		if (victory)
		{
			Fax.victory = true;
			Fax.mision_finished = Language.GetString("endgame_congrats_p1") + SaveDataEngine.GetAgentName() + Language.GetString("endgame_congrats_p2");

			if (!PlayerPrefs.HasKey("games_won"))
				PlayerPrefs.SetInt("games_won", 0);

			PlayerPrefs.SetInt("games_won", PlayerPrefs.GetInt("games_won") + 1);

			// Promotions happen only at exact win counts 1, 3, 6, 9 and 13, which raise the rank
			// to 2 through 6 and add a round. For example, the 5th win matches no case, so there
			// is no promotion text and rounds is saved unchanged.
			switch (PlayerPrefs.GetInt("games_won"))
			{
				case 1:
					Fax.mision_finished = Fax.mision_finished + Language.GetString("promotion_1");
					SaveDataEngine.SetAgentRank(2);
					Connection.rounds++;
					break;
				case 3:
					Fax.mision_finished = Fax.mision_finished + Language.GetString("promotion_2");
					SaveDataEngine.SetAgentRank(3);
					Connection.rounds++;
					break;
				case 6:
					Fax.mision_finished = Fax.mision_finished + Language.GetString("promotion_3");
					SaveDataEngine.SetAgentRank(4);
					Connection.rounds++;
					break;
				case 9:
					Fax.mision_finished = Fax.mision_finished + Language.GetString("promotion_4");
					SaveDataEngine.SetAgentRank(5);
					Connection.rounds++;
					break;
				case 13:
					Fax.mision_finished = Fax.mision_finished + Language.GetString("promotion_5");
					SaveDataEngine.SetAgentRank(6);
					Connection.rounds++;
					break;
			}
			PlayerPrefs.SetInt("rounds", Connection.rounds);
			
			Fax.mision_finished = Fax.mision_finished + Language.GetString("endgame_new_mission");
			scene_to_go = "score";
		}
		else
		{
			Fax.victory = false;
			Fax.mision_finished = Language.GetString("endgame_failed_p1") + SaveDataEngine.GetAgentName() + Language.GetString("endgame_failed_p2") + Language.GetString("endgame_retry_mission");
			scene_to_go = "fax";
		}

		yield return new WaitForSeconds(1.4f);
		
		// Game values are restarted after the first wait, while the continue button is still
		// disabled.
		Core.RestartGameValues();
		yield return new WaitForSeconds(3.5f);

		GameObject.Find("btn_continue").GetComponent<Button>().enabled = enabled;
		GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("continue").ToUpper();
		
		yield break;
	}
}
