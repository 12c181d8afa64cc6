// Stand-in for the OneSignal push SDK (Unity, 2.x API) and its MiniJSON helper: nothing leaves the machine.
// The device never registers, so IdsAvailable and notification-opened callbacks fire only when a host or test
// calls RaiseIdsAvailable / RaiseNotificationOpened.
using System.Collections.Generic;

public static class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
	public delegate void IdsAvailableCallback(string playerID, string pushToken);
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

	public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;
	static IdsAvailableCallback idsAvailable;
	static NotificationOpened opened;

	public class UnityBuilder
	{
		public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
		public void EndInit() { }
	}

	public static UnityBuilder StartInit(string appId, string googleProjectNumber = null) => new UnityBuilder();
	public static void IdsAvailable(IdsAvailableCallback callback) => idsAvailable = callback;

	/// <summary>Nothing is sent: the failure callback reports it at once.</summary>
	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess success, OnPostNotificationFailure failure)
		=> failure?.Invoke(new Dictionary<string, object> { { "error", "offline: push is not available on this host" } });

	/// <summary>Host/test hooks: run the callbacks the game registered.</summary>
	public static void RaiseIdsAvailable(string playerID, string pushToken) => idsAvailable?.Invoke(playerID, pushToken);
	public static void RaiseNotificationOpened(OSNotificationOpenedResult result) => opened?.Invoke(result);
}

public class OSNotificationOpenedResult { public OSNotificationAction action = new OSNotificationAction(); public OSNotification notification = new OSNotification(); }
public class OSNotificationAction { public string actionID; }
public class OSNotification { public OSNotificationPayload payload = new OSNotificationPayload(); }
public class OSNotificationPayload { public string body; }

namespace OneSignalPush.MiniJSON
{
	public static class Json
	{
		/// <summary>Dictionaries, lists, strings, numbers and booleans as JSON text.</summary>
		public static string Serialize(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, Options);
		static readonly System.Text.Json.JsonSerializerOptions Options =
			new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	}
}
