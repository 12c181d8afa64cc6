/*
 * Displays the reputation label, localized once in Start, followed by the current level's
 * reputation from the GameManager singleton; UpdateInfoPanel refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvilin.Managers;
using Cyvilin.General;

using LocalizationEditor;


public class InfoPanel : MonoBehaviour {

	private string cash;
	private string resolved;
	private string reputation;
	private string efficiency;

	Text info;

	void Start () {
		cash = LEManager.Get ("game.duty.statistics.cash");
		resolved = LEManager.Get ("game.duty.statistics.resolved");
		reputation = LEManager.Get ("game.duty.statistics.reputation_mobile");
		efficiency = LEManager.Get ("game.duty.statistics.efficiency");

		info = GetComponent<Text> ();
		UpdateInfoPanel ();
	}

	public void UpdateInfoPanel ()
	{
		// Does nothing before Start has run or when no Text component is attached.
		if (info) {
			info.text = reputation + (Cyvilin.General.Singleton<GameManager>.instance.levelData.statistics.reputation).ToString();
		}
	}
		
}
