using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvilin.Managers;
using LocalizationEditor;

/// <summary>
/// The options window: the tutorial switch, the map-object size buttons and the language list
/// with the name of the language in use.
/// </summary>
public class OptionsWindow : MonoBehaviour
{
	public Toggle showTutorial;
	public List<ScaleUserControl> scaleButtons = new List<ScaleUserControl>();
	public Text actualLanguage;
	public GameObject languageList;

	void Start()
	{
		init();
	}

	/// <summary>
	/// Shows the stored settings: tutorial switch, selected size and language name.
	/// </summary>
	public void init()
	{
		showTutorial.isOn = Preferences.showTutorial;
		actualLanguage.text = LEManager.returnLangName(LEManager.CurrentLocSet);
		GUIMenuManager.instance.setScaleModeButton(PreferencesEdit.instance.scaleMode, this);
	}
}
