/*
 * Keeps one panel visible at a time, starting with the vehicle panel, and hides the previous panel
 * when another is expanded.
 */
using UnityEngine;
using Cyvilin.Managers;

public class ButtonsPostions : MonoBehaviour
{
	public GameObject vehiclePanel;
    public GameObject ActivePanel;
	public LayoutsSwitchComponent switcher;

	private void Awake () {
		ActivePanel = vehiclePanel;
	}

	public void expandPanel (GameObject expandingPanel) {
		if (expandingPanel != ActivePanel)  {
			if (switcher != null) {
				// Hides every portrait and landscape layout of the switcher before the new panel
				// is shown.
				switcher.deselectAll();
			}
			ActivePanel.SetActive(false);
			ActivePanel = expandingPanel;
			expandingPanel.SetActive(true);
		}
	}
}
