/*
 * Drives a rate-the-app pop-up. Its three buttons are hooked up when the singleton initialises,
 * and each click ends by hiding both the pop-up and its alert panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;

public class RateUsComponent :  Cyvilin.General.Singleton<RateUsComponent> {

	public GameObject popUp;
	public GameObject alertPanel;
	public Button rateUsButton;
	public Button rateLaterButton;
	public Button rateNeverButton;

    protected override void InitializeSingleton()
    {
		rateUsButton.onClick.AddListener(rateUsButton_OnClick);
		rateLaterButton.onClick.AddListener(rateLaterButton_OnClick);
		rateNeverButton.onClick.AddListener(rateNeverButton_OnClick);
    }

	private void rateUsButton_OnClick()
	{
		rateOnMarket();
		// Rating and declining both clear the flag and save it to PlayerPrefs under
		// isRateUsEnabled as 0, so the choice outlasts the session. Rating later only hides the
		// pop-up.
		PreferencesEdit.instance.isRateUsEnabled = false;
		PlayerPrefs.SetInt ("isRateUsEnabled", PreferencesEdit.instance.isRateUsEnabled? 1 : 0);

		hidePopUp ();
	}

	private void rateLaterButton_OnClick()
	{
		hidePopUp ();
	}

	private void rateNeverButton_OnClick()
	{
		PreferencesEdit.instance.isRateUsEnabled = false;
		PlayerPrefs.SetInt ("isRateUsEnabled", PreferencesEdit.instance.isRateUsEnabled? 1 : 0);

		hidePopUp ();
	}

	public void hidePopUp()
	{
		alertPanel.SetActive (false);
		popUp.SetActive (false);
	}

	internal void displayPopUp ()
	{
		popUp.SetActive (true);
		alertPanel.SetActive (true);
	}
	public  void rateOnMarket()
	{
		MobileStore.goToStore ();
	}
}
