/*
 * Runs one phone conversation inside a details panel, and needs setConversationFor to be called
 * before startConversation. startConversation creates the audio sources, slows game time and
 * prints the first element. Each line goes through printCaller or printOperator, then
 * setQuoteAudio, printQuote and the animateText coroutine. When a line finishes, printFinish runs
 * its end actions and getNext either picks a weighted random caller reply or spawns answer
 * buttons. Update crossfades the two background sources, jitters the shown coordinates while the
 * call is being localized, and escalates reminders when the player doesn't answer. actionHangup
 * and ignoreConversation end the call.
 */
using Assets.Scripts.Utils;
using Cyvilin.Assets;
using Cyvilin.Report;
using Cyvilin.Managers;
using Cyvilin.GameLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class TalkDetailsPanel : DetailsPanel {
	[SerializeField]
	private Transform options;

	[SerializeField]
	private RectTransform optionsRectTransform;

	[SerializeField]
	private GameObject optionsScrollbar;

	[SerializeField]
	private Transform reminderText;

	public ScrollRect scrollArea;

	public Conversation conversation;

	/// <summary>
	/// The last line printed with registration. Each newly registered element stores this in
	/// cameHereFrom, and setOptions walks that chain for "back" answers.
	/// </summary>
	private ConversationElement currentElement;

	public AudioClip background;

	/// <summary>
	/// setBackgroundSound alternates between the two background sources, and Update fades out
	/// whichever source is not CurrentBcgAudioSource.
	/// </summary>
	private AudioSource BcgAudioSource;

	private AudioSource BcgAudioSource2;

	private AudioSource CurrentBcgAudioSource;

	public AudioSource QuoteAudioSource;

	private AudioMixerSnapshot mumbleSnap;

	public List<AudioMixerSnapshot> mumbleSnaps;

	public AudioMixerSnapshot clearSnap;

	private Coroutine printingCoroutine;

	public bool countTime;

	/// <summary>
	/// Seconds spent without an answer while options are shown. It is reset by startCounting and
	/// after each reminder step.
	/// </summary>
	private float noAnswerFor;

	/// <summary>
	/// The next reminder step, taking the values "reminder", "reminder2" and "reminder3" in that
	/// order.
	/// </summary>
	private string reminderID = "reminder";

	public Text convText;

	/// <summary>
	/// Set by skipDialog so that animateText reveals text faster; each new animation clears it.
	/// </summary>
	private bool isOnSkipping;

	public void setConversationFor(Conversation conv) {
		conversation = conv;
		if (mumble()) {
			// The integer form of Random.Range excludes its upper bound, so this picks an index
			// from 0 to 4 and mumbleSnaps needs at least five entries.
			mumbleSnap = mumbleSnaps[UnityEngine.Random.Range(0, 5)];
		} else {
			mumbleSnap = clearSnap;
		}
	}

	private bool mumble() {
		// True only when muffling is on and the id starts with "gen", except "gen12". The length
		// check stops Substring from throwing on ids shorter than three characters.
		return Cyvilin.General.Singleton<PreferencesEdit>.instance.muffleDialogs && conversation.id.Length >= 3 && conversation.id.Substring(0, 3).Equals("gen") && !conversation.id.Equals("gen12");
	}

	private void Update() {
		if (conversation == null) {
			return;
		}
		// While localization is pending and game time moves, each coordinate is shown with a
		// random offset of up to ±0.01 to six decimals. For example, lat 52.2 might show as
		// 52.207431.
		if (conversation.timeLeftToLocalize > 0f && Cyvilin.General.Singleton<GameManager>.instance.getGameTimeDelta() > 0f) {
			mainFrame.addressPanel.slider.value = conversation.getLocalizingProgres();
			var lat = (conversation.reportInstance.lat + UnityEngine.Random.Range(-0.01f, 0.01f)).ToString("F6");
			var lon = (conversation.reportInstance.lon + UnityEngine.Random.Range(-0.01f, 0.01f)).ToString("F6");
			mainFrame.addressPanel.lonlat.text = "lat: " + lat + " lon: " + lon;
		}
		// The current background source gains 2 volume units per second and the other loses 2, so
		// a swap finishes in about half a second.
		CurrentBcgAudioSource.volume += Time.deltaTime * 2f;
		if (BcgAudioSource2 == CurrentBcgAudioSource) {
			BcgAudioSource.volume -= Time.deltaTime * 2f;
		} else {
			BcgAudioSource2.volume -= Time.deltaTime * 2f;
		}
		if (countTime) {
			// If game time is stopped, the counter gains nothing. Otherwise it advances by Unity's
			// frame delta rather than the game's own delta.
			var passedTime = Cyvilin.General.Singleton<GameManager>.instance.getGameTimeDelta();
			if (passedTime > 0f) {
				passedTime = Time.deltaTime;
			}
			// Counting pauses while a quote is still playing or when selfTalk is on.
			if (!QuoteAudioSource.isPlaying && !Preferences.selfTalk) {
				// Each time more than 6 seconds pass without an answer, one step runs: "reminder",
				// then "reminder2", then ignoring the call as TIMEOUT. During a tutorial, the step
				// after "reminder2" goes back to "reminder", so the call is never ignored.
				if ((noAnswerFor += passedTime) > 6f) {
					if (reminderID == "reminder") {
						// register false keeps the reminder out of the cameHereFrom chain and
						// stops printFinish from advancing the conversation.
						printCaller(conversation.getElementByID(reminderID), false);
						reminderID = "reminder2";
					} else if (reminderID == "reminder2") {
						printCaller(conversation.getElementByID(reminderID), false);
						if (Cyvilin.General.Singleton<TutorialManager>.instance.state != TutorialManager.TUTORIAL_PHASE.OFF) {
							reminderID = "reminder";
						} else {
							reminderID = "reminder3";
						}
					} else if (reminderID == "reminder3") {
						ignoreConversation();
						conversation.reportInstance.wayResolved = ReportInstance.ResolveType.TIMEOUT;
					}
					noAnswerFor = 0;
				}
			}
		}
	}

	private void Start() {
		convText.text = string.Empty;
		if (mainFrame != null) {
			mainFrame.addressPanel.setLocalizer();
		}
		// Clicking the text area speeds up the quote currently being printed.
		scrollArea.GetComponent<Button>().onClick.AddListener(skipDialog);
	}

	private void skipDialog() {
		// Skipping works only while the call is rolling and no tutorial is active. Pitch 5 speeds
		// up the voice, and setQuoteAudio sets it back to 1 for the next quote.
		if (conversation.rolling && Cyvilin.General.Singleton<TutorialManager>.instance.state == TutorialManager.TUTORIAL_PHASE.OFF) {
			isOnSkipping = true;
			QuoteAudioSource.pitch = 5f;
			Cyvilin.General.Singleton<GameManager>.instance.SetTimeSpeedMx(1f, true);
		}
	}

	public void ignoreConversation() {
		Debug.LogWarning("ignoreConversation");
		Cyvilin.General.Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.IGNORE);
		if (GoogleAnalyticsV3.getInstance()) {
			// The last value is the unanswered time in milliseconds; for example, 6.5 seconds is
			// logged as 6500. currentElement must be set before this runs.
			GoogleAnalyticsV3.getInstance().LogEvent("DIALOG_" + conversation.id, "IGNORED", currentElement.id, (long)(noAnswerFor * 1000f));
		}
		Cyvilin.General.Singleton<GameManager>.instance.unlocalizedCalls.Remove(conversation);
		// The order matters: the call is hung up and ended before the report's ignore reaction
		// runs.
		actionHangup();
		endConversation();
		conversation.reportInstance.ReactionIgnore();
	}

	public void endConversation() {
		Cyvilin.General.Singleton<GameManager>.instance.hideDisplayed();
		conversation.rolling = false;
		countTime = false;
		mainFrame.setTabs();
	}

	/// <summary>
	/// Each call adds three new AudioSource components to this object. Game time is slowed to 0.2
	/// and the radio is muted for the whole call.
	/// </summary>
	public void startConversation() {
		Cyvilin.General.Singleton<RadioControllerNew>.instance.mute();
		Cyvilin.General.Singleton<GameManager>.instance.SetTimeSpeedMx(.2f, true);
		convText.text = string.Empty;
		clearOptions();
		BcgAudioSource = gameObject.AddComponent<AudioSource>();
		AudioMixer mainMixer = Resources.Load("MasterMixer") as AudioMixer;
		BcgAudioSource.outputAudioMixerGroup = mainMixer.FindMatchingGroups("sfxGame")[0];
		BcgAudioSource2 = gameObject.AddComponent<AudioSource>();
		BcgAudioSource2.outputAudioMixerGroup = mainMixer.FindMatchingGroups("sfxGame")[0];
		// The opening ambience is named "c" + id + "_0" (for example "cgen3_0" for id "gen3") and
		// starts at full volume, so there is no fade-in.
		setBackgroundSound("c" + conversation.id + "_0", 1f);
		QuoteAudioSource = gameObject.AddComponent<AudioSource>();
		QuoteAudioSource.outputAudioMixerGroup = mainMixer.FindMatchingGroups("sfxGameDialogue")[0];
		QuoteAudioSource.playOnAwake = false;
		conversation.rolling = true;
		if (conversation.start.isOperator) {
			printOperator(conversation.start);
		} else {
			printCaller(conversation.start);
		}
	}

	internal void setBackgroundSound(string filename, float startvol = 0f) {
		// Each call switches to the other background source. The new clip starts at startvol,
		// which is 0 by default, and Update fades it in.
		if (CurrentBcgAudioSource != BcgAudioSource) {
			CurrentBcgAudioSource = BcgAudioSource;
		} else {
			CurrentBcgAudioSource = BcgAudioSource2;
		}
		CurrentBcgAudioSource.volume = startvol;
		CurrentBcgAudioSource.clip = ResourcesLoader.getAudioClip(filename, conversation.loadedFromPath);
		CurrentBcgAudioSource.loop = true;
		CurrentBcgAudioSource.Play();
		CurrentBcgAudioSource.playOnAwake = false;
	}

	public void printCaller(ConversationElement ce, bool register = true) {
		// Only registered lines join the navigation chain and let printFinish continue the
		// conversation.
		if (register) {
			ce.cameHereFrom = currentElement;
			currentElement = ce;
		}
		setQuoteAudio(ce);
		// true makes printQuote show caller lines in red.
		printQuote(ce.getConvText(), true, QuoteAudioSource.clip, register);
	}

	private void printOperator(ConversationElement ce) {
		ce.cameHereFrom = currentElement;
		currentElement = ce;
		// Marking the element as clicked keeps it from being offered again as an option.
		ce.wasClicked = true;
		if (Cyvilin.General.Singleton<PreferencesEdit>.instance.muteOperator) {
			// This clears the voice on the element itself, so the line stays silent if it is
			// printed again.
			ce.voice = null;
		}
		setQuoteAudio(ce);
		printQuote(ce.getConvText(), false, QuoteAudioSource.clip, true);
		// Counting stops because the player has just answered.
		countTime = false;
	}

	private void setQuoteAudio(ConversationElement ce) {
		// Snapshots change only for muffled conversations: operator lines go to clearSnap and
		// caller lines to mumbleSnap.
		if (mumble()) {
			if (ce.isOperator) {
				clearSnap.TransitionTo(0.1f);
			} else {
				mumbleSnap.TransitionTo(0.1f);
			}
		}
		QuoteAudioSource.clip = ce.voice;
		if (QuoteAudioSource.pitch != 1f) {
			QuoteAudioSource.pitch = 1f;
		}
		if (QuoteAudioSource.clip != null) {
			QuoteAudioSource.Play();
		}
		// A non-empty bgsound crossfades to a new looping background.
		if (ce.bgsound != string.Empty) {
			setBackgroundSound(ce.bgsound);
		}
	}

	/// <summary>
	/// The clip length becomes the total reveal time, so the text keeps pace with the voice. A
	/// quote that is still animating is stopped first.
	/// </summary>
	public void printQuote(string text, bool red, AudioClip aclip, bool register) {
		text = "- " + text + "\n";
		float sec = 0f;
		if (aclip != null) {
			sec = aclip.length;
		}
		Debug.Log("PRINT for: " + text);
		if (printingCoroutine != null) {
			StopCoroutine(printingCoroutine);
			conversation.wholeText += "...\n";
		}
		printingCoroutine = StartCoroutine(animateText(text, red, sec, register));
	}

	/// <summary>
	/// Spawns a button for each unclicked answer that has none yet. A "back" answer instead
	/// recurses into the element two links up the cameHereFrom chain and adds that element's
	/// unclicked answers.
	/// </summary>
	private void setOptions(ConversationElement element) {
		foreach (ConversationElement conversationElement in element.answers) {
			if (!conversationElement.wasClicked) {
				if (conversationElement.id == "back") {
					Debug.Log("conversation BACK element!");
					setOptions(element.cameHereFrom.cameHereFrom);
				} else {
					bool hasButton = false;
					foreach (Transform option in options) {
						if (option.GetComponent<Cyvilin.GUI.TalkButton>().getElement() == conversationElement) {
							hasButton = true;
						}
					}
					if (!hasButton) {
						GameObject button = Cyvilin.General.Singleton<PrefabsDatabase>.instance.Spawn("TalkButton");
						button.GetComponent<Cyvilin.GUI.TalkButton>().setOption(conversationElement, this);
						button.transform.SetParent(options);
						button.transform.localScale = Vector3.one;
					}
				}
			}
		}
	}

	private void setOptionsScrollRectState(bool value)
	{
		if (!value)
		{
			// A normalized position of 1 is the top, so hiding the scrollbar also scrolls the
			// options back to the start.
			optionsRectTransform.gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
		}
		optionsScrollbar.SetActive(value);
		optionsRectTransform.gameObject.GetComponent<ScrollRect>().enabled = value;
	}

	private void clearOptions() {
		foreach (Transform option in options) {
			// Buttons are returned to PrefabsDatabase through Despawn rather than destroyed.
			Cyvilin.General.Singleton<PrefabsDatabase>.instance.Despawn(option.gameObject);
		}
	}

	public void optionChosen(ConversationElement element) {
		if (GoogleAnalyticsV3.getInstance()) {
			GoogleAnalyticsV3.getInstance().LogEvent("DIALOG_" + conversation.id, element.id, element.getButtonText(), 0L);
		}
		// This puts back the 0.2 slow speed, which a skip may have raised to 1.
		Cyvilin.General.Singleton<GameManager>.instance.SetTimeSpeedMx(.2f, true);
		if (element.isOperator) {
			printOperator(element);
		} else {
			printCaller(element);
		}
		clearOptions();
		setOptionsScrollRectState(false);
	}

	private void printFinish(bool register) {
		if (register) {
			// End actions run only for registered lines. An end action that hangs up sets rolling
			// to false, which stops getNext.
			if (currentElement.actionOnEnd != null) {
				OnEndParser.parse(currentElement.actionOnEnd, this);
				currentElement.addAARs();
			}
			if (conversation.rolling) {
				getNext();
			}
		}
	}

	private void startCounting() {
		noAnswerFor = 0;
		countTime = true;
		reminderID = "reminder";
	}

	public void getNext() {
		// After an operator line that has answers, the caller replies automatically unless
		// selfTalk is on. In every other case the player gets buttons.
		if (currentElement.isOperator && currentElement.answers.Count > 0 && !Preferences.selfTalk) {
			List<ConversationElement> unclicked = new List<ConversationElement>(currentElement.answers);
			float chanceSum = 0f;
			foreach (ConversationElement answer in currentElement.answers) {
				if (!answer.wasClicked) {
					chanceSum += answer.chanceToPlay;
				} else {
					unclicked.Remove(answer);
				}
			}
			// Pick by cumulative weight. With unclicked chances 1 and 3 the sum is 4, and a roll
			// of 2.5 passes the first answer (1) and picks the second (4 > 2.5).
			float roll = UnityEngine.Random.Range(0f, chanceSum);
			Debug.Log("Randomized answer : " + roll + " of " + chanceSum);
			chanceSum = 0f;
			foreach (ConversationElement answer in unclicked) {
				chanceSum += answer.chanceToPlay;
				if (chanceSum > roll) {
					printCaller(answer);
					break;
				}
			}
		} else {
			setOptions(currentElement);
			// A single button is chosen automatically when autoOneAnswer is on. With no buttons
			// the "end" element is printed; otherwise the answer timer starts.
			if (options.childCount == 1 && Preferences.autoOneAnswer) {
				options.GetComponentInChildren<Cyvilin.GUI.TalkButton>().optionChosen();
			} else if (options.childCount == 0) {
				printOperator(conversation.elements["end"]);
			} else {
				startCounting();
				Cyvilin.General.Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.FIRSTOPTION);
			}
		}

		setOptionsHeight();
	}

	private void setOptionsHeight()
	{
		// The layout is rebuilt first so the children's heights are current before they are
		// measured.
		LayoutRebuilder.ForceRebuildLayoutImmediate(options.GetComponent<RectTransform>());

		float spaces = options.GetComponent<VerticalLayoutGroup>().spacing;
		float total = 0;
		float childHeight = 0;

		foreach (RectTransform child in options)
		{
			if (child.rect.height > childHeight)
			{
				childHeight = child.rect.height;
			}
		}

		total = childHeight * options.childCount + (options.childCount - 1) * spaces;

		// If the tallest-height buttons all fit, each is stretched to fill the area. For example,
		// a 300 area with 3 buttons and spacing 10 gives (300−20)/3 ≈ 93.3 each. If they don't
		// fit, scrolling is turned on and every button takes the tallest height.
		if (total < optionsRectTransform.rect.height)
		{
			childHeight = (optionsRectTransform.rect.height - (options.childCount - 1) * spaces) / options.childCount;
		}
		else
		{
			setOptionsScrollRectState(true);
		}

		for (int i = 0; i < options.childCount; i++)
		{
			options.GetChild(i).GetComponent<LayoutElement>().preferredHeight = childHeight;
		}
	}

	private IEnumerator animateText(string strComplete, bool inRed = false, float totalTime = 0, bool register = true) {
		int nextLetterIndex = 0;
		isOnSkipping = false;
		float timeDelta = 0.03f;
		// Time per character is the clip length divided by the character count; a 3 s clip with 60
		// characters gives 0.05 s. Without a clip it is 0.03 s.
		if (totalTime != 0 && strComplete.Length > 0) {
			timeDelta = totalTime / strComplete.Length;
		}
		string str = string.Empty;
		// Everything already on screen becomes the prefix, and the new quote is drawn after it.
		conversation.wholeText = convText.text;
		float endTime = Time.time;
		if (Cyvilin.General.Singleton<PreferencesEdit>.instance.quickQuotes) {
			// With quickQuotes on, the loop starts at the last character, so the whole quote
			// appears in one step.
			nextLetterIndex = strComplete.Length - 1;
			str = strComplete.Substring(0, nextLetterIndex);
		}

		while (nextLetterIndex < strComplete.Length) {
			// This wait gives every character its share of the time before the paced wait below.
			yield return new WaitForSeconds(timeDelta);
			while (Cyvilin.General.Singleton<GameManager>.instance.IsGamePaused()) {
				yield return null;
			}
			// A hang-up mid-line ends the animation without calling printFinish.
			if (conversation.rolling) {
				if (isOnSkipping) {
					// Skipping reveals four extra characters per step and stops at the end of the
					// string.
					nextLetterIndex += 4;
					if (nextLetterIndex >= strComplete.Length) {
						nextLetterIndex = strComplete.Length - 1;
						isOnSkipping = false;
					}
				}
				str = strComplete.Substring(0, ++nextLetterIndex);
				string newString = str;

				if (inRed) {
					newString = "<color=#ff7777ff>" + str + "</color>";
				}
				convText.text = conversation.wholeText + newString;
				scrollArea.verticalNormalizedPosition = 0f;

				// Waits only for the part of timeDelta not already used since the previous step.
				// If 0.07 s have passed against 0.05, it waits just one frame.
				float diffDuration = timeDelta - (Time.time - endTime);
				endTime = Time.time;
				if (diffDuration > 0f) {
					yield return new WaitForSeconds(diffDuration);
				} else {
					yield return null;
				}
			} else {
				yield break;
			}
		}
		// After the text is fully shown, this waits for the voice to finish unless quickQuotes is
		// on.
		while (QuoteAudioSource.isPlaying && !Cyvilin.General.Singleton<PreferencesEdit>.instance.quickQuotes) {
			yield return null;
		}
		conversation.wholeText = convText.text;
		printFinish(register);
		// Returns to the 0.2 slow speed after a skip raised it, except in the tutorial's CALL and
		// CONVERSATION phases.
		if (conversation.rolling && Cyvilin.General.Singleton<GameManager>.instance.getTimeMultiplier() != .2f && Cyvilin.General.Singleton<TutorialManager>.instance.state != TutorialManager.TUTORIAL_PHASE.CALL && Cyvilin.General.Singleton<TutorialManager>.instance.state != TutorialManager.TUTORIAL_PHASE.CONVERSATION) {
			Cyvilin.General.Singleton<GameManager>.instance.SetTimeSpeedMx(.2f, true);
		}
		yield break;
	}

	public void actionHangup() {
		Debug.LogWarning("actionHangup!");
		clearOptions();
		Cyvilin.General.Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.CONVERSATIONEND);
		// Stopping all coroutines ends any text animation before the closing line is added.
		StopAllCoroutines();
		convText.text += "\n" + LocalizationEditor.LEManager.Get("TalkDetailsPanel.Title.ConversationEnd");
		Cyvilin.General.Singleton<GameManager>.instance.SetTimeSpeedMx(Cyvilin.General.Singleton<GameManager>.instance.lastTimeSpeed, false);
		scrollArea.verticalNormalizedPosition = 0f;
		BcgAudioSource.Stop();
		BcgAudioSource2.Stop();
		// rolling must be false before checkCloseButtons, because that method acts only on calls
		// that are no longer rolling.
		conversation.rolling = false;

		checkCloseButtons();
		countTime = false;
		Cyvilin.General.Singleton<RadioControllerNew>.instance.play();
	}

	public void checkCloseButtons() {
		// Close and wait buttons appear only once the call is both localized and finished. Both of
		// them hide the panel.
		if (conversation.timeLeftToLocalize <= 0f && !conversation.rolling) {
			mainFrame.maximizePanel();
			mainFrame.btHide.gameObject.SetActive(false);
			if (mainFrame.btMinimize) {
				mainFrame.btMinimize.gameObject.SetActive(false);
			}
			if (mainFrame.btWait) {
				mainFrame.btWait.gameObject.SetActive(true);
				mainFrame.btWait.onClick.AddListener(hidePanel);
			}
			mainFrame.btClose.onClick.AddListener(hidePanel);
			mainFrame.btClose.gameObject.SetActive(true);
		}
	}

	internal void remind()
	{
		// Only options that have an Animator flash.
		foreach (Transform option in options)
		{
			if (option.GetComponent<Animator>())
				option.GetComponent<Animator>().Play("FlashingTalkButton");
		}
		reminderText.GetComponentInChildren<Animator>().Play("ConvReminder");
	}

	public void hidePanel()
	{
		mainFrame.hidePanel();
	}

	public void actionSetLocation() {
		// If a report base already exists, the location has already been set and nothing is done.
		if (conversation.reportInstance.eventScene.reportBase != null)
		{
			return;
		}
		Cyvilin.General.Singleton<GameManager>.instance.unlocalizedCalls.Remove(conversation);
		// Zero time left stops Update's coordinate jitter and lets checkCloseButtons act.
		conversation.timeLeftToLocalize = 0;
		// A search area of 0 places an exact report marker and the camera follows it. A positive
		// search area creates a search instead and selects it.
		if (conversation.reportInstance.ofType.searchArea == 0) {
			ReportBase reportBase = Cyvilin.General.Singleton<GameManager>.instance.createReportBase(conversation.reportInstance);
			reportBase.GetComponent<ReportVisual>().blink();
			Cyvilin.General.Singleton<CameraWork>.instance.follow(reportBase.transform);
		}
		mainFrame.addressPanel.setAddress(conversation.reportInstance);
		if (Cyvilin.General.Singleton<GameContent>.instance.hasDLCFirstResponse() && mainFrame.btCallAll) {
			mainFrame.btCallAll.gameObject.SetActive(true);
		}
		checkCloseButtons();
		if (conversation.reportInstance.ofType.searchArea > 0) {
			Cyvilin.General.Singleton<GameManager>.instance.selectSearch(Cyvilin.General.Singleton<GameManager>.instance.reportGenerator.createSearch(conversation.reportInstance));
		}
	}
}
