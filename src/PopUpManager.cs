using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cyvilin.General;
using LocalizationEditor;

/// <summary>
/// The one message popup of a scene: a text with an OK and a Cancel button. Either button closes
/// the popup before its action runs.
/// </summary>
public class PopUpManager : Singleton<PopUpManager>
{
	public GameObject popUp;
	public Text message;
	public Button okButton;
	public Button cancelButton;

	/// <summary>
	/// Shows the message with OK and Cancel; either action may be null.
	/// </summary>
	public void displayPopUp(string text, UnityAction okAction, UnityAction cancelAction)
	{
		displayPopUp(text, okAction, cancelAction, false);
	}

	/// <summary>
	/// Shows the message; with okOnly the Cancel button is hidden.
	/// </summary>
	public void displayPopUp(string text, UnityAction okAction, bool okOnly)
	{
		displayPopUp(text, okAction, null, okOnly);
	}

	private void displayPopUp(string text, UnityAction okAction, UnityAction cancelAction, bool okOnly)
	{
		message.text = text;
		// Labels go back to their own keys, in case a caller gave the buttons other ones.
		foreach (LELocalize label in popUp.GetComponentsInChildren<LELocalize>(true))
		{
			label.Refresh();
		}
		setAction(okButton, okAction);
		setAction(cancelButton, cancelAction);
		okButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(!okOnly);
		popUp.SetActive(true);
	}

	private void setAction(Button button, UnityAction action)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(hidePopUp);
		if (action != null)
		{
			button.onClick.AddListener(action);
		}
	}

	public void hidePopUp()
	{
		popUp.SetActive(false);
	}
}
