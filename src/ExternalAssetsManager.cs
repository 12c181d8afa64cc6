using UnityEngine;
using System.Collections;
using Cyvilin.General;

/// <summary>
/// Loads what the game takes from outside its build once the player is signed in: the game's
/// asset bundle and the bundles of the add-ons owned.
/// </summary>
public class ExternalAssetsManager : Singleton<ExternalAssetsManager>
{
	public void load()
	{
		StartCoroutine(getRequiredContentCoroutine());
	}

	/// <summary>
	/// After a failed add-on load: closes the popup and loads again.
	/// </summary>
	public void tryLoadAgain()
	{
		Singleton<PopUpManager>.instance.hidePopUp();
		load();
	}

	/// <summary>
	/// Waits for the game's bundle, then loads the owned add-ons' bundles.
	/// </summary>
	public IEnumerator getRequiredContentCoroutine()
	{
		while (Singleton<AssetBundleManager>.instance && !Singleton<AssetBundleManager>.instance.isLoaded)
		{
			yield return null;
		}
		if (AssetDLCManager.instance)
		{
			yield return AssetDLCManager.instance.loadAll();
		}
	}
}
