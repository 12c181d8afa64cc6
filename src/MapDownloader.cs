using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;

/// <summary>
/// Fetches city maps from the map server into Maps/: the map xml and its three images (BCG,
/// BCGbig, BCGsmall). The server addresses come from the setting file
/// StreamingAssets/MapServer.txt, one a line; a relative path there is a folder beside the game's
/// data. Only one download runs at a time.
/// </summary>
public class MapDownloader : Singleton<MapDownloader>
{
	/// <summary>
	/// The map server in use; "/ip2" on it locates the player, "/maps/&lt;id&gt;..." are the files.
	/// </summary>
	public static string serviceAddr;
	/// <summary>
	/// The map format the server gives; a stored map of another version is outdated.
	/// </summary>
	public static string serviceVer = "5.3";

	private static readonly string[] textures = { "BCG.png", "BCGbig.png", "BCGsmall.png" };
	private static readonly string[] polishMaps = { DemoMapsIds.toMapId[DemoMapsIds.DEMO_MAPS.WARSAW] };
	private static readonly string[] bigMaps = {
		DemoMapsIds.toMapId[DemoMapsIds.DEMO_MAPS.NEW_YORK], DemoMapsIds.toMapId[DemoMapsIds.DEMO_MAPS.LONDON],
		DemoMapsIds.toMapId[DemoMapsIds.DEMO_MAPS.BERLIN], DemoMapsIds.toMapId[DemoMapsIds.DEMO_MAPS.PARIS] };

	private static List<string> servers;
	private static int server;

	public bool isRunning;
	/// <summary>
	/// Downloads without the loader and without popups; cleared after each download.
	/// </summary>
	public bool quietDownloading;

	protected override void InitializeSingleton()
	{
		if (servers == null || serviceAddr == null)
		{
			servers = readServers();
			server = 0;
			serviceAddr = servers.Count > 0 ? servers[0] : string.Empty;
		}
	}

	private static List<string> readServers()
	{
		return readServers("MapServer.txt");
	}

	/// <summary>
	/// The addresses a setting file in StreamingAssets lists, one a line ('#' starts a comment); a
	/// plain path is a folder under the game's data folder.
	/// </summary>
	internal static List<string> readServers(string settingFile)
	{
		List<string> list = new List<string>();
		string setting = Application.streamingAssetsPath + "/" + settingFile;
		if (!File.Exists(setting))
		{
			Debug.LogWarning("no server setting at " + setting);
			return list;
		}
		foreach (string line in File.ReadAllLines(setting))
		{
			string address = line.Trim();
			if (address.Length == 0 || address.StartsWith("#"))
			{
				continue;
			}
			if (!address.Contains("://"))
			{
				address = "file://" + Path.GetFullPath(Path.Combine(Application.dataPath, address));
			}
			list.Add(address.TrimEnd('/'));
		}
		return list;
	}

	/// <summary>
	/// Moves to the next server of the setting.
	/// </summary>
	public void switchServer()
	{
		if (servers.Count > 1)
		{
			server = (server + 1) % servers.Count;
			serviceAddr = servers[server];
		}
	}

	public bool checkNetworkReachability()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public void downloadCity(string cityId, string cityName)
	{
		if (isRunning)
		{
			Debug.LogWarning("a download is running; " + cityId + " is not started");
			return;
		}
		StartCoroutine(GetCity(cityId, cityName));
	}

	/// <summary>
	/// Downloads the city's map and images into Maps/ and lists it in the free-game window. On
	/// an error nothing of the city is kept.
	/// </summary>
	public IEnumerator GetCity(string cityId, string cityName)
	{
		isRunning = true;
		bool quiet = quietDownloading;
		string mapsPath = Application.persistentDataPath + "/Maps/";
		Directory.CreateDirectory(mapsPath);
		if (!quiet)
		{
			Singleton<TipManager>.instance.displayLoaderWithTip(LEManager.Get("popup.loader.downloading").Replace("{1}", cityName), true, true);
		}

		List<string> files = new List<string>();
		files.Add(cityId + ".xml");
		foreach (string texture in textures)
		{
			files.Add(cityId + texture);
		}

		string error = null;
		foreach (string file in files)
		{
			WWW www = new WWW(serviceAddr + "/maps/" + file);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				error = www.error;
				break;
			}
			File.WriteAllBytes(mapsPath + file, www.bytes);
		}

		if (!quiet)
		{
			Singleton<TipManager>.instance.loader.SetActive(false);
			Singleton<TipManager>.instance.loaderMobile.SetActive(false);
			Singleton<TipManager>.instance.tip.SetActive(false);
			Singleton<TipManager>.instance.tipMobile.SetActive(false);
		}

		if (error != null)
		{
			Debug.LogWarning("map " + cityId + " not downloaded: " + error);
			foreach (string file in files)
			{
				File.Delete(mapsPath + file);
			}
			if (!quiet)
			{
				Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.no_connection"), null, true);
			}
		}
		else if (GUIMenuManager.instance)
		{
			listCity(cityId);
		}
		quietDownloading = false;
		isRunning = false;
	}

	/// <summary>
	/// Adds the city's tag to the free-game list unless it is there.
	/// </summary>
	private void listCity(string cityId)
	{
		foreach (Transform tag in GUIMenuManager.instance.citiesList)
		{
			if (tag.GetComponent<CityButton>().cityId == cityId)
			{
				return;
			}
		}
		GUIMenuManager.instance.addCityButton(Singleton<GameContent>.instance.getLocalizedName(cityId), cityId);
	}

	/// <summary>
	/// Downloads the city unless all its files are stored.
	/// </summary>
	public IEnumerator checkMaps(string cityId, string cityName)
	{
		string mapsPath = Application.persistentDataPath + "/Maps";
		if (GUIMenuManager.instance && GUIMenuManager.instance.isAllCityFilesStored(mapsPath, cityId))
		{
			yield break;
		}
		while (isRunning)
		{
			yield return null;
		}
		yield return GetCity(cityId, cityName);
	}

	/// <summary>
	/// Asks the server for the id of a city known by name only, then downloads it.
	/// </summary>
	public IEnumerator checkTranslator(string cityName)
	{
		WWW www = new WWW(serviceAddr + "/translator/" + System.Uri.EscapeDataString(cityName));
		yield return www;
		if (!string.IsNullOrEmpty(www.error) || !GUIMenuManager.instance)
		{
			Debug.LogWarning("city " + cityName + " not found: " + www.error);
			yield break;
		}
		CityHeaderData info = GUIMenuManager.instance.getCityInfo(new StringReader(www.text), "popup.message.determinedCity");
		if (info.id != null)
		{
			yield return checkMaps(info.id, cityName);
		}
	}

	/// <summary>
	/// Downloads, one after another and quietly, every map of the list that is not stored; the
	/// career maps when the list is null.
	/// </summary>
	public IEnumerator downloadContent(IEnumerable<string> cityIds)
	{
		foreach (string cityId in cityIds ?? MapsIds.toCareerMapsId.Values)
		{
			if (File.Exists(Application.persistentDataPath + "/Maps/" + cityId + ".xml"))
			{
				continue;
			}
			while (isRunning)
			{
				yield return null;
			}
			quietDownloading = true;
			yield return GetCity(cityId, string.Empty);
		}
	}

	public IEnumerator downloadContentPL()
	{
		return downloadContent(polishMaps);
	}

	public IEnumerator downloadContentBIG()
	{
		return downloadContent(bigMaps);
	}
}
