using UnityEngine;
using UnityEngine.UI;

public class DetailsPanel : Cyvilin.GUI.BaseWindow {

	public Cyvilin.Managers.ReportWindow mainFrame;

	internal void configurePanel(Cyvilin.Managers.ReportWindow reportWindow)
	{
		GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		// Reparenting keeps the local position, so the panel stays centred in the window; the
		// local scale is reset to one afterwards.
		gameObject.transform.SetParent(reportWindow.transform, false);
		gameObject.SetActive(true);
		// Index 1 places the panel second among the window's children.
		transform.SetSiblingIndex(1);
		transform.localScale = Vector3.one;

		mainFrame = reportWindow;
	}
}
