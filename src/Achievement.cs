/*
 * Holds one achievement's progress and unlocked flag, reading the unlocked state from Google Play
 * Games through the mobile id that AchievementsHelper maps this id to.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Achievement{
	public string id;
	public bool unlocked;
	
	internal int valueCondition;
	public int currentValue;
	public double percentCompleted;

    public Achievement() { }

	public Achievement(string id, int valueCondition = 0)
	{
		this.id=id;
		this.valueCondition = valueCondition;
		// The constructor queries the platform at once, so the platform instance must be ready
		// before an Achievement is built with an id.
		this.unlocked = getState();
	}

	public bool getState()
	{
		unlocked = PlayGamesPlatform.Instance.GetAchievement(AchievementsHelper.toMobileAchievementID[id]).IsUnlocked;
		return unlocked;
	}
}
