using UnityEngine;

/// <summary>
/// One add-on's asset bundle: its file name under Bundles/DLC/, its checksum and its load state.
/// </summary>
[System.Serializable]
public class BundleDLC
{
	public string name;
	public uint crcAndroid;
	public bool isLoaded;
	public bool isOnLoad;
	public AssetBundle assetBundle;
}
