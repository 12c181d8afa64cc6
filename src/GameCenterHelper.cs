/*
 * Bridges the Unity Social achievements API and AchievementManager's local records.
 * LoadAchievements fetches platform achievements into a static list, then asks AchievementManager
 * to load; the lookup methods read that list. IncrementAchievementBy converts a raw step into a
 * percentage of the achievement's target, updates the local record and reports the total to the
 * platform.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterHelper
{
    /// <summary>
    /// Null until a load returns at least one achievement; also reset to null when a load returns
    /// none.
    /// </summary>
    public static List<IAchievement> gameCenterAchievements;
    private static Action<IAchievement[]> OnAchievementsLoaded;

    public static void IncrementAchievementBy(string ID, int value)
    {
        double percentCompleted = Singleton<AchievementManager>.instance.allAchievements[ID].percentCompleted;
        // Percentage of the target this step adds: value 5 with valueCondition 20 gives 25.
        double stepProgress = ((double)value / Singleton<AchievementManager>.instance.allAchievements[ID].valueCondition) * 100.0;
        double fullProgress = percentCompleted + stepProgress;
        // The sum can exceed 100 when it is reported. It is stored at once (capped at 100), so a
        // call made before the platform answers this one adds to it; a success also marks it
        // unlocked below.
        Singleton<AchievementManager>.instance.allAchievements[ID].percentCompleted = Math.Min(fullProgress, 100.0);
        // The platform id comes from AchievementsHelper's table, keyed by the local ID.
        Social.ReportProgress(AchievementsHelper.toMobileAchievementID[ID], fullProgress, delegate (bool success) {
            if (success)
            {
                if (fullProgress < 100.0)
                {
                    // On success the stored value is overwritten with the reported total.
                    Singleton<AchievementManager>.instance.allAchievements[ID].percentCompleted = fullProgress;
                }
                else
                {
                    Singleton<AchievementManager>.instance.allAchievements[ID].percentCompleted = 100.0;
                    Singleton<AchievementManager>.instance.allAchievements[ID].unlocked = true;
                }
            }
            Debug.Log(string.Concat(new object[] { "Game Center Service ", success, ": On Increment By ", value, "; Step progress ", stepProgress, "; Full progress ", fullProgress, " steps - id = ", ID }));
        });
    }

    public static bool IsAchievementUnlocked(string id)
    {
        // Returns false both before achievements are loaded and when the id is not found.
        if (gameCenterAchievements != null)
        {
            foreach (IAchievement achievement in gameCenterAchievements)
            {
                if (achievement.id == id)
                {
                    return achievement.completed;
                }
            }
        }
        return false;
    }

    public static void LoadAchievements()
    {
        // The callback is built once and reused on later loads.
        if (OnAchievementsLoaded == null)
        {
            OnAchievementsLoaded = delegate (IAchievement[] achievements) {
                if ((achievements == null) || (achievements.Length == 0))
                {
                    gameCenterAchievements = null;
                    Debug.Log("Error: no achievements found");
                }
                else
                {
                    Debug.Log("Got " + achievements.Length + " achievements");
                    gameCenterAchievements = new List<IAchievement>();
                    foreach (IAchievement achievement in achievements)
                    {
                        gameCenterAchievements.Add(achievement);
                        Debug.Log("Load Game Center Achievement= " + achievement.ToString() + "; id= " + achievement.id);
                    }
                }
                // Runs whether or not the load found achievements, so AchievementManager always
                // gets a chance to load.
                Singleton<AchievementManager>.instance.loadAchievements();
            };
        }
        Social.LoadAchievements(OnAchievementsLoaded);
    }

    /// <summary>
    /// Returns 0 when achievements are not loaded or the id is absent.
    /// </summary>
    public static double AchievementProgress(string id)
    {
        if (gameCenterAchievements != null)
        {
            foreach (IAchievement achievement in gameCenterAchievements)
            {
                if (achievement.id == id)
                {
                    return achievement.percentCompleted;
                }
            }
        }
        return 0.0;
    }
}
