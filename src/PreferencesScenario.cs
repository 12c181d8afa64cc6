using Cyvilin.GameLogic;

/// <summary>
/// The campaign's part of the settings in force for this run.
/// </summary>
public static partial class Preferences
{
	/// <summary>
	/// The campaign city being played (set by its card in the career window), null outside the
	/// campaign.
	/// </summary>
	public static Scenario currentScenario;
}
