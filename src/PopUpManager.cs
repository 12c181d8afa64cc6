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
	/// The second and third choices of a popup that offers three actions besides Cancel; hidden
	/// in every other popup. A scene without them offers only OK and Cancel.
	/// </summary>
	public Button secondButton;
	public Button thirdButton;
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
	/// The popup's panel, moved aside while a message leaves the map free to tap (a
	/// reinforcement's spot being chosen).
	/// </summary>
	public GameObject alertPanel
	{
		get { return popUp; }
	}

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

	/// <summary>
	/// Shows the message with three choices: the first on OK, the second and third on their own
	/// buttons; Cancel only closes, and is hidden with okOnly.
	/// </summary>
	public void displayPopUp(string text, UnityAction firstAction, UnityAction secondAction, UnityAction thirdAction, bool okOnly)
	{
		displayPopUp(text, firstAction, null, okOnly);
		setAction(secondButton, secondAction);
		setAction(thirdButton, thirdAction);
		secondButton.gameObject.SetActive(true);
		thirdButton.gameObject.SetActive(true);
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
		if (secondButton != null)
		{
			secondButton.gameObject.SetActive(false);
			thirdButton.gameObject.SetActive(false);
		}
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

	/// <summary>
	/// Shows a message with OK (withOk) or without any button: the message stays until the
	/// popup is hidden.
	/// </summary>
	public void showMessage(string text, bool withOk)
	{
		displayPopUp(text, null, null, true);
		okButton.gameObject.SetActive(withOk);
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
