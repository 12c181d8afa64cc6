// Plain stand-in for the Unity engine API: Social and UnityEngine.SocialPlatforms. The user is never signed in;
// calls fail through their callbacks.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Loading achievements gives an empty array, the achievements UI call does nothing, and any
    /// ILocalUser can be assigned to localUser.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; set; } = new LocalUser();
        public static void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public static void ShowAchievementsUI() { }
    }
}
