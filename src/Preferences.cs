
/// <summary>
/// The settings in force for this run.
/// </summary>
public static class Preferences
{
	public static bool lockOrientation = true;
}
