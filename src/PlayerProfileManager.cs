using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Cyvilin.General;

/// <summary>
/// Keeps the player profile (PlayerProfile.xml: campaign cities and their locks, achievements)
/// and knows where the single-city career keeps its saves. The profile is read again on each
/// Awake and made on the first start.
/// </summary>
public class PlayerProfileManager : Singleton<PlayerProfileManager>
{
	public static PlayerProfile profileInstance;

	private static string profilePath
	{
		get { return Application.persistentDataPath + "/PlayerProfile.xml"; }
	}

	/// <summary>
	/// The single-city career keeps one folder per city here.
	/// </summary>
	public static string oneCityDirectory
	{
		get { return Path.Combine(Application.persistentDataPath, "OneCity"); }
	}

	/// <summary>
	/// The save made at the start of the city's current chapter.
	/// </summary>
	public static string oneCityCheckpoint(string cityId)
	{
		return Path.Combine(oneCityDirectory, cityId, "checkpoint.xml");
	}

	/// <summary>
	/// The save made when the player last left the city.
	/// </summary>
	public static string oneCityLastSave(string cityId)
	{
		return Path.Combine(oneCityDirectory, cityId, "lastSave.xml");
	}

	protected override void InitializeSingleton()
	{
		loadPlayerProfile();
	}

	/// <summary>
	/// Reads PlayerProfile.xml, or makes a new profile when there is none or it cannot be read.
	/// </summary>
	public void loadPlayerProfile()
	{
		profileInstance = null;
		if (File.Exists(profilePath))
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(PlayerProfile));
				using (FileStream fs = new FileStream(profilePath, FileMode.Open))
				{
					profileInstance = (PlayerProfile)formatter.Deserialize(fs);
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerProfile.xml cannot be read: " + e.Message);
			}
		}

		if (profileInstance == null || profileInstance.campaign.levelList.Count == 0)
		{
			createNewPlayerProfile(profileInstance != null ? profileInstance.achievementList : null);
		}
		profileInstance.checkAchievements();
	}

	/// <summary>
	/// A new profile with the campaign list (only the first city open), keeping the given
	/// achievements, saved at once.
	/// </summary>
	public void createNewPlayerProfile(List<Achievement> achievements)
	{
		profileInstance = new PlayerProfile();
		profileInstance.achievementList = achievements;
		profileInstance.campaign.levelList = profileInstance.CreateScenario();
		profileInstance.Save();
	}

	/// <summary>
	/// The text of the first element of that name in an xml file, or the given attribute of it;
	/// an empty string when the file has no such element or attribute.
	/// </summary>
	public string getFromXML(string path, string element, string attribute)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		settings.XmlResolver = null;
		using (XmlReader reader = XmlReader.Create(path, settings))
		{
			if (!reader.ReadToFollowing(element))
			{
				return string.Empty;
			}
			if (attribute != null)
			{
				return reader.GetAttribute(attribute) ?? string.Empty;
			}
			return reader.ReadElementContentAsString();
		}
	}
}
