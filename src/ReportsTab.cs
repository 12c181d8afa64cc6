/*
 * On Start, fetches the TabScrollController on the same object and wires the report tab's header
 * button to its showHide, so each click opens or closes the panel.
 */
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Police;
using Cyvilin.Assets;


using UnityEngine;
using UnityEngine.Events;
using Jallator.UIWidgets;
using Cyvilin.Managers;
using Cyvilin.GUI;
using Cyvilin.Report;

public class ReportsTab : Cyvilin.General.Singleton<ReportsTab>
{
	public TabScrollController tabController;

	public TabUI reportTab;

	void Start()
	{
		tabController = GetComponent<TabScrollController> ();
		reportTab.headerButton.onClick.AddListener (tabController.showHide);

	}
}
