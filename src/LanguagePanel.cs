/*
 * A window that asks the menu manager to build the language list when it awakes.
 */
using UnityEngine;
using LocalizationEditor;
using Cyvilin.GUI;
using Cyvilin.Managers;
using Cyvilin.General;

public class LanguagePanel : BaseWindow {


	// Use this for initialization
	void Awake () {
		GUIMenuManager.instance.GetLanguages ();
	}
}
