/*
 * Runs the connection screen. With a saved agent name, it types out a greeting letter by letter
 * and then posts a mission request, first to the primary URL and then to the secondary one. If a
 * request succeeds, the parsed mission and its dates are stored in Core and Continue leads to
 * "fax". If both fail, Continue becomes a retry that reloads "connection". Without a saved name,
 * it types a prompt and opens the on-screen keyboard, and Update saves the typed name and reloads
 * the scene so the greeting path runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Connection : MonoBehaviour {

	#region Variables
	//	Variables related with server connection
	public static string url = StaticCommon.url;
	public static string urlSecondary = StaticCommon.urlSecondary;
	//	Variables related with connection texts
	private Text txt_object;
	//	Variables related with text input
	private TouchScreenKeyboard agent_name;
	//	Variables related with scene
	private string next_scene = "fax";
	//	Variables related with rounds
	public static int rounds = 4;
	#endregion

	private void Start () {
		
		// The static count defaults to 4 and is replaced only when the "rounds" key exists; the
		// value is sent with the mission request.
		if (PlayerPrefs.HasKey("rounds")) { rounds = PlayerPrefs.GetInt("rounds"); }

		if (PlayerPrefs.GetInt("sounds") == 0) {
			GameObject.Find("Canvas").GetComponent<AudioSource>().Stop();
		}
		// Continue stays disabled with a wait label until the request has finished.
		ActivateOrDesactivateContinue(0);

		txt_object = GameObject.Find("txt_message").GetComponent<Text>();
		txt_object.text = Language.GetString("connection_title");

		if (SaveDataEngine.GetAgentName() != string.Empty) {

			string story = Language.GetString("connection_hello") + SaveDataEngine.GetAgentName()+".\n\n";
			story += Language.GetString("connection_rank") + SaveDataEngine.GetAgentRankString() + ".\n\n";
			story += Language.GetString("connection_start") + "\n";
			story += Language.GetString("connection_request") + "\n\n";

			StartCoroutine(PlayText(story));
		}
		else {

			string story = Language.GetString("connection_unidentified");
			StartCoroutine(PlayTextAgent(story));

		}

	}

	IEnumerator PlayText(string textToWrite) {

		string story = textToWrite;
		// Typewriter effect: it pauses 0.25 s after a period and 0.02 s after any other character,
		// so 39 letters plus one period take about 0.78 + 0.25 = 1.03 s.
		foreach(char letter in story.ToCharArray()) {

			txt_object.text += letter;
			float secondsToWait;
			if (letter == '.')
				secondsToWait = 0.25f;
			else
				secondsToWait = 0.02f;
			yield return new WaitForSeconds(secondsToWait);

		}

		WWWForm parameters = new WWWForm();
		parameters.AddField("start_mision", string.Empty);
		parameters.AddField("rounds", rounds);
		parameters.AddField("language", Language.GetLanguageCode());

		// The request goes out only after the greeting is fully typed; yielding the WWW waits for
		// it to complete.
		WWW www = new WWW(url, parameters);
		yield return www;

		if (www.error != null) {

			// The same form is resent to the secondary URL. www then holds the last attempt, and
			// the error check further down reads it.
			www = new WWW(urlSecondary, parameters);
			yield return www;

			if (www.error != null)
				story = Language.GetString("connection_failed");
			else
				story = Language.GetString("connection_received").ToUpper();
		}
		else
			story = Language.GetString("connection_received").ToUpper();

		foreach(char letter in story.ToCharArray()) {

			txt_object.text += letter;
			float secondsToWait;
			if (letter == '.')
				secondsToWait = 0.25f;
			else
				secondsToWait = 0.02f;
			yield return new WaitForSeconds(secondsToWait);

		}

		if (GameObject.Find("Canvas").GetComponent<AudioSource>().isPlaying) {
			GameObject.Find("Canvas").GetComponent<AudioSource>().Stop();
		}

		if (www.error != null) {
			
			ActivateOrDesactivateContinue(2);
		
		}
		else {

			// The response body is parsed as JSON into the mission, and the final date is the
			// random start day plus Core.time_left hours.
			AdEngine.LoadInterstitialAd();

			Core.mision_retrieved = JsonUtility.FromJson<Core.mision>(www.text);
			Core.start_date = Core.RandomDay();
			Core.final_date = Core.start_date.AddHours(Core.time_left);

			next_scene = "fax";
			ActivateOrDesactivateContinue(1);

		}

	}

	IEnumerator PlayTextAgent(string textToWrite) {

		if (GameObject.Find("Canvas").GetComponent<AudioSource>().isPlaying) {
			GameObject.Find("Canvas").GetComponent<AudioSource>().Stop();
		}

		foreach (char letter in textToWrite.ToCharArray()) {

			txt_object.text += letter;
			float secondsToWait;
			if (letter == '.')
				secondsToWait = 0.25f;
			else
				secondsToWait = 0.02f;
			yield return new WaitForSeconds(secondsToWait);

		}

		if (Application.isMobilePlatform)
			agent_name = TouchScreenKeyboard.Open(string.Empty);
		else
			agent_name = TouchScreenKeyboard.Open(Language.GetString("username_anonymous"));
	}

	/// <summary>
	/// State 0 disables Continue and shows a wait label. State 1 enables Continue toward
	/// next_scene. State 2 enables it as a retry aimed back at "connection". Any other value
	/// changes nothing.
	/// </summary>
	public void ActivateOrDesactivateContinue(int state) {
		
		if (state == 0) {
			GameObject.Find("btn_continue").GetComponent<Button>().interactable = false;
			GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("wait").ToUpper();
		} else
        if (state == 1) {
			GameObject.Find("btn_continue").GetComponent<Button>().interactable = true;
			GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("continue").ToUpper();
		}
		else if (state == 2) {
			GameObject.Find("btn_continue").GetComponent<Button>().interactable = true;
			GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("retry").ToUpper();
			next_scene = "connection";
		}

	}

	/// <summary>
	/// Loads the scene chosen by the last ActivateOrDesactivateContinue call, which is "fax" unless
	/// a retry was set.
	/// </summary>
	public void Next() {
		SceneManager.LoadScene(next_scene);
	}
	
	private void Update () {
		// Polls the keyboard opened by PlayTextAgent on every frame; once the keyboard is no
		// longer visible, its text is taken as final.
		if (agent_name != null) {

			if (agent_name.status != TouchScreenKeyboard.Status.Visible) {

				// An empty entry is replaced with the localized secret name before it is trimmed
				// and saved.
				if (agent_name.text == string.Empty)
					agent_name.text = Language.GetString("username_secret");

				SaveDataEngine.SetAgentName(agent_name.text.Trim());
				// Reloading reruns Start, which now finds the saved name and takes the greeting
				// path.
				SceneManager.LoadScene("connection");

			}

		}
	}
	
}
