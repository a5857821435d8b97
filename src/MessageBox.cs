/*
 * Fills a dialog's title, message and button labels. Either button raises its event for any
 * subscribers and then detaches and destroys the dialog, so each box answers once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour {

	public delegate void ActionYes();
	public event ActionYes OnButtonYesClicked;

	public delegate void ActionNo();
	public event ActionNo OnButtonNoClicked;

	public Text textTitle, textMessage, textButtonNo, textButtonYes;

	void Start () {
		
	}

	public void Show(string title, string message, string buttonYes, string buttonNo) {
		textTitle.text = title;
		textMessage.text = message;
		textButtonYes.text = buttonYes;
		textButtonNo.text = buttonNo;
	}

	public void ButtonActionYes() {
		if (OnButtonYesClicked != null) {
			OnButtonYesClicked();
		}
		// Destroy takes effect only at the end of the frame, so the box is unparented first to
		// leave its hierarchy at once.
		transform.SetParent(null);
		Destroy(gameObject);
	}

	public void ButtonActionNo() {
		if (OnButtonNoClicked != null) {
			OnButtonNoClicked();
		}
		transform.SetParent(null);
		Destroy(gameObject);
	}

	public void SetButtonYesRedColored() {
		textButtonYes.color = new Color32(140, 56, 56, 255);
	}

}
