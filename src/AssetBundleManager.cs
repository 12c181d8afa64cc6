using UnityEngine;
using System.Collections;
using System.IO;
using Cyvilin.General;

/// <summary>
/// Loads the game's own asset bundle (call sounds) from StreamingAssets/AssetBundles/ when its
/// scene starts. isLoaded means the attempt is over, whether or not there was a bundle; without one
/// the sounds come from elsewhere.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
	public string bundleName = "sounds";
	public bool isLoaded;
	public AssetBundle assetBundle;

	IEnumerator Start()
	{
		string path = Application.streamingAssetsPath + "/AssetBundles/" + bundleName;
		if (File.Exists(path))
		{
			WWW www = new WWW("file://" + path);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				assetBundle = www.assetBundle;
			}
		}
		isLoaded = true;
	}
}
