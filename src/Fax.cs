/*
 * Shows a typewriter-style message and offers the next step. If Fax.mision_finished is empty, it
 * briefs a new case and leads to the interlude scene. Otherwise it reports the result set by
 * EndGame: a loss offers a retry that reloads this scene, and a win leads to the connection scene.
 * The static result fields are cleared after use, so a retry reload shows the new-case briefing.
 * PlayText reveals the text and only then shows the buttons, and Skip cuts the reveal short
 * through a shared flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fax : MonoBehaviour
{
	/// <summary>
	/// EndGame sets this field, and an empty value means there is no finished mission to report.
	/// </summary>
	public static string mision_finished = string.Empty;
	/// <summary>
	/// Holds the full text being typed, and MissionData later shows it again.
	/// </summary>
	public static string story;
	public static bool victory;

	private enum ButtonsToShow
	{
		Continue,
		CountinueAndNo
	}

	private GameObject btn_no;
	private GameObject btn_continue;
	private Button btn_skip;
	private Text txt_object;
	private bool must_skip_animation;
	private string scene_to_load;
	private ButtonsToShow buttonsToShow;
		
	private void Start()
	{
		if (PlayerPrefs.GetInt("sounds") == 0)		
			GetComponent<AudioSource>().Stop();		

		txt_object = GameObject.Find("txt_fax").GetComponent<Text>();
		story = string.Empty;
		must_skip_animation = false;

		GameObject.Find("txt_btn_skip").GetComponent<Text>().text = Language.GetString("skip").ToUpper();
		GameObject.Find("txt_btn_no").GetComponent<Text>().text = Language.GetString("no").ToUpper();

		// An empty result means a fresh case, so only the continue button will appear.
		if (string.Compare(Fax.mision_finished, string.Empty) == 0)
		{
			buttonsToShow = ButtonsToShow.Continue;
			GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("continue").ToUpper();
			SetTextToWrite(Language.GetString("fax_case_received_p1").ToUpper() 
				+ Core.mision_retrieved.initial_speech 
				+ Language.GetString("fax_case_received_p2") 
				+ Language.GetDayName(Core.final_date) + ", " 
				+ StaticCommon.GetTimeFormatted(Core.final_date) 
				+ Language.GetString("fax_case_received_p3") + "\n");
			scene_to_load = "interlude";
		}
		else
		{
			buttonsToShow = ButtonsToShow.CountinueAndNo;

			if (!Fax.victory)
			{
				GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("retry").ToUpper();
				SetTextToWrite(Language.GetString("fax_case_failed").ToUpper() + Fax.mision_finished);
				scene_to_load = "fax";
			}
			else
			{
				GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("new_mission").ToUpper();
				SetTextToWrite(Language.GetString("fax_case_completed").ToUpper() + Fax.mision_finished);
				scene_to_load = "connection";
			}

			// Cleared so the next load of this scene, including the retry reload, takes the
			// new-case branch.
			Fax.mision_finished = string.Empty;
			Fax.victory = false;
		}

		btn_continue = GameObject.Find("btn_continue");
		btn_continue.SetActive(false);

		btn_no = GameObject.Find("btn_no");
		btn_no.SetActive(false);

		btn_skip = GameObject.Find("btn_skip").GetComponent<Button>();
	}

	private void SetTextToWrite(string textToWrite)
	{
		Fax.story = textToWrite;
		txt_object.text = string.Empty;

		StartCoroutine("PlayText");
	}

	IEnumerator PlayText()
	{
		// One character is added every 0.03 s, so a 200-character message takes about 6 s. After
		// Skip sets the flag, the next step prints the whole story and leaves the loop.
		foreach (char c in Fax.story)
		{
			txt_object.text = txt_object.text + c;

			if (must_skip_animation)
			{
				txt_object.text = Fax.story;
				break;
			}

			yield return new WaitForSeconds(0.03f);
		}

		GetComponent<AudioSource>().Stop();
		btn_skip.gameObject.SetActive(false);

		// Both modes show continue, and the result mode also shows no, which sends the player to
		// the main menu.
		if (buttonsToShow == ButtonsToShow.Continue)
			btn_continue.gameObject.SetActive(true);
		else
		{
			btn_continue.gameObject.SetActive(true);
			btn_no.gameObject.SetActive(true);
		}
	}

	public void Next()
	{
		if (scene_to_load == "fax") //Se mostrará un anuncio de video por cada vez que falle un caso. 
		{
			AdEngine.LoadInterstitialAd();
		}
		SceneManager.LoadScene(scene_to_load);
	}

	public void GoMainMenu()
	{
		SceneManager.LoadScene("play_menu");
	}

	public void Skip()
	{
		btn_skip.interactable = false;
		must_skip_animation = true;
	}
}
