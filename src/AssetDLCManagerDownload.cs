using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using LocalizationEditor;

/// <summary>
/// The download half of AssetDLCManager: fetches an add-on's bundle into Bundles/DLC/ and loads it.
/// The bundles' address is the setting StreamingAssets/DLCServer.txt (its first address line; a
/// path without "scheme://" is a folder beside the game's data), else serviceBundlesURL.
/// </summary>
public partial class AssetDLCManager
{
	/// <summary>
	/// Waits for the connection first (internetConnectionErrorCoroutine gives up after
	/// DOWNLOADING_TIMEOUT); a download that fails or outlasts DOWNLOADING_TIMEOUT leaves the pack
	/// unloaded and nothing on disk.
	/// </summary>
	public IEnumerator downloadBundle(BundleDLC dlc)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return internetConnectionErrorCoroutine(dlc);
			if (Application.internetReachability == NetworkReachability.NotReachable)
				yield break;
		}

		NotificationHelper.displayLoader("(DLC) " + LEManager.Get("popup.loader.downloading").Replace("{1}", dlc.name));
		WWW www = new WWW(bundlesAddress() + dlc.name);
		float t = 0f;
		while (!www.isDone && t < DOWNLOADING_TIMEOUT)
		{
			t += Time.deltaTime;
			yield return null;
		}

		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			Directory.CreateDirectory(assetBundleDir);
			File.WriteAllBytes(assetBundleDir + dlc.name, www.bytes);
			www.Dispose();
			Debug.Log("[DLC Asset Bundle] downloaded: " + dlc.name);
			yield return loadBundle(dlc);
		}
		else
		{
			Debug.Log("[DLC Asset Bundle] download error: " + (www.isDone ? www.error : "timeout"));
			www.Dispose();
		}
	}

	private string bundlesAddress()
	{
		List<string> addresses = MapDownloader.readServers("DLCServer.txt");
		if (addresses.Count > 0)
			return addresses[0] + "/";
		return serviceBundlesURL;
	}
}
