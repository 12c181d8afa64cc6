using UnityEngine;
using System.Collections.Generic;
using Cyvilin.General;

/// <summary>
/// Holds the game's achievements by their achiv_* key and the sign-in state of the achievements
/// service. The list is built from AchievementsHelper's keys; progress comes from the player
/// profile and the service.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	public Dictionary<string, Achievement> allAchievements = new Dictionary<string, Achievement>();
	/// <summary>
	/// Set when sign-in failed; add-on bundles are not loaded while it is set.
	/// </summary>
	public bool isAuthenticationError;
	/// <summary>
	/// Set while a sign-in is under way.
	/// </summary>
	public bool isOnAuthenticate;

	protected override void InitializeSingleton()
	{
		loadAchievements();
	}

	/// <summary>
	/// Fills allAchievements with one entry per known key, taking the state the player profile
	/// holds for it when there is one.
	/// </summary>
	public void loadAchievements()
	{
		Dictionary<string, Achievement> stored = new Dictionary<string, Achievement>();
		if (PlayerProfileManager.profileInstance != null && PlayerProfileManager.profileInstance.achievementList != null)
		{
			foreach (Achievement a in PlayerProfileManager.profileInstance.achievementList)
			{
				if (a.id != null)
				{
					stored[a.id] = a;
				}
			}
		}

		allAchievements.Clear();
		foreach (string key in AchievementsHelper.toMobileAchievementID.Keys)
		{
			Achievement achievement;
			if (!stored.TryGetValue(key, out achievement))
			{
				achievement = new Achievement() { id = key };
			}
			allAchievements[key] = achievement;
		}
	}

	/// <summary>
	/// Marks a sign-in as under way; its callback clears the flag.
	/// </summary>
	public void waitForAuthentication()
	{
		isOnAuthenticate = true;
	}
}
