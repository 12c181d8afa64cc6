/*
 * Acts as an event hub: each Raise method invokes its event only when it has subscribers.
 * RaiseOnNewReport fires OnCallAllToReport. RaiseOnPoliceSelect also logs and then clears a
 * pending reinforcement selection in UnitsTab when checkReinforceHandler is true and no
 * reinforcement is awaited.
 */
using Cyvilin.Report;
using Cyvilin.Police;

namespace Cyvilin.Managers {
	public class GameEvents
	{
		public delegate void ReportDelegate(ReportBase report);
		public delegate void PoliceDelegate(PoliceBase police);

		public event ReportDelegate OnCallAllToReport;
		public event ReportDelegate OnReportSelected;
		public event PoliceDelegate OnPoliceSelect;


		public void RaiseOnNewReport(ReportBase report)
		{
			if (OnCallAllToReport != null) OnCallAllToReport(report);
		}

		public void RaiseOnReportSelected(ReportBase report)
		{
			UnityEngine.Debug.Log("Report Selected Event");
			if (OnReportSelected != null) OnReportSelected(report);
		}

		public void RaiseOnPoliceSelect(PoliceBase police)
		{
			UnityEngine.Debug.Log("Squad Selected Event");
			if (OnPoliceSelect != null) OnPoliceSelect(police);
			if (GUI.UnitsTab.instance.checkReinforceHandler() && !GUI.UnitsTab.instance.waitingForReinforcement)
			{
				GUI.UnitsTab.instance.resetSelectedReinforce();
			}

		}

	}
	
}
