// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): the user is never
// signed in; sign-in and stats calls fail through their callbacks, achievements read as locked. Only a test's
// own call to PlayGamesLocalUser.SetSignedIn lets sign-in succeed.
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

		/// <summary>Makes Play Games the active social platform, so Social.localUser is a PlayGamesLocalUser.</summary>
		public static PlayGamesPlatform Activate() { UnityEngine.Social.localUser = Instance.localUser; return Instance; }
		public void SignOut() { }
		public Achievement GetAchievement(string achievementId) => new Achievement { Id = achievementId };
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		static bool signedIn;
		public bool authenticated => signedIn;
		public void Authenticate(Action<bool> callback) => callback?.Invoke(signedIn);
		/// <summary>For tests only: lets sign-in succeed (or fail again) in this process.</summary>
		public static void SetSignedIn(bool isSignedIn) => signedIn = isSignedIn;
		public void GetStats(Action<CommonStatusCodes, PlayerStats> callback) => callback?.Invoke(CommonStatusCodes.SignInRequired, new PlayerStats());
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Zero and below are successes.</summary>
	public enum CommonStatusCodes { SuccessCached = -1, Success = 0, SignInRequired = 4, NetworkError = 7, InternalError = 8, Error = 13, Timeout = 15, Canceled = 16 }

	public class PlayerStats
	{
		/// <summary>-1: not known.</summary>
		public int DaysSinceLastPlayed = -1;
		public bool HasDaysSinceLastPlayed() => DaysSinceLastPlayed >= 0;
	}

	public class Achievement
	{
		public string Id;
		public bool IsUnlocked;
	}
}
