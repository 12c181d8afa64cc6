using Cyvilin.GameLogic;

/// <summary>
/// The career city being started: set by the career window, null for a free game or a single city.
/// </summary>
public static partial class Preferences
{
	public static Scenario currentScenario;
}
