using System.Collections.Generic;
using System.Linq;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's steps. Off unless a tutorial duty runs, and while off it lets everything
/// through: the call panel, search and dispatch ask it what the step allows and tell it what
/// the player did. The tutorial duty is a new player's first career duty (or any first career
/// duty while the menu's tutorial switch is on); each step shows its hint ("tutorial.<step>").
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	public enum TUTORIAL_PHASE
	{
		OFF,
		CALL,
		CONVERSATION,
		SEND_UNIT_TO_MARKER,
		START_SEARCH,
		SEND_UNIT_TO_SEARCH,
		STAY,
		CLEAR,
		NOTFOUND
	}

	public enum TUTORIALACTION
	{
		IGNORE,
		FIRSTOPTION,
		CONVERSATIONEND,
		UNITSENT,
		SEND,
		SENTWRONG,
		UNITARRIVE,
		SEND_UNIT_TO_MARKER,
		SEND_UNIT_TO_SEARCH,
		FOUND,
		NOTFOUND
	}

	/// <summary>
	/// Game seconds a unit searches its first sector before the tutorial has it cleared.
	/// </summary>
	public const float STAY_TIME = 5f;

	public TUTORIAL_PHASE state = TUTORIAL_PHASE.OFF;

	/// <summary>
	/// The unit the search steps are about.
	/// </summary>
	public BaseLivingThing unitToSearch;

	/// <summary>
	/// The hint of the current step.
	/// </summary>
	public GameObject hintPanel;
	public Text hint;

	private float stayLeft;

	/// <summary>
	/// At a duty's start: the tutorial runs on the first duty of a career city when the player
	/// has not passed it yet, or when the menu's switch asks for it.
	/// </summary>
	public void startTutorial ()
	{
		PlayerProfile profile = PlayerProfileManager.profileInstance;
		bool passed = profile != null && profile.tutorialPassed;
		if (!LevelData.isCareer || GameManager.instance.levelData.globalStatistics.dutiesDone > 0 || (passed && !Preferences.showTutorial)) {
			return;
		}
		setPhase (TUTORIAL_PHASE.CALL);
	}

	/// <summary>
	/// The player did something a step may wait for; nothing to do while the tutorial is off.
	/// </summary>
	public void notifyAction (TUTORIALACTION action)
	{
		if (state == TUTORIAL_PHASE.OFF) {
			return;
		}
		switch (action) {
		case TUTORIALACTION.FIRSTOPTION:
			if (state == TUTORIAL_PHASE.CALL) {
				setPhase (TUTORIAL_PHASE.CONVERSATION);
			}
			break;
		case TUTORIALACTION.IGNORE:
		case TUTORIALACTION.SENTWRONG:
		case TUTORIALACTION.UNITSENT:
			showHint ("tutorial." + action.ToString ().ToLower ());
			break;
		case TUTORIALACTION.CONVERSATIONEND:
			if (state == TUTORIAL_PHASE.CONVERSATION) {
				setPhase (TUTORIAL_PHASE.SEND_UNIT_TO_MARKER);
			}
			break;
		case TUTORIALACTION.SEND_UNIT_TO_MARKER:
			// The unit is on the marker: the tutorial's own search follows, made as the console's
			// look makes one. Made in this step, no sector holds its target: SearchCollider finds it
			// in the sector searched after the first one is cleared.
			if (state == TUTORIAL_PHASE.SEND_UNIT_TO_MARKER) {
				setPhase (TUTORIAL_PHASE.START_SEARCH);
				List<ReportType> types = GameManager.instance.reportGenerator.reportTypes.Values.ToList ().FindAll (t => t.searchArea > 0);
				GameManager.instance.reportGenerator.createSearch (GameManager.instance.addReportByID (types [Random.Range (0, types.Count)].id));
			}
			break;
		case TUTORIALACTION.SEND:
			if (state == TUTORIAL_PHASE.START_SEARCH) {
				unitToSearch = GameManager.instance.SelectedPoliceTeam;
				setPhase (TUTORIAL_PHASE.SEND_UNIT_TO_SEARCH);
			}
			break;
		case TUTORIALACTION.SEND_UNIT_TO_SEARCH:
			stayLeft = STAY_TIME;
			setPhase (TUTORIAL_PHASE.STAY);
			break;
		case TUTORIALACTION.NOTFOUND:
			setPhase (TUTORIAL_PHASE.NOTFOUND);
			break;
		case TUTORIALACTION.FOUND:
			finish ();
			break;
		}
	}

	void Update ()
	{
		if (state == TUTORIAL_PHASE.STAY && (stayLeft -= GameManager.instance.getGameTimeDelta ()) <= 0f) {
			setPhase (TUTORIAL_PHASE.CLEAR);
		}
	}

	/// <summary>
	/// Whether searching is held back by the current step; never while the tutorial is off.
	/// </summary>
	public bool blockSearch ()
	{
		// Until a unit is sent to search, no sector is searched; the search steps and the last one
		// (a sector searched as usual) go on.
		return state == TUTORIAL_PHASE.CALL || state == TUTORIAL_PHASE.CONVERSATION || state == TUTORIAL_PHASE.SEND_UNIT_TO_MARKER || state == TUTORIAL_PHASE.START_SEARCH;
	}

	/// <summary>
	/// The tutorial stops (at the duty's end) without being passed.
	/// </summary>
	public void stop ()
	{
		state = TUTORIAL_PHASE.OFF;
		if (hintPanel) {
			hintPanel.SetActive (false);
		}
	}

	private void setPhase (TUTORIAL_PHASE phase)
	{
		state = phase;
		showHint ("tutorial." + phase.ToString ().ToLower ());
	}

	private void showHint (string key)
	{
		if (hintPanel) {
			hintPanel.SetActive (true);
			hint.text = LEManager.Get (key);
		}
	}

	/// <summary>
	/// The last step done (the search's target found): the tutorial is passed for good, kept in
	/// the profile, and its search in the preferences.
	/// </summary>
	private void finish ()
	{
		state = TUTORIAL_PHASE.OFF;
		Preferences.searchTutorialCompleted = true;
		PreferencesEdit.instance.savePreferences ();
		showHint ("tutorial.done");
		unitToSearch = null;
		if (PlayerProfileManager.profileInstance != null) {
			PlayerProfileManager.profileInstance.tutorialPassed = true;
			PlayerProfileManager.profileInstance.Save ();
		}
	}
}
