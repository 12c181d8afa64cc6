// Stand-in for the Google Analytics V3 Unity plug-in: one instance that is never null; every call does nothing.
public class GoogleAnalyticsV3
{
	static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();
	public static GoogleAnalyticsV3 getInstance() => instance;
	public static implicit operator bool(GoogleAnalyticsV3 g) => !ReferenceEquals(g, null);

	public void StartSession() { }
	public void LogEvent(string category, string action, string label, long value) { }
}
