using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.GUI;
using Cyvilin.Report;
using LocalizationEditor;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The duty: its clock and the game's speed, the calls that ring on the level's plan, and the
	/// incidents they put on the map, each with its marker, its card in the reports tab and its
	/// window.
	/// </summary>
	public partial class GameManager
	{
		/// <summary>
		/// Map units a unit moves per unit of a call's "speed=" value.
		/// </summary>
		public const float SPEED_DIVISOR = 100f;

		public NewCallInd newCallButton;
		public TopPanel topPanel;
		/// <summary>
		/// Where the report windows open.
		/// </summary>
		public RectTransform reportWindows;

		/// <summary>
		/// The incidents' markers on the map.
		/// </summary>
		public List<ReportBase> reportList = new List<ReportBase> ();
		/// <summary>
		/// The incidents still open, with a marker or not yet located.
		/// </summary>
		public List<ReportInstance> queuedReportsList = new List<ReportInstance> ();
		/// <summary>
		/// Answered calls whose caller is still being traced.
		/// </summary>
		public List<Conversation> unlocalizedCalls = new List<Conversation> ();
		/// <summary>
		/// Whether the units' states are all shown on the map.
		/// </summary>
		public bool allDisplayed;

		/// <summary>
		/// The top panel's start button: the management screen goes, the duty's calls are loaded
		/// behind the loader, then the clock starts at the duty's length and the first call is due
		/// after half a call gap.
		/// </summary>
		public void startDuty ()
		{
			StartCoroutine (startDutyCoroutine ());
		}

		private IEnumerator startDutyCoroutine ()
		{
			Singleton<TipManager>.instance.displayLoaderWithTip (LEManager.Get ("popup.loader.loading"), true);
			topPanel.startDutyButton.gameObject.SetActive (false);
			Singleton<ManagmentManager>.instance.Hide ();
			deploymentMode = false;
			yield return StartCoroutine (levelData.scenarioConversations.loadConversationsList ());
			levelData.scenarioConversations.prepare ();
			startScenarioEvent ();
			Singleton<TutorialManager>.instance.startTutorial ();
			timeLeft = Singleton<PreferencesEdit>.instance.dutyTimeDef;
			SetTimeSpeedMx (1f, false);
			dutyMode = true;
			createUnits ();
			UnitsTab.instance.addReinforcementPanels ();
			Singleton<TipManager>.instance.loader.SetActive (false);
			Singleton<TipManager>.instance.loaderMobile.SetActive (false);
		}

		void Update ()
		{
			checkDutyEnd ();
			if (!dutyMode) {
				return;
			}
			float delta = getGameTimeDelta ();
			timeLeft = Mathf.Max (0f, timeLeft - delta);
			levelData.scenarioConversations.checkConversation ();
			checkRandomReports ();
			// The trace of a caller who does not say where: at its end the place is known.
			foreach (Conversation call in new List<Conversation> (unlocalizedCalls)) {
				call.timeLeftToLocalize -= delta;
				if (call.timeLeftToLocalize <= 0 && call.reportInstance.reportWindow) {
					call.reportInstance.reportWindow.talkDetailsPanel.actionSetLocation ();
				}
			}
			// An incident on the map waits for help only its time to react (arriving units and
			// searches add to it, to a search's marker and target alike); then it fails as one
			// ignored.
			foreach (ReportBase rb in new List<ReportBase> (reportList)) {
				if ((rb.reportInstance.timeLeftToReact -= delta) <= 0f) {
					rb.reportInstance.finalOpinion = rb.reportInstance.getIgnoreOpinion ();
					FailReport (rb.reportInstance);
				}
			}
		}

		/// <summary>
		/// Whether a call is in progress: one ringing or one the player is talking in.
		/// </summary>
		public bool isRollingConversation ()
		{
			if (newCallButton && !newCallButton.hidden && newCallButton.conversation != null) {
				return true;
			}
			foreach (ReportInstance ri in queuedReportsList) {
				if (ri.isRollingConversation ()) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The console's call by id: it rings, or opens at once when answered.
		/// </summary>
		public void startCall (string id, bool answered)
		{
			Conversation call = levelData.scenarioConversations.loadConversationByID (id);
			if (call == null) {
				return;
			}
			if (answered) {
				newCallAnswered (call);
			} else {
				newCallButton.newCall (call);
			}
		}

		/// <summary>
		/// The player takes a call: it becomes an open incident placed in the city but not located
		/// yet, and its window opens with the call panel talking.
		/// </summary>
		public void newCallAnswered (Conversation call)
		{
			newCallButton.hideIndicator ();
			hideDisplayed ();
			ReportInstance ri = call.reportInstance;
			if (ri.lat == 0 && ri.lon == 0) {
				ri.randomizeLocation ();
			}
			queuedReportsList.Add (ri);
			unlocalizedCalls.Add (call);
			ReportWindow window = ReportWindow.makeMainFrame (ri);
			TalkDetailsPanel talk = ReportWindow.makeTalkDetailsPanel (window);
			talk.setConversationFor (call);
			talk.startConversation ();
		}

		/// <summary>
		/// A call rang out: its incident fails with what ignoring it costs.
		/// </summary>
		public void newCallFailed (Conversation call)
		{
			ReportInstance ri = call.reportInstance;
			ri.finalOpinion = ri.getIgnoreOpinion ();
			ri.wayResolved = ReportInstance.ResolveType.NOREACTION;
			FailReport (ri);
		}

		/// <summary>
		/// Hides the report windows on screen.
		/// </summary>
		public void hideDisplayed ()
		{
			foreach (Transform window in reportWindows) {
				window.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Opens an incident's window (from its marker or its card), making it the first time.
		/// </summary>
		public void showReportPanel (ReportInstance ri)
		{
			hideDisplayed ();
			if (!ri.reportWindow) {
				ReportWindow.makeMainFrame (ri);
				ri.reportWindow.setTabs ();
			}
			ri.reportWindow.maximizePanel ();
		}

		/// <summary>
		/// Lights the reports tab's header when a new incident's card comes.
		/// </summary>
		public void setReportsButton ()
		{
			ReportsTab.instance.reportTab.headerButton.interactable = true;
		}

		/// <summary>
		/// Puts a new incident on the map: placed in the city, with its marker and card.
		/// </summary>
		public ReportBase addReport (ReportInstance ri)
		{
			if (!queuedReportsList.Contains (ri)) {
				queuedReportsList.Add (ri);
			}
			return createReportBase (ri);
		}

		public ReportInstance addReportByID (string id)
		{
			ReportInstance ri = reportGenerator.newReportByID (id);
			if (ri != null) {
				ri.randomizeLocation ();
				addReport (ri);
			}
			return ri;
		}

		/// <summary>
		/// The incident's marker at its place on the map (a "Report" prefab) and its card in the
		/// reports tab; an incident without a scene gets an empty one.
		/// </summary>
		public ReportBase createReportBase (ReportInstance ri)
		{
			if (ri.eventScene == null) {
				ri.eventScene = new EventScene ();
				ri.eventScene.reportInstance = ri;
			}
			ReportBase rb = Singleton<PrefabsDatabase>.instance.Spawn ("Report").GetComponent<ReportBase> ();
			rb.reportInstance = ri;
			ri.eventScene.reportBase = rb;
			rb.transform.SetParent (cityData.map.ReportNode, false);
			rb.transform.localPosition = latLonToVect (ri.lat, ri.lon);
			rb.GetComponent<ReportVisual> ().icon.sprite = ri.refreshIcon ();
			reportList.Add (rb);
			ReportsTab.instance.tabController.addPanels ("ReportPanel", rb);
			return rb;
		}

		/// <summary>
		/// The incident is over: its opinion goes to the reputation, it is kept in the duty's
		/// statistics, and its marker, card and window go.
		/// </summary>
		public void DestroyReportBase (ReportBase rb)
		{
			ReportInstance ri = rb.reportInstance;
			if (ri.wayResolved == ReportInstance.ResolveType.NONEYET) {
				ri.wayResolved = ReportInstance.ResolveType.RESOLVED;
			}
			removeReport (ri, true);
		}

		/// <summary>
		/// An incident that ends without counting, as a found search marker.
		/// </summary>
		public void destroyReportWithoutStats (ReportInstance ri)
		{
			removeReport (ri, false);
		}

		/// <summary>
		/// The incident failed: unhandled unless it already says how.
		/// </summary>
		public void FailReport (ReportInstance ri)
		{
			if (ri.wayResolved == ReportInstance.ResolveType.NONEYET) {
				ri.wayResolved = ReportInstance.ResolveType.UNHANDLED;
			}
			removeReport (ri, true);
		}

		private void removeReport (ReportInstance ri, bool stats)
		{
			queuedReportsList.Remove (ri);
			if (ri.conversation != null) {
				unlocalizedCalls.Remove (ri.conversation);
			}
			if (stats && !levelData.statistics.removedReports.Contains (ri)) {
				levelData.statistics.removedReports.Add (ri);
				addReputation (ri.finalOpinion);
			}
			ReportBase rb = ri.eventScene != null ? ri.eventScene.reportBase : null;
			if (rb) {
				reportList.Remove (rb);
				ReportsTab.instance.tabController.removeReport (rb);
				ri.eventScene.reportBase = null;
				Destroy (rb.gameObject);
			}
			if (ri.reportWindow && !ri.isRollingConversation ()) {
				Destroy (ri.reportWindow.gameObject);
				ri.reportWindow = null;
			}
		}

		/// <summary>
		/// A search incident's area: the camera goes to it.
		/// </summary>
		public void selectSearch (ReportBase searchMarker)
		{
			Singleton<CameraWork>.instance.follow (searchMarker.transform);
		}
	}
}
