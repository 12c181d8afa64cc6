/*
 * Developer console opened with the backquote key or switchButton_Click. Submit lowercases the
 * typed line, compares it against a fixed chain of commands, and runs the first branch whose text
 * and scene conditions hold. Each branch reports through addComand, which appends the typed line
 * and the response to the message log, then clears and refocuses the input. Commands act through
 * the GameManager, GUIMenuManager, PreferencesEdit and MapDownloader singletons, flip static
 * Preferences flags, or delete save files. resetCamp, ClearAll and cleanUp do the bulk file and
 * menu resets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine.UI;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using System.IO.Compression;
using LocalizationEditor;
using Cyvilin.Assets;
using UnityEngine.SceneManagement;
using Cyvilin.Report;
using UnityEngine.EventSystems;
using System;
using Cyvilin.General;

public class ConsoleManager : Singleton<ConsoleManager>
{

	public Transform consolePanel;
	public Button submitButton;
	public InputField inputField;
	public Text message;
	public Button exitButton;
    public GameObject alert;
    public Transform slotVehicle;

	/// <summary>
	/// The last submitted command, already lowercased; the Up arrow copies it back into the input.
	/// </summary>
	public string lastCmd;

	// Use this for initialization
	void Start ()
	{
		// These lookups overwrite any references set in the inspector and need these exact child
		// paths under this object.
		submitButton = transform.Find ("Canvas/ConsolePanel/InputPanel/Button").GetComponent<Button> ();
		submitButton.onClick.AddListener(Submit);
		inputField = transform.Find ("Canvas/ConsolePanel/InputPanel/InputField").GetComponent<InputField> ();
		message = transform.Find ("Canvas/ConsolePanel/TextField/Image/Message").GetComponent<Text> ();
		exitButton = transform.Find ("Canvas/ConsolePanel/ExitButton").GetComponent<Button> ();
		exitButton.onClick.AddListener(hideConsole);
	}

	// Update is called once per frame
	void Update ()
	{
		// Closing clears and deactivates the field before hiding the panel, so a reopened console
		// starts empty.
		if (Input.GetKeyDown (KeyCode.BackQuote)) {
			if(consolePanel.gameObject.activeSelf){
				inputField.text = "";
				inputField.DeactivateInputField();
				consolePanel.gameObject.SetActive (false);
			}
			else{
				consolePanel.gameObject.SetActive (true);
				inputField.ActivateInputField();
			}
		}
		// Submit reads inputField.text, so it acts on whatever the field holds when Return is
		// released.
		if (Input.GetKeyUp (KeyCode.Return) && !inputField.isFocused && consolePanel.gameObject.activeSelf) {
			Submit ();
		}
		if (Input.GetKeyDown (KeyCode.UpArrow) && consolePanel.gameObject.activeSelf) {
			inputField.text = lastCmd;
		}

	}

	/// <summary>
	/// Same toggle as the backquote key, for an on-screen button.
	/// </summary>
	public void switchButton_Click()
	{
		if (consolePanel.gameObject.activeSelf) {
            inputField.text = "";
            inputField.DeactivateInputField();
            consolePanel.gameObject.SetActive (false);
		} else {
			consolePanel.gameObject.SetActive (true);
			inputField.ActivateInputField();
		}
	}
	private void hideConsole(){
        inputField.text = "";
        inputField.DeactivateInputField();
        consolePanel.gameObject.SetActive (false);
	}

    private void Submit ()
	{
		if (GoogleAnalyticsV3.getInstance () != null) {
			// The raw typed text is logged before lowercasing.
			GoogleAnalyticsV3.getInstance ().LogEvent ("CODE", "ENTERED", inputField.text, 0);
		}
		// Branches that test equality need the exact word. The later Contains branches match
		// anywhere in the line, so their order decides which one runs.
		string cmd = inputField.text.ToLower ();
		lastCmd = cmd;
		// The scene name guards keep game-only commands out of the menu, and menu-only commands
		// out of the game.
		if (cmd == "givemethemoney" && Application.loadedLevelName == "Game") {
			addComand ("1.000.000$ has been added.");
			GameManager.instance.levelData.cash += 1000000;
			ManagmentManager.instance.setCashButton (GameManager.instance.levelData.cash);
			GameManager.instance.infoPanel.UpdateInfoPanel ();
		} else if (cmd == "unlockallmaps" && Application.loadedLevelName == "Menu") {
			addComand ("All maps are unlocked.");
			// Unlocks every scenario in the campaign, then saves the profile once.
			foreach (Scenario item in PlayerProfileManager.profileInstance.campaign.levelList) {
				item.unlock ();
			}
			PlayerProfileManager.profileInstance.Save ();
		} else if (cmd == "resolveall" && Application.loadedLevelName == "Game") {
			if (GameManager.instance.dutyMode) {
				if (GameManager.instance.reportList.Count == 0) {
					addComand ("No reports!");
				} else {
					addComand ("All reports are resolved!");
					// Reports are despawned and counted as done inside the loop. The list is
					// cleared only after the loop, since removing items during a foreach would
					// throw.
					foreach (ReportBase report in GameManager.instance.reportList) {
						PrefabsDatabase.instance.Despawn (report.gameObject);
						GameManager.instance.levelData.statistics.reportsDoneTotal++;
					}
					GameManager.instance.infoPanel.UpdateInfoPanel ();
					GameManager.instance.reportList.Clear ();
				}
			} else {
				addComand ("Start duty to resolve reports!");
			}
		} else if (cmd == "resetcamp" && Application.loadedLevelName == "Menu") {
			resetCamp ();
			addComand ("All maps are locked.");
		} else if (cmd == "finishd" && Application.loadedLevelName == "Game" && GameManager.instance.dutyMode) {
			addComand ("Duty has been finished.");
			GameManager.instance.endDuty ();
			// The remaining time is zeroed after endDuty has run.
			GameManager.instance.timeLeft = 0;
		} else if (cmd == "saveg" && Application.loadedLevelName == "Game") {
			addComand ("Game has been saved.");
			GameManager.instance.levelData.SaveXML ();
		} else if (cmd == "loadg" && Application.loadedLevelName == "Game") {
			Application.LoadLevel("Game");
			addComand ("Game has been loaded.");
		} else if (cmd == "resetl") {
			// For a career city, only the first save found is deleted: Career/<cityID>.xml,
			// otherwise Stories/<cityID>.xml. Free games delete FreeGames/<cityID>.xml. Reloading
			// Game then starts the level without that save.
			if (LevelData.isCareer) {
				if (File.Exists (Application.persistentDataPath + "/Career/" + Preferences.cityID + ".xml")) {
					File.Delete (Application.persistentDataPath + "/Career/" + Preferences.cityID + ".xml");
				} else if (File.Exists (Application.persistentDataPath + "/Stories/" + Preferences.cityID + ".xml")) {
					File.Delete (Application.persistentDataPath + "/Stories/" + Preferences.cityID + ".xml");
				}
			} else {
				if (File.Exists (Application.persistentDataPath + "/FreeGames/" + Preferences.cityID + ".xml")) {
					File.Delete (Application.persistentDataPath + "/FreeGames/" + Preferences.cityID + ".xml");
				}
			}
			addComand ("Resetting level...");
			Application.LoadLevel ("Game");
			addComand ("Level has been reset.");
		} else if (cmd == "instantcalls") {
			Preferences.instantReports = !Preferences.instantReports;
			addComand ("Instant Call is " + Preferences.instantReports);
		} else if (cmd == "alwaysfight") {
			Preferences.alwaysFight = !Preferences.alwaysFight;
			addComand ("AlwaysFight is " + Preferences.alwaysFight);
		} else if (cmd == "makebasesave") {
			// In the editor, dataPath is the project's Assets folder, so this writes the current
			// level into Resources/Scenarios under the city id.
			string fileName = Application.dataPath + "/Resources/Scenarios/" + Preferences.cityID + ".xml";
			GameManager.instance.levelData.Save (fileName);
			addComand ("Base save made at " + fileName);
		} else if (cmd == "clearall") {
			ClearAll ();
			addComand ("All saves has been deleted!");
		} else if (cmd == "downloadcontent") {
			// This coroutine runs on the console itself, while the other downloads run on
			// MapDownloader.
			StartCoroutine (MapDownloader.instance.downloadContent (null));
			addComand ("Start downloading maps!");
		} else if (cmd == "downloadcontentpl") {
			MapDownloader.instance.StartCoroutine (MapDownloader.instance.downloadContentPL ());
			addComand ("Start downloading maps!");
		} else if (cmd == "downloadcontentbig") {
			MapDownloader.instance.StartCoroutine (MapDownloader.instance.downloadContentBIG ());
			addComand ("Start downloading BIG maps!");
		} else if (cmd == "preload") {
			MapDownloader.instance.StartCoroutine (GUIMenuManager.instance.preloadAll ());
			addComand ("preloading...");	
		} else if (cmd.Contains ("startcall") && Application.loadedLevelName == "Game") {
			// Index 10 skips "startcall " with its space; with no id the id is empty.
			string callId = cmd.Substring (Math.Min (10, cmd.Length));
			addComand ("starting call " + callId);
			PreferencesEdit.instance.testConversation = callId;
			GameManager.instance.startCall (callId, false);
		} else if (cmd.Contains ("addrep") && Application.loadedLevelName == "Game") {
			// Index 7 skips "addrep " with its space. For example, "addrep 12" adds report
			// "rep_12".
			string reportNumber = cmd.Substring (7);
			addComand ("starting report " + reportNumber);
			GameManager.instance.addReportByID ("rep_" + reportNumber);
		} else if (cmd.Contains ("retestc")) {
			// Reloads local conversations, then replays the id stored by the last startcall.
			GameManager.instance.levelData.scenarioConversations.loadLocal();
			GameManager.instance.startCall (PreferencesEdit.instance.testConversation, false);
		} else if (cmd.Contains ("reputation")) {
			GameManager.instance.addReputation (100f, true);
			addComand ("+100 Reputation");
		} else if (cmd.Contains ("saveprefs")) {
			addComand ("Saving prefs...");
			PreferencesEdit.instance.savePreferences ();
			addComand ("preferences saved!");
		} else if (cmd.Contains ("importloc")) {
			addComand ("Loading local conversations");
			GameManager.instance.levelData.scenarioConversations.loadLocal ();
			addComand ("Loaded!");
		} else if (cmd.Contains ("selftalk")) {
			Preferences.selfTalk = !Preferences.selfTalk;
			addComand ("Preferences.selfTalk is now " + Preferences.selfTalk);
		} else if (cmd.Contains ("quickd")) {
			PreferencesEdit.instance.quickQuotes = !PreferencesEdit.instance.quickQuotes;
			addComand ("PreferencesEdit.quickQuotes is now " + PreferencesEdit.instance.quickQuotes);
		} else if (cmd.Contains ("setdutytime")) {
			// The text from the first space to the end is parsed. For example, "setdutytime 300"
			// yields " 300", and float.Parse accepts the leading space, giving 300.
			PreferencesEdit.instance.dutyTimeDef = float.Parse(cmd.Substring(cmd.IndexOf(" "),cmd.Length-cmd.IndexOf(" ")));
			addComand ("dutyTimeDef is now " + PreferencesEdit.instance.dutyTimeDef);
		} else if (cmd.Contains ("checkconventionmode")) {
			addComand ("Convention Mode is now " + (PreferencesEdit.instance.isConventionMode? "ON": "OFF"));
		} else if (cmd.Contains ("conventionmode")) {
			PreferencesEdit.instance.isConventionMode = !PreferencesEdit.instance.isConventionMode;
			addComand ("Convention Mode is now " + (PreferencesEdit.instance.isConventionMode? "ON": "OFF"));
			// On: 240 duty time and the tutorial shown. Off: 480, with the tutorial flag left as
			// it was.
			if(PreferencesEdit.instance.isConventionMode){
				PreferencesEdit.instance.dutyTimeDef = 240;
				Preferences.showTutorial = true;
			}
			else{
				PreferencesEdit.instance.dutyTimeDef = 480;
			}
			// Persists all three values, so the mode and its duty time survive a restart.
			PlayerPrefs.SetInt("showTutorial", Preferences.showTutorial==true? 1:0);
			PlayerPrefs.SetFloat("dutyTimeDef", PreferencesEdit.instance.dutyTimeDef);
			PlayerPrefs.SetInt ("isConventionMode", PreferencesEdit.instance.isConventionMode == true? 1: 0);

		} else if (cmd.Contains ("hideconsole")) {
			hideConsole ();
		} else if (cmd.Contains ("deviceinches")) {
			addComand ("Device inches " + GameOrientationHelper.DeviceDiagonalSizeInInches ());
		} else if (cmd.Contains ("devicemodel")) {
			addComand ("Device model " + SystemInfo.deviceModel);
		} else if (cmd.Contains ("devicescreenwidth")) {
			addComand ("Device screen width " + Screen.width);
		} else if (cmd.Contains ("devicescreenheight")) {
			addComand ("Device screen height " + Screen.height);
		} else if (cmd.Contains ("deviceresheight")) {
			addComand ("Device res height " + Screen.currentResolution.height);
		} else if (cmd.Contains ("devicereswidth")) {
			addComand ("Device res width " + Screen.currentResolution.width);
		} else if (cmd.Contains ("devicedpi")) {
			addComand ("Device dpi " + Screen.dpi);
		} else if (cmd.Contains ("changelangto")) {
			// Index 13 skips "changelangto " with its space; the language is only switched when a
			// matching file exists under StreamingAssets/Languages. The code keeps its typed case,
			// as the file names have it.
			string languageCode = inputField.text.Substring (13);
			if (File.Exists (Application.streamingAssetsPath + "/Languages/" + languageCode + ".txt")) {
				PlayerPrefs.SetString ("language", languageCode);
				LEManager.CurrentLocSet = languageCode;
				addComand ("Language: " + LEManager.CurrentLocSet);
			} else {
				addComand (languageCode + " language is not exists!");
			}
		} else if (cmd.Contains ("refreshscene")) {
			Scene scene = SceneManager.GetActiveScene ();
			// Reloads the active scene by its name.
			SceneManager.LoadScene(scene.name);
		} else if (cmd.Contains ("isileg")) {
			bool mister = checkSteamVersion();
			Debug.LogWarning("isleg: " + mister);
			addComand (""+mister);
		}else if (cmd.Contains ("startevent ")) {
			// Index 11 skips "startevent " with its space. For example, "startevent 5" looks up
			// "event_5".
			string id = cmd.Substring (11);
			string evid = "event_" + id;
			ScenarioEvent sev = ScenarioEvent.getEventByID(evid);
			if (sev != null) {
                // The event must exist and also be among the level's currently possible events.
                if (GameManager.instance.levelData.getPossibleEvents().Contains(evid))
				{
                    addComand("event started!" + evid);
                    // An eventsLog entry with 0 is added only when none with this id exists, so
                    // repeating the command adds no duplicates.
                    if (GameManager.instance.levelData.eventsLog.Find(x => x.id == evid) == null)
					{
						GameManager.instance.levelData.eventsLog.Add(new EventLog(evid, 0));
					}
                    GameManager.instance.levelData.scenarioEvent = sev;
				}else{
					addComand(evid+"is non available!");
				}
			} else {
				addComand ("Can't find " + evid);
			}
		} else if (cmd.Contains ("downloadcity") && SceneManager.GetActiveScene().name == "Game") {
			// Index 13 skips "downloadcity " with its space. Nothing is downloaded when
			// Maps/<id>.xml already exists.
			string cityId = cmd.Substring (13);
			if (!File.Exists (Application.persistentDataPath + "/Maps/" + cityId + ".xml")) {
				// Quiet downloading is switched on before the network check, whether or not the
				// download then starts.
				MapDownloader.instance.quietDownloading = true;
				if (MapDownloader.instance.checkNetworkReachability ()) {
					MapDownloader.instance.downloadCity (cityId, "");
					addComand ("Downloading city with id: " + cityId);
				} else {
					addComand ("Check network connection!");
				}
			} else {
				addComand ("City with id: " + cityId + " exists!");
			}
		} else if (cmd.Contains ("look") && GameManager.instance.dutyMode) {
			// Only report types with a positive search area qualify. Random.Range with ints
			// excludes its maximum, so the index runs from 0 to Count-1. The report added by id is
			// passed to createSearch.
			List<ReportType> searchTypes = GameManager.instance.reportGenerator.reportTypes.Values.ToList().FindAll(x => x.searchArea > 0);
			ReportType reportType = searchTypes[UnityEngine.Random.Range(0, searchTypes.Count)];
			GameManager.instance.reportGenerator.createSearch(GameManager.instance.addReportByID(reportType.id));
        } else {
			addComand ("Unknow command");
		}
	}
	public bool checkSteamVersion(){
		return false;
	}
		
	/// <summary>
	/// The first entry has no leading newline. For example, an empty log plus "saveg" gives
	/// "saveg\nGame has been saved.". Because the input is cleared here, a second call from the
	/// same command logs an empty line before its response.
	/// </summary>
	void addComand (string response)
	{
		if (message.text == string.Empty) {
			message.text = inputField.text + "\n" + response;
			inputField.text = "";
			inputField.ActivateInputField();
		} else {
			message.text += "\n" + inputField.text + "\n" + response;
			inputField.text = "";
			inputField.ActivateInputField();
		}
	}

	public void resetCamp(){
		deleteFiles(Application.persistentDataPath + "/Career");
		deleteFiles(Application.persistentDataPath + "/Stories");
		// The achievements are read before the profile file is deleted and are then handed to the
		// new profile, so they survive the reset.
		List<Achievement> achievements = PlayerProfileManager.profileInstance.achievementList;
		File.Delete (Application.persistentDataPath + "/PlayerProfile.xml");
		PlayerProfileManager.instance.createNewPlayerProfile (achievements);
	}

	public void deleteFiles(string path){
		// Only top-level files are deleted; subfolders stay. Directory.GetFiles throws if the
		// folder does not exist.
		string[] files = Directory.GetFiles(path);
		for (int i = 0; i < files.Length; i++)
		{
			File.Delete (files[i]);
		}
	}

	/// <summary>
	/// Wipes every save and map, then rebuilds the default state. Each step relies on the one
	/// before, from file deletion to the preference wipe and reload to the menu re-initialisation.
	/// </summary>
	public void ClearAll(){
		resetCamp ();
		deleteFiles (Application.persistentDataPath + "/FreeGames");
		deleteFiles (Application.persistentDataPath + "/Maps");

		// The menu's city lists and buttons are only in the Menu scene.
		if (GUIMenuManager.instance != null) {
			cleanUp ();
		}
		PlayerPrefs.DeleteAll ();
		// These run after DeleteAll, so whatever they write survives the wipe. loadPreferences
		// then reads the resulting values.
		PreferencesEdit.instance.setPrefsIAP ();
		PreferencesEdit.instance.setNonResetable ();
		PreferencesEdit.instance.loadPreferences ();
		// After the reset the game is back in career mode, and the menu's start button is set to
		// the tutorial title.
		LevelData.isCareer = true;
		if (GUIMenuManager.instance != null) {
			GUIMenuManager.instance.addListenerAndTitle (Preferences.cityID, "Menu.button.startTutorial");
			GUIMenuManager.instance.options.init ();
			GUIMenuManager.instance.optionsMobile.init ();
		}
		if (MobileDebuggerComponent.instance != null) {
			MobileDebuggerComponent.instance.switchDebugger (Preferences.showDebugger);
		}
		// Fetches the required content again, since the Maps folder was just emptied.
		StartCoroutine(ExternalAssetsManager.instance.getRequiredContentCoroutine());
	}
	public void cleanUp(){
		// Destroy takes effect at the end of the frame, so destroying children while iterating the
		// transform does not disturb the loop.
		foreach (Transform a in GUIMenuManager.instance.citiesList) {
			Destroy(a.gameObject);
		}
		foreach (Transform a in GUIMenuManager.instance.cityWindow.singleCitiesContainer) {
			Destroy(a.gameObject);
		}
		foreach (Transform a in GUIMenuManager.instance.cityWindowMobile.singleCitiesContainer) {
			Destroy(a.gameObject);
		}
		foreach (Transform a in GUIMenuManager.instance.cityWindow.regularCareerCities) {
			Destroy(a.gameObject);
		}
		foreach (Transform a in GUIMenuManager.instance.cityWindowMobile.regularCareerCities) {
			Destroy(a.gameObject);
		}
		GUIMenuManager.instance.cityWindow.resetWidth ();
		GUIMenuManager.instance.cityWindowMobile.resetWidth ();
		// The current and last city ids are emptied, as their buttons and files are gone.
		Preferences.cityID = "";
		Preferences.lastCityID = "";
	}
}
