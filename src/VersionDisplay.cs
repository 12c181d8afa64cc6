/*
 * At Start, writes the title and game version into this object's Text, then appends a tag for each
 * content pack GameContent reports, in a fixed order. The text is rebuilt from scratch on each
 * call, so calling it again does not repeat tags.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;
using Cyvilin.General;

public class VersionDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		setVersionInfo();
	}
	
	public void setVersionInfo()
	{
		GetComponent<Text>().text = "911 OPERATOR\nv: " + PreferencesEdit.instance.gameVersion;
		if(GameContent.instance.hasDLCFirstResponse())
			GetComponent<Text>().text += " +FR";
		if(GameContent.instance.hasDLCSpecialResources())
			GetComponent<Text>().text += " +SR";
		if(GameContent.instance.hasDLCELM())
			GetComponent<Text>().text += " +ELM";
		if(GameContent.instance.hasDLCSaR())
			GetComponent<Text>().text += " +SAR";
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
