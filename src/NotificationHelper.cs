using UnityEngine.Events;
using UnityEngine.UI;
using Cyvilin.General;

/// <summary>
/// Short ways to tell the player something: a loader line or a popup with its own button labels.
/// </summary>
public static class NotificationHelper
{
	/// <summary>
	/// Shows the loader with the message and no tip; it cannot be closed.
	/// </summary>
	public static void displayLoader(string message)
	{
		Singleton<TipManager>.instance.displayLoaderWithTip(message, false, true);
	}

	/// <summary>
	/// Shows a popup whose two buttons carry the given labels and actions.
	/// </summary>
	public static void displayPopup(string message, string okLabel, UnityAction okAction, string cancelLabel, UnityAction cancelAction)
	{
		PopUpManager popUps = Singleton<PopUpManager>.instance;
		popUps.displayPopUp(message, okAction, cancelAction);
		popUps.okButton.GetComponentInChildren<Text>().text = okLabel;
		popUps.cancelButton.GetComponentInChildren<Text>().text = cancelLabel;
	}
}
