using Cyvilin.GameLogic;

/// <summary>
/// The settings in force for this run. PreferencesEdit fills them from PlayerPrefs on start and
/// stores them back; the menu and the game read and change them directly.
/// </summary>
public static class Preferences
{
	/// <summary>
	/// The career city being started: set by the career window, null for a free game or a single city.
	/// </summary>
	public static Scenario currentScenario;
	/// <summary>
	/// The city being started or played. Before any game it is the tutorial city, the first of the
	/// campaign.
	/// </summary>
	public static string cityID = PreferencesEdit.DEFAULT_CITY;
	/// <summary>
	/// The city of the last game played, which Continue starts again.
	/// </summary>
	public static string lastCityID = PreferencesEdit.DEFAULT_CITY;
	/// <summary>
	/// Whether the last game played was a career game; Continue restores it.
	/// </summary>
	public static bool isCareerMode;
	/// <summary>
	/// 1 (easy) to 4 (hard), set by the difficulty window.
	/// </summary>
	public static float difficulty = 1f;
	public static bool showTutorial;
	public static bool drawRoads = true;
	public static bool lockOrientation = true;
	public static bool showDebugger;
	public static bool instantReports;
	public static bool alwaysFight;
	public static bool selfTalk;
	public static bool autoOneAnswer;
	public static bool deselectPoliceAfterRequest = true;
	public static bool searchTutorialCompleted;
	public static string testConversation = string.Empty;
	/// <summary>
	/// The reports database under Resources: the incident types the report generator draws from.
	/// </summary>
	public static string reportsDB = "reportTypes";
	/// <summary>
	/// Where the editor's call import writes the formatted raw export under Resources.
	/// </summary>
	public static string conversationsDB = "conversations";
}
