// Stand-in for the Android runtime-permissions plug-in (AndroidPermissionsManager / AndroidPermissionCallback):
// on this host every permission is granted.
using System;

public class AndroidPermissionCallback
{
	public readonly Action<string> OnGranted, OnDenied, OnDeniedAndDontAskAgain;
	public AndroidPermissionCallback(Action<string> granted, Action<string> denied, Action<string> deniedAndDontAskAgain)
	{ OnGranted = granted; OnDenied = denied; OnDeniedAndDontAskAgain = deniedAndDontAskAgain; }
}

public static class AndroidPermissionsManager
{
	public static bool IsPermissionGranted(string permission) => true;
	public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
	{
		foreach (var p in permissions) callback?.OnGranted?.Invoke(p);
	}
}
