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
	/// Unlocks the achievement with that achiv_* key (an unknown key does nothing): kept in the
	/// player profile at once, and reported to the platform, which needs the player signed in.
	/// </summary>
	public void unlockAchievement(string id)
	{
		Achievement achievement = getAchievement(id);
		if (achievement == null || achievement.unlocked)
		{
			return;
		}
		achievement.unlocked = true;
		achievement.percentCompleted = 100.0;
		saveProgress();
		Social.ReportProgress(AchievementsHelper.toMobileAchievementID[id], 100.0, delegate (bool success) {
			Debug.Log("Achievement " + id + " reported: " + success);
		});
	}

	/// <summary>
	/// Adds to a counted stat (kept in PlayerPrefs under its name) and to the progress of the
	/// achievement it leads to, which unlocks once its count reaches the achievement's condition.
	/// </summary>
	public void setAchievementStat(string stat, int add, string achievementId)
	{
		PlayerPrefs.SetInt(stat, PlayerPrefs.GetInt(stat, 0) + add);
		Achievement achievement = getAchievement(achievementId);
		if (achievement == null || achievement.unlocked)
		{
			return;
		}
		achievement.currentValue += add;
		if (achievement.currentValue >= achievement.valueCondition)
		{
			unlockAchievement(achievementId);
			return;
		}
		achievement.percentCompleted = achievement.currentValue * 100.0 / achievement.valueCondition;
		saveProgress();
	}

	/// <summary>
	/// The achievement as the player profile keeps it (the profile's entry takes the place of
	/// the loaded one), or the loaded one when there is no profile; null for an unknown key.
	/// </summary>
	private Achievement getAchievement(string id)
	{
		Achievement achievement;
		if (!allAchievements.TryGetValue(id, out achievement))
		{
			return null;
		}
		PlayerProfile profile = PlayerProfileManager.profileInstance;
		if (profile != null && profile.achievementList != null)
		{
			Achievement kept = profile.achievementList.Find(item => item.id == id);
			if (kept == null)
			{
				profile.achievementList.Add(achievement);
			}
			else
			{
				kept.valueCondition = achievement.valueCondition;
				allAchievements[id] = achievement = kept;
			}
		}
		return achievement;
	}

	private void saveProgress()
	{
		if (PlayerProfileManager.profileInstance != null)
		{
			PlayerProfileManager.profileInstance.Save();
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
