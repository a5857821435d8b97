/*
 * Exposes public hooks for this object: the first AudioSource is played or stopped, the second is
 * played as a final sound, and Stop hides the object.
 */
using UnityEngine;

public class AnimationStop : MonoBehaviour {

	private void Start () {

	}
	
	private void Update () {

	}

	public void PlaySound()
	{
		AudioSource[] audios = this.gameObject.GetComponents<AudioSource>();
		CheckSound(audios[0]);
	}

	public void StopSound()
	{
		AudioSource[] audios = this.gameObject.GetComponents<AudioSource>();
		audios[0].Stop();
	}

	public void PlayFinalSound()
	{
		AudioSource[] audios = this.gameObject.GetComponents<AudioSource>();
		CheckSound(audios[1]);
	}

	public void Stop()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so sound stays off until "sounds" has been
	/// saved as nonzero.
	/// </summary>
	void CheckSound(AudioSource streamtoplay)
	{
		if (PlayerPrefs.GetInt("sounds") != 0)
		{
			streamtoplay.Play();
		}
	}
}
