using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.GUI;
using Cyvilin.Police;
using LocalizationEditor;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The duty's end and what follows: the level's scenario event on its duty, the clock running
	/// out, the duty's summary, the day's income, the next duty, and after the city's last duty the
	/// end conditions that win or lose a career city.
	/// </summary>
	public partial class GameManager
	{
		/// <summary>
		/// Set when the duty just ended was the city's last: the summary then leads back to the
		/// menu.
		/// </summary>
		public bool cityEnded;
		/// <summary>
		/// Whether the ended city was won.
		/// </summary>
		public bool cityWon;

		/// <summary>
		/// At the duty's start: the level names its event (the first logged one the game knows),
		/// and the event runs when the duty it has reached is one of its duties.
		/// </summary>
		void startScenarioEvent ()
		{
			levelData.scenarioEvent = null;
			foreach (EventLog log in levelData.eventsLog) {
				ScenarioEvent scenarioEvent = ScenarioEvent.getEventByID (log.id);
				if (scenarioEvent == null) {
					continue;
				}
				levelData.scenarioEventid = log.id;
				if (scenarioEvent.duties.Contains (log.dutyNo)) {
					levelData.scenarioEvent = scenarioEvent;
				}
				break;
			}
		}

		/// <summary>
		/// Each frame of the duty: the event goes on, and at 0 on the clock the duty ends.
		/// </summary>
		void checkDutyEnd ()
		{
			if (!dutyMode) {
				return;
			}
			if (timeLeft <= 0f) {
				endDuty ();
				return;
			}
			if (levelData.scenarioEvent != null) {
				levelData.scenarioEvent.iterate ();
			}
		}

		/// <summary>
		/// Ends the duty: the calls and incidents still open fail with what ignoring them costs,
		/// the units leave the map, the duty is counted, the day's income paid, the summary shown
		/// and the level saved. After the city's last duty a career city is won or lost.
		/// </summary>
		public void endDuty ()
		{
			if (!dutyMode) {
				return;
			}
			dutyMode = false;
			SetTimeSpeedMx (1f, false);
			hideDisplayed ();
			if (newCallButton.conversation != null && !newCallButton.hidden) {
				newCallButton.hideIndicator ();
				newCallFailed (newCallButton.conversation);
			}
			// Open: not located yet, or its marker on the map (resolveall takes markers off it).
			foreach (ReportInstance ri in queuedReportsList.FindAll (r => r.eventScene == null || ReferenceEquals (r.eventScene.reportBase, null) || reportList.Exists (rb => rb.reportInstance == r))) {
				ri.finalOpinion = ri.getIgnoreOpinion ();
				FailReport (ri);
			}
			removeUnits ();
			Singleton<TutorialManager>.instance.stop ();
			Singleton<global::Assets.Scripts.GameLogic.ScenarioEventBehaviour>.instance.resetMusic ();

			int resolved = levelData.statistics.reportsDoneTotal;
			levelData.globalStatistics.dutiesDone++;
			levelData.globalStatistics.reportsDoneTotal += resolved;
			foreach (EventLog log in levelData.eventsLog) {
				log.dutyNo++;
			}
			levelData.scenarioEvent = null;
			int income = getDayIncome ();
			levelData.addCash (income);
			if (PlayerProfileManager.profileInstance != null) {
				PlayerProfileManager.profileInstance.experience += resolved;
				PlayerProfileManager.profileInstance.Save ();
			}

			cityEnded = LevelData.isCareer && levelData.endCityAfterDuties > 0 && levelData.globalStatistics.dutiesDone >= levelData.endCityAfterDuties;
			if (cityEnded) {
				endCity ();
			}
			showDutySummary (resolved, levelData.statistics.removedReports.FindAll (ri => ri.wayResolved != ReportInstance.ResolveType.RESOLVED).Count, income);
			levelData.SaveXML ();
		}

		/// <summary>
		/// The day's income: the level's base income (a free game's; the campaign cities live on
		/// their starting cash).
		/// </summary>
		public int getDayIncome ()
		{
			return levelData.baseIncome;
		}

		/// <summary>
		/// The duty's units and their cards go, and the reinforcements' cards; the squads stay in
		/// the level.
		/// </summary>
		void removeUnits ()
		{
			SelectedPoliceTeam = null;
			foreach (PoliceBase pb in policeList) {
				if (pb) {
					Destroy (pb.gameObject);
				}
			}
			policeList.Clear ();
			UnitsTab.instance.clearReinforcements ();
			foreach (Transform card in UnitsTab.instance.tabController.container) {
				Destroy (card.gameObject);
			}
		}

		/// <summary>
		/// The city's end conditions: enough reputation and no required call failed win it. A won
		/// city opens the next one of the campaign in the profile, which the menu then shows.
		/// </summary>
		void endCity ()
		{
			cityWon = levelData.endConditions.checkReputation () && !levelData.endConditions.checkCallsFailed ();
			PlayerProfile profile = PlayerProfileManager.profileInstance;
			if (!cityWon || profile == null) {
				return;
			}
			List<Scenario> cities = profile.campaign.levelList;
			int index = cities.FindIndex (city => city.cityId == Preferences.cityID);
			if (index >= 0 && index + 1 < cities.Count) {
				cities [index + 1].unlock ();
				ScenarioManager.canShowUnlockedCity = true;
			}
			profile.Save ();
		}

		/// <summary>
		/// Writes the duty's figures into the summary's texts ("Resolved", "Failed", "Reputation",
		/// "Cash", "Income", "Efficiency", "Outcome" after the city's last duty, and "Report": each
		/// incident's after-action lines under its name) and shows it.
		/// </summary>
		void showDutySummary (int resolved, int failed, int income)
		{
			int efficiency = resolved + failed > 0 ? resolved * 100 / (resolved + failed) : 100;
			setSummaryText ("Resolved", LEManager.Get ("game.duty.statistics.resolved") + resolved);
			setSummaryText ("Failed", LEManager.Get ("game.duty.statistics.failed") + failed);
			setSummaryText ("Reputation", LEManager.Get ("game.duty.statistics.reputation_mobile") + levelData.statistics.reputation);
			setSummaryText ("Cash", LEManager.Get ("game.duty.statistics.cash") + levelData.cash);
			setSummaryText ("Income", LEManager.Get ("game.duty.statistics.income") + income);
			setSummaryText ("Efficiency", LEManager.Get ("game.duty.statistics.efficiency") + efficiency + "%");
			string outcome = string.Empty;
			if (cityEnded) {
				outcome = LEManager.Get (cityWon ? "game.city.won" : "game.city.lost");
			}
			setSummaryText ("Outcome", outcome);
			string report = string.Empty;
			foreach (ReportInstance ri in levelData.statistics.removedReports) {
				if (ri.reportEntries.Count > 0) {
					report += ri.ofType.name + "\n" + string.Join ("\n", ri.reportEntries) + "\n";
				}
			}
			setSummaryText ("Report", report);
			dutySummary.SetActive (true);
		}

		void setSummaryText (string child, string text)
		{
			Transform field = dutySummary.transform.Find (child);
			if (field != null) {
				field.GetComponent<Text> ().text = text;
			}
		}

		/// <summary>
		/// The summary's button: after the city's last duty back to the menu, else the next duty,
		/// which begins from management with a fresh duty's figures and the start button.
		/// </summary>
		public void closeDutySummary ()
		{
			dutySummary.SetActive (false);
			if (cityEnded) {
				StartCoroutine (menuCoroutine ());
				return;
			}
			levelData.statistics = new Statistics ();
			deploymentMode = false;
			topPanel.startDutyButton.gameObject.SetActive (true);
			infoPanel.UpdateInfoPanel ();
			if (Singleton<ManagmentManager>.instance != null) {
				Singleton<ManagmentManager>.instance.Show ();
			}
		}
	}
}
