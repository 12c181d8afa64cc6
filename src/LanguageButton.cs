/*
 * A button for one language file. initalize stores the path, derives the key from the file name,
 * shows the language name and wires the click. A click loads the dictionary, sets the active set
 * and updates both options screens, then saves the choice, closes both language lists and renames
 * the city buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using LocalizationEditor;
using Cyvilin.Managers;
using Cyvilin.General;

public class LanguageButton : MonoBehaviour {
	public string filePath;
	public string key;
	public Button uploadButton;
	public Button updateButton;
	
	private void chooseLanguage()
	{
		try
		{
			LEManager.getDictionary(filePath);
			LEManager._locSet = key;
			string myLanguage = LEManager.returnLangName(key);
			GUIMenuManager.instance.options.actualLanguage.text = myLanguage;
			GUIMenuManager.instance.optionsMobile.actualLanguage.text = myLanguage;
		}
		catch (Exception)
		{
			PopUpManager.instance.displayPopUp("Can't load language file!", null, true);
			return;
		}
		// Reached only after a successful load, so a failed load keeps the saved preference and
		// leaves the lists open.
		PlayerPrefs.SetString("language", key);
		
		GUIMenuManager.instance.options.languageList.transform.parent.gameObject.SetActive(false);
		GUIMenuManager.instance.optionsMobile.languageList.transform.parent.gameObject.SetActive(false);
		
		foreach (Transform childT in GUIMenuManager.instance.citiesList)
		{
			// Each child of citiesList must have a CityButton, whose name is retranslated for its
			// city id.
			childT.GetComponent<CityButton>().setName (GameContent.instance.getLocalizedName(childT.GetComponent<CityButton>().cityId));
		}
	}
	
	internal void initalize(string filePath)
	{
		this.filePath = filePath;
		// A path ending in fr.txt gives the key fr.
		key = Path.GetFileNameWithoutExtension(filePath);
		GetComponentInChildren<Text>().text = LEManager.returnLangName(key);
		GetComponent<Button>().onClick.AddListener(chooseLanguage);
	}
	
}
