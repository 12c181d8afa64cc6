/*
 * Singleton component that loads downloadable content asset bundles from the app's persistent data
 * folder and serves assets from them. Start builds the local bundle directory and its file URL, so
 * it must run before loadAll or loadBundle. loadAll runs as a coroutine: for each DLC the game
 * content enables, it tries loadBundle on the local file, and if that leaves the DLC unloaded and
 * the purchase component reports it bought, it yields to downloadBundle. A successful load stores
 * the AssetBundle on its BundleDLC and appends it to bundles, which getAsset and isAssetExist
 * search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LocalizationEditor;

public partial class AssetDLCManager : MonoBehaviour
{
	const int REQUIRED_BUNDLE_VERSION = 1;
	/// <summary>
	/// Seconds, summed from Time.deltaTime, that internetConnectionErrorCoroutine waits for
	/// reachability before it shows the retry popup.
	/// </summary>
	const float DOWNLOADING_TIMEOUT = 30f;
	
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own component, not its GameObject.
	/// </summary>
	public static AssetDLCManager instance;
	public BundleDLC everyLifeMattersDLC, searchAndRescueDLC;
	
	private string serviceBundlesURL = "http://cdn.dlc-host.example/911mobile/dlc/";
	
	/// <summary>
	/// Built in Start; loadBundle checks for a file here named by BundleDLC.name.
	/// </summary>
	internal string assetBundleDir;
	private string localBundlesURL;
	
	public bool isOnLoad, isLoaded;
	
	/// <summary>
	/// Only bundles that loaded successfully; getAsset and isAssetExist scan it in insertion order.
	/// </summary>
	public List<BundleDLC> bundles = new List<BundleDLC>();

	
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance);
		}
		else
		if (instance != this)
			Destroy(this);
	}
	
	private void Start()
	{
		assetBundleDir = Application.persistentDataPath + "/Bundles/DLC/";
		localBundlesURL = "file:///" + assetBundleDir;

		// Appended once in Start, so the service URL points at the Android folder, matching the
		// crcAndroid checksum that loadBundle uses.
		serviceBundlesURL += "android/";
	}
	
	public IEnumerator loadAll()
	{
		if(Cyvilin.General.Singleton<GameContent>.instance.hasDLCELM()){
			yield return loadBundle(everyLifeMattersDLC);

			// isLoaded stays false when the file is missing, fails to load or fails the CRC check;
			// only then is a download tried.
			if(!everyLifeMattersDLC.isLoaded){
				if(InAppPurchaseComponent.instance)
					if(InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.everyLifeMattersDLC.id, false))
						yield return downloadBundle(everyLifeMattersDLC);
			}
		}

		if(Cyvilin.General.Singleton<GameContent>.instance.hasDLCSaR()){
			yield return loadBundle(searchAndRescueDLC);

			if(!searchAndRescueDLC.isLoaded){
				if(InAppPurchaseComponent.instance)
					if(InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.searchAndRescueDLC.id, false))
						yield return downloadBundle(searchAndRescueDLC);
			}
		}

		// Set even when no DLC loaded; it only marks that loadAll has run to its end.
		isLoaded = true;
	}
	
	public IEnumerator loadBundle(BundleDLC dlc, bool isCrcCheckNeed = true)
	{
		// The dlc.isOnLoad guard keeps two coroutines from loading the same bundle; an already
		// loaded or in-progress DLC also falls to the "not found" log.
		if (File.Exists(assetBundleDir + dlc.name) && !dlc.isLoaded && !dlc.isOnLoad)
		{
			dlc.isOnLoad = true;
			isOnLoad = true;

			NotificationHelper.displayLoader("(DLC) " + LEManager.Get("popup.loader.loading_content"));

			TipManager.instance.abortButton.gameObject.SetActive(false);
			TipManager.instance.abortButtonMobile.gameObject.SetActive(false);
			TipManager.instance.closeTipButton.gameObject.SetActive(false);
			TipManager.instance.closeTipButtonMobile.gameObject.SetActive(false);

			WWW www = null;
			uint crc = 0;
			// The Android CRC is used on every platform; with the check on, a mismatching bundle
			// yields an error instead of an assetBundle.
			crc = dlc.crcAndroid;

			// Check for Integrity
			if(isCrcCheckNeed)
				// LoadFromCacheOrDownload checks bundle crc
				www = WWW.LoadFromCacheOrDownload(localBundlesURL + dlc.name, 1, crc);
			else {
				// Emulate LoadFromCacheOrDownload for bundles without CRC
				Caching.compressionEnabled = false;
				// Cache compression is switched off globally and stays off after this load.
				www = WWW.LoadFromCacheOrDownload(localBundlesURL + dlc.name, 1);
			}

			// Polls each frame; an authentication error ends the wait early and also makes the
			// result below count as a failure.
			while (!www.isDone && !Cyvilin.General.Singleton<AchievementManager>.instance.isAuthenticationError) {
				yield return null; // wait as long as bundle is loaded
			}

			if(string.IsNullOrEmpty(www.error)
				&& www.assetBundle != null
				&& !Cyvilin.General.Singleton<AchievementManager>.instance.isAuthenticationError)
			{
				dlc.assetBundle = www.assetBundle;
				dlc.isLoaded = true;
				bundles.Add(dlc);

				Debug.Log("[DLC Asset Bundle] on read: " + dlc.assetBundle.name);
			}
			else
			{
				dlc.isLoaded = false;
				Debug.Log("[DLC Asset Bundle] error: " + www.error);
			}

			www.Dispose();
			dlc.isOnLoad = false;
			isOnLoad = false;
		}
		else
			Debug.Log("[DLC Asset Bundle] not found");
	}

	/// <summary>
	/// Deletes the file and drops matching entries from bundles, but leaves the AssetBundle and the
	/// DLC's isLoaded flag as they are.
	/// </summary>
	public void deleteLocalAssetBundle( string bundleName ){
		if (File.Exists(assetBundleDir + bundleName)) {
			File.Delete(assetBundleDir + bundleName);
		}
		for (int i = 0; i < bundles.Count; i++) {
			if(bundles[i].name == bundleName)
				bundles.RemoveAt( i );
		}
	}
	
	private IEnumerator internetConnectionErrorCoroutine(BundleDLC dlc)
	{
		NotificationHelper.displayLoader("(DLC) " + LEManager.Get("popup.loader.internet_error"));
		float t = 0f;
		// If the network returns before the timeout, the coroutine ends with no popup.
		while (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (t >= DOWNLOADING_TIMEOUT)
			{
				// Only the Cancel callback differs: it deactivates the matching DLC in the
				// extensions window.
				if(dlc == everyLifeMattersDLC){
					NotificationHelper.displayPopup(LEManager.Get("popup.message.no_connection") + "\n\n" + LEManager.Get("popup.message.dlc_error_notice"),
						LEManager.Get("popup.button.TryAgain").ToUpper(), Cyvilin.General.Singleton<ExternalAssetsManager>.instance.tryLoadAgain,
						LEManager.Get("popUp.button.Cancel"), Cyvilin.General.Singleton<Cyvilin.Managers.GUIMenuManager>.instance.extensionsWindow.GetComponent<ExtensionsWindow>().setInactiveELMDLC);
				
				}
				else{
					NotificationHelper.displayPopup(LEManager.Get("popup.message.no_connection") + "\n\n" + LEManager.Get("popup.message.dlc_error_notice"),
						LEManager.Get("popup.button.TryAgain").ToUpper(), Cyvilin.General.Singleton<ExternalAssetsManager>.instance.tryLoadAgain,
						LEManager.Get("popUp.button.Cancel"), Cyvilin.General.Singleton<Cyvilin.Managers.GUIMenuManager>.instance.extensionsWindow.GetComponent<ExtensionsWindow>().setInactiveSARDLC);
				}
				yield break;
			}
			t += Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Returns the asset from the first bundle that contains the name, or null when none does or
	/// bundles is empty.
	/// </summary>
	public T getAsset<T>(string name) where T : Object
	{
		foreach (BundleDLC dlc in bundles)
		{
			if (dlc.assetBundle.Contains(name))
				return dlc.assetBundle.LoadAsset<T>(name);
		}
		
		return null;
	}
	
	public bool isAssetExist(string name)
	{
		foreach (BundleDLC dlc in bundles)
		{
			if (dlc.assetBundle.Contains(name))
				return true;
		}
		return false;
	}
}
