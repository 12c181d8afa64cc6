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
	/// Set while the popup asks about a sale; the dragged tag is then shown in saleSlot. Cleared
	/// when the popup closes.
	/// </summary>
	public bool showSaleWindow;
	/// <summary>
	/// Where the sale question shows the tag sold; scenes without a market have none.
	/// </summary>
	public Transform saleSlot;

	/// <summary>
	/// Shows a message with OK only.
	/// </summary>
	public void displayPopUp(string text)
	{
		displayPopUp(text, null, null, true);
	}

	/// <summary>
	/// Shows the message with OK and Cancel; Cancel only closes it.
	/// </summary>
	public void displayPopUp(string text, UnityAction okAction)
	{
		displayPopUp(text, okAction, null, false);
	}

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
		showSaleWindow = false;
		if (saleSlot != null)
		{
			foreach (Transform shown in saleSlot)
			{
				Destroy(shown.gameObject);
			}
		}
	}

	/// <summary>
	/// The localised text of key with {1} and {2} filled in.
	/// </summary>
	public string replaceValues(string key, string value1, string value2)
	{
		return LEManager.Get(key).Replace("{1}", value1).Replace("{2}", value2);
	}

	/// <summary>
	/// Shows a copy of the tag being sold in the sale question.
	/// </summary>
	public void showSlot(GameObject tag)
	{
		Instantiate(tag, saleSlot, false);
	}
}
