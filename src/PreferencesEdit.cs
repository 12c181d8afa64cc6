using UnityEngine;
using System.IO;
using Cyvilin.General;
using LocalizationEditor;

/// <summary>
/// The settings object of a scene: it loads the PlayerPrefs into Preferences and its own fields on
/// Awake and stores them back on savePreferences. Add-on flags and the one-time prompts are kept
/// apart, so a reset of the preferences can write them back first.
/// </summary>
public class PreferencesEdit : Singleton<PreferencesEdit>
{
	/// <summary>
	/// The city that Preferences falls back on before any game: the tutorial city.
	/// </summary>
	public const string DEFAULT_CITY = "150921582";
	public const float DEFAULT_DUTY_TIME = 480f;
	public const float CONVENTION_DUTY_TIME = 240f;

	public string gameVersion = "1.0";
	/// <summary>
	/// Set once purchasing has initialised, so the add-on window opens at once.
	/// </summary>
	public bool isExtensionInitialized;
	public ScaleHelper.SCALE scaleMode = ScaleHelper.SCALE.MEDIUM;
	/// <summary>
	/// Length of a duty in seconds of game time.
	/// </summary>
	public float dutyTimeDef = DEFAULT_DUTY_TIME;
	/// <summary>
	/// Trade-show mode: short duties and the tutorial forced on.
	/// </summary>
	public bool isConventionMode;
	public bool quickQuotes;
	public bool forceCareerMode;
	public bool muteOperator;
	public bool muffleDialogs;
	/// <summary>
	/// The call the console tests; the same value as Preferences.testConversation, which the calls read.
	/// </summary>
	public string testConversation
	{
		get { return Preferences.testConversation; }
		set { Preferences.testConversation = value; }
	}
	public float timeToSearch;
	/// <summary>
	/// Volumes in dB; -80 is muted.
	/// </summary>
	public float soundVolume;
	public float musicVolume;

	// One-time prompts, kept over a reset.
	public bool isRateUsEnabled = true;
	public bool isPromoNotification = true;
	public bool isOneSignalPostNotification = true;

	// Add-on switches: an add-on counts only when its switch is on and the store says it is bought.
	public bool isFirstResponseDLC = true;
	public bool isSpecialResourcesDLC = true;
	public bool isEveryLifeMattersDLC = true;
	public bool isSearchAndRescueDLC = true;

	protected override void InitializeSingleton()
	{
		loadPreferences();
	}

	/// <summary>
	/// Reads every stored setting; a missing key gives its default.
	/// </summary>
	public void loadPreferences()
	{
		Preferences.showTutorial = PlayerPrefs.GetInt("showTutorial", 0) == 1;
		Preferences.lastCityID = PlayerPrefs.GetString("lastCityID", DEFAULT_CITY);
		Preferences.cityID = PlayerPrefs.GetString("cityID", DEFAULT_CITY);
		Preferences.isCareerMode = PlayerPrefs.GetInt("isCareerMode", 0) == 1;
		Preferences.showDebugger = PlayerPrefs.GetInt("showDebugger", 0) == 1;
		Preferences.lockOrientation = PlayerPrefs.GetInt("lockOrientation", 1) == 1;
		Preferences.searchTutorialCompleted = PlayerPrefs.GetInt("searchTutorialCompleted", 0) == 1;

		scaleMode = (ScaleHelper.SCALE)PlayerPrefs.GetInt("objectsScale", (int)ScaleHelper.SCALE.MEDIUM);
		isConventionMode = PlayerPrefs.GetInt("isConventionMode", 0) == 1;
		dutyTimeDef = PlayerPrefs.GetFloat("dutyTimeDef", isConventionMode ? CONVENTION_DUTY_TIME : DEFAULT_DUTY_TIME);
		soundVolume = PlayerPrefs.GetFloat("soundVolume", 0f);
		musicVolume = PlayerPrefs.GetFloat("musicVolume", 0f);

		isRateUsEnabled = PlayerPrefs.GetInt("isRateUsEnabled", 1) == 1;
		isPromoNotification = PlayerPrefs.GetInt("isPromoNotification", 1) == 1;
		isOneSignalPostNotification = PlayerPrefs.GetInt("isOneSignalPostNotification", 1) == 1;

		isFirstResponseDLC = PlayerPrefs.GetInt("isFirstResponseDLC", 1) == 1;
		isSpecialResourcesDLC = PlayerPrefs.GetInt("isSpecialResourcesDLC", 1) == 1;
		isEveryLifeMattersDLC = PlayerPrefs.GetInt("isEveryLifeMattersDLC", 1) == 1;
		isSearchAndRescueDLC = PlayerPrefs.GetInt("isSearchAndRescueDLC", 1) == 1;

		// The language is kept only if its file is still there.
		string language = PlayerPrefs.GetString("language", LEManager.CurrentLocSet);
		if (File.Exists(Application.streamingAssetsPath + "/Languages/" + language + ".txt"))
		{
			LEManager.CurrentLocSet = language;
		}
	}

	public void savePreferences()
	{
		PlayerPrefs.SetInt("showTutorial", Preferences.showTutorial ? 1 : 0);
		PlayerPrefs.SetString("lastCityID", Preferences.lastCityID);
		PlayerPrefs.SetString("cityID", Preferences.cityID);
		PlayerPrefs.SetInt("isCareerMode", Preferences.isCareerMode ? 1 : 0);
		PlayerPrefs.SetInt("showDebugger", Preferences.showDebugger ? 1 : 0);
		PlayerPrefs.SetInt("lockOrientation", Preferences.lockOrientation ? 1 : 0);
		PlayerPrefs.SetInt("searchTutorialCompleted", Preferences.searchTutorialCompleted ? 1 : 0);

		PlayerPrefs.SetInt("objectsScale", (int)scaleMode);
		PlayerPrefs.SetInt("isConventionMode", isConventionMode ? 1 : 0);
		PlayerPrefs.SetFloat("dutyTimeDef", dutyTimeDef);
		PlayerPrefs.SetFloat("soundVolume", soundVolume);
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetString("language", LEManager.CurrentLocSet);

		setPrefsIAP();
		setNonResetable();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the add-on switches back, so they outlive a reset of the preferences.
	/// </summary>
	public void setPrefsIAP()
	{
		PlayerPrefs.SetInt("isFirstResponseDLC", isFirstResponseDLC ? 1 : 0);
		PlayerPrefs.SetInt("isSpecialResourcesDLC", isSpecialResourcesDLC ? 1 : 0);
		PlayerPrefs.SetInt("isEveryLifeMattersDLC", isEveryLifeMattersDLC ? 1 : 0);
		PlayerPrefs.SetInt("isSearchAndRescueDLC", isSearchAndRescueDLC ? 1 : 0);
	}

	/// <summary>
	/// Writes the one-time prompts back, so a prompt the player answered is not asked again after
	/// a reset.
	/// </summary>
	public void setNonResetable()
	{
		PlayerPrefs.SetInt("isRateUsEnabled", isRateUsEnabled ? 1 : 0);
		PlayerPrefs.SetInt("isPromoNotification", isPromoNotification ? 1 : 0);
		PlayerPrefs.SetInt("isOneSignalPostNotification", isOneSignalPostNotification ? 1 : 0);
	}
}
