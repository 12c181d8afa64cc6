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
	/// <summary>
	/// The count an achievement won by counting is unlocked at (achiv_meds: injured people
	/// brought to hospital).
	/// </summary>
	static readonly Dictionary<string, int> valueConditions = new Dictionary<string, int> { { "achiv_meds", 20 } };

	protected override void InitializeSingleton()
	{
		loadAchievements();
	}

	/// <summary>
	/// Fills allAchievements with one entry per known key, taking the state the player profile
	/// holds for it when there is one, and its count.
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
			valueConditions.TryGetValue(key, out achievement.valueCondition);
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

	/// <summary>
	/// Unlocks an achievement (once), keeps it in the player profile and reports it to the
	/// achievements service.
	/// </summary>
	public void unlockAchievement(string id)
	{
		Achievement achievement = getAchievement(id);
		if (achievement == null || achievement.unlocked)
		{
			return;
		}
		achievement.unlocked = true;
		achievement.percentCompleted = 100;
		saveAchievement(achievement);
		Social.ReportProgress(AchievementsHelper.toMobileAchievementID[id], 100, success => { });
	}

	/// <summary>
	/// Adds to the counter of an achievement won by reaching a count (stat: the counter's own
	/// key, reported with the achievement).
	/// </summary>
	public void setAchievementStat(string stat, int add, string achievementId)
	{
		Achievement achievement = getAchievement(achievementId);
		if (achievement == null)
		{
			return;
		}
		achievement.currentValue += add;
		saveAchievement(achievement);
		if (achievement.valueCondition > 0 && achievement.currentValue >= achievement.valueCondition)
		{
			unlockAchievement(achievementId);
		}
	}

	private Achievement getAchievement(string id)
	{
		Achievement achievement;
		allAchievements.TryGetValue(id, out achievement);
		return achievement;
	}

	private void saveAchievement(Achievement achievement)
	{
		PlayerProfile profile = PlayerProfileManager.profileInstance;
		if (profile == null)
		{
			return;
		}
		if (profile.achievementList == null)
		{
			profile.achievementList = new List<Achievement>();
		}
		if (!profile.achievementList.Contains(achievement))
		{
			profile.achievementList.RemoveAll(a => a.id == achievement.id);
			profile.achievementList.Add(achievement);
		}
		profile.Save();
	}
}
