using Cyvilin.General;

/// <summary>
/// The tutorial's steps. Off unless a tutorial duty runs, and while off it lets everything
/// through: the call panel, search and dispatch ask it what the step allows and tell it what
/// the player did.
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

	public TUTORIAL_PHASE state = TUTORIAL_PHASE.OFF;

	/// <summary>
	/// The unit the search steps are about.
	/// </summary>
	public BaseLivingThing unitToSearch;

	/// <summary>
	/// The player did something a step may wait for; nothing to do while the tutorial is off.
	/// </summary>
	public void notifyAction (TUTORIALACTION action)
	{
		if (state == TUTORIAL_PHASE.OFF) {
			return;
		}
	}

	/// <summary>
	/// Whether searching is held back by the current step; never while the tutorial is off.
	/// </summary>
	public bool blockSearch ()
	{
		return state != TUTORIAL_PHASE.OFF && state != TUTORIAL_PHASE.START_SEARCH && state != TUTORIAL_PHASE.STAY && state != TUTORIAL_PHASE.CLEAR;
	}
}
