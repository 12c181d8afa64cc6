using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GameLogic;
using LocalizationEditor;

/// <summary>
/// The top of a report window: what happened and which services the scene needs, one field each
/// for police, medical help and fire, shown only when needed.
/// </summary>
public class ReportDetailsPanel : MonoBehaviour
{
	public Text description;
	public GameObject polField;
	public GameObject medField;
	public GameObject fireField;

	public void setFor (ReportInstance ri)
	{
		description.text = ri.ofType.description;
		string needs = ri.getNeeds ();
		setField (polField, needs.Contains ("pol"), "reportDetailsPanel.policeIntervention");
		setField (medField, needs.Contains ("med"), "reportDetailsPanel.medicalAssistance");
		setField (fireField, needs.Contains ("fire"), "reportDetailsPanel.fireIntervention");
	}

	static void setField (GameObject field, bool needed, string key)
	{
		field.SetActive (needed);
		field.GetComponentInChildren<Text> (true).text = LEManager.Get (key).Split (':') [0];
	}
}
