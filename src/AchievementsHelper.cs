/*
 * Holds a table from the game's achievement keys to the IDs used for the mobile platform, and
 * reads how far the player has got on one achievement. The progress read starts from the value
 * GameCenterHelper already holds and then asks Unity's Social API to load the player's
 * achievements.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Cyvilin.Behaviour;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public abstract class AchievementsHelper
{
	
	/// <summary>
	/// Only derived classes can call this constructor; every member shown is static.
	/// </summary>
	protected AchievementsHelper() {}

	/// <summary>
	/// Keys are the game's achievement names and values are the platform IDs. Reading a missing key
	/// with the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, string> toMobileAchievementID = new Dictionary<string, string>{
		{"achiv_field", "YOUR_ACHIEVEMENT_ID_FIELD"},
		{"achiv_heart", "YOUR_ACHIEVEMENT_ID_HEART"},
		{"achiv_valor", "YOUR_ACHIEVEMENT_ID_VALOR"},
		{"achiv_meritorius", "YOUR_ACHIEVEMENT_ID_MERITORIUS"},
		{"achiv_community", "YOUR_ACHIEVEMENT_ID_COMMUNITY"},
		{"achiv_lifesaving", "YOUR_ACHIEVEMENT_ID_LIFESAVING"},
		{"achiv_driving", "YOUR_ACHIEVEMENT_ID_DRIVING"},
		{"achiv_tactical", "YOUR_ACHIEVEMENT_ID_TACTICAL"},
		{"achiv_advanced", "YOUR_ACHIEVEMENT_ID_ADVANCED"},
		{"achiv_sacrefice", "YOUR_ACHIEVEMENT_ID_SACREFICE"},
		{"achiv_honor", "YOUR_ACHIEVEMENT_ID_HONOR"},
		{"achiv_smile", "YOUR_ACHIEVEMENT_ID_SMILE"},
		{"achiv_meds", "YOUR_ACHIEVEMENT_ID_MEDS"},
		{"achiv_fires", "YOUR_ACHIEVEMENT_ID_FIRES"},
		{"achiv_intern", "YOUR_ACHIEVEMENT_ID_INTERN"},
		{"achiv_above", "YOUR_ACHIEVEMENT_ID_ABOVE"},
		{"achiv_honorary", "YOUR_ACHIEVEMENT_ID_HONORARY"},
		{"achiv_overtime", "YOUR_ACHIEVEMENT_ID_OVERTIME"}
	};

	/// <summary>
	/// Returns percentCompleted of the achievement whose id equals ID. The load below may answer
	/// after this returns, so the value starts from the list GameCenterHelper last loaded (0 when
	/// none is loaded or nothing matches).
	/// </summary>
	public static double getGameCenterAchievementProgress(string ID)
	{
		double progress = GameCenterHelper.AchievementProgress(ID);
		Social.LoadAchievements(delegate (IAchievement[] achievements)
        {
            // An empty array leaves progress at the value GameCenterHelper gave.
            if (achievements.Length > 0)
            {
				foreach (var a in achievements)
                {
                    // IDs are compared with exact, case-sensitive string equality, so the first
                    // matching achievement wins and break ends the scan.
                    if (a.id == ID)
                    {
						progress = a.percentCompleted;
						break;
                    }
                }
            }
		});
		
		return progress;
	}
}
