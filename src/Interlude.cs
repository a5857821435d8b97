/*
 * Plays the transition into the game scene. Start picks one of three plane sprites at random and
 * starts two independent coroutines. One waits for the plane animation to leave its state, hides
 * the titles and loads the game. The other shows an interstitial ad after 5 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Interlude : MonoBehaviour
{
	public GameObject obj_plane;
	public GameObject obj_title;
	public GameObject obj_subtitle;

	void Start()
	{
		GameObject.Find("Text Subtitle").GetComponent<Text>().text = Language.GetString("menu_subtitle").ToUpper();
		
		// With int arguments the upper bound is excluded, so this gives 1, 2 or 3, and 1 keeps the
		// sprite already set in the scene.
		switch (UnityEngine.Random.Range(1, 4))
		{
			case 2:
				obj_plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane2");
				break;
			case 3:
				obj_plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane3");
				break;
		}

		StartCoroutine(ShowPlaneAnimation());
        StartCoroutine(ShowInterstitialAd());
	}

	IEnumerator ShowPlaneAnimation()
	{
		yield return new WaitForSeconds(1f);

		// Polls every 0.25 s while the base layer is still in the plane state.
		while (obj_plane.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.plane"))
		{
			yield return new WaitForSeconds(0.25f);
		}
		obj_title.SetActive(false);
		obj_subtitle.SetActive(false);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("game");
	}

    IEnumerator ShowInterstitialAd()
    {
        // This timer runs separately from the animation, so the ad may fire before or after the
        // game scene loads.
        yield return new WaitForSeconds(5f);
        AdEngine.ShowInterstitialAd(false);
    }
}
