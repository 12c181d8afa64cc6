using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Cyvilin.General;
using LocalizationEditor;

/// <summary>
/// The loader window with a game tip, shown while something loads (a level, the map, the store).
/// Landscape and portrait have a copy each; both are switched together.
/// </summary>
public class TipManager : Singleton<TipManager>
{
	/// <summary>
	/// Number of tips in the language files: tip.1 to tip.TIPS_COUNT.
	/// </summary>
	public const int TIPS_COUNT = 5;

	/// <summary>
	/// The tip last shown, kept over scene loads so the menu can show it again; 0 is none.
	/// </summary>
	public static int lastTipId;

	public GameObject tip;
	public GameObject tipMobile;
	public GameObject loader;
	public GameObject loaderMobile;
	public Text loaderText;
	public Text loaderTextMobile;
	public Text tipText;
	public Text tipTextMobile;
	public Button abortButton;
	public Button abortButtonMobile;
	public Button closeTipButton;
	public Button closeTipButtonMobile;

	void Start()
	{
		closeTipButton.onClick.AddListener(hideTip);
		closeTipButtonMobile.onClick.AddListener(hideTip);
		abortButton.onClick.AddListener(hideTip);
		abortButtonMobile.onClick.AddListener(hideTip);
	}

	/// <summary>
	/// Shows the loader with a message; with showTip a random tip is shown under it, else the tip
	/// window is closed. With noButtons the wait cannot be closed or aborted.
	/// </summary>
	public void displayLoaderWithTip(string message, bool showTip, bool noButtons = false)
	{
		loaderText.text = message;
		loaderTextMobile.text = message;
		if (showTip)
		{
			lastTipId = Random.Range(1, TIPS_COUNT + 1);
		}
		setTipText(showTip);
		abortButton.gameObject.SetActive(!noButtons);
		abortButtonMobile.gameObject.SetActive(!noButtons);
		closeTipButton.gameObject.SetActive(!noButtons);
		closeTipButtonMobile.gameObject.SetActive(!noButtons);
		loader.SetActive(true);
		loaderMobile.SetActive(true);
		showWindow(showTip);
	}

	/// <summary>
	/// Shows the last tip without the loader, or hides it when it is shown.
	/// </summary>
	public void changeTipState()
	{
		bool show = !(tip.activeSelf || tipMobile.activeSelf);
		if (show)
		{
			setTipText(true);
			loader.SetActive(false);
			loaderMobile.SetActive(false);
			closeTipButton.gameObject.SetActive(true);
			closeTipButtonMobile.gameObject.SetActive(true);
		}
		showWindow(show);
	}

	/// <summary>
	/// Shows the loader with a tip and loads the Game scene. The menu's choices are stored first,
	/// as the Game scene's settings object reads them back when it wakes.
	/// </summary>
	public IEnumerator levelLoadCoroutine()
	{
		if (PreferencesEdit.instance != null)
		{
			PreferencesEdit.instance.savePreferences();
		}
		displayLoaderWithTip(LEManager.Get("popup.loader.loading"), true, true);
		yield return null;
		yield return SceneManager.LoadSceneAsync("Game");
	}

	private void hideTip()
	{
		lastTipId = 0;
		showWindow(false);
	}

	private void setTipText(bool show)
	{
		string text = show && lastTipId != 0 ? LEManager.Get("tip." + lastTipId) : string.Empty;
		tipText.text = text;
		tipTextMobile.text = text;
	}

	private void showWindow(bool show)
	{
		bool landscape = GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE;
		tip.SetActive(show && landscape);
		tipMobile.SetActive(show && !landscape);
	}
}
