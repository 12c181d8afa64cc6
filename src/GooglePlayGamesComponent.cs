using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// Activates Google Play Games, signs the user in and logs days since last played.
/// </summary>
public class GooglePlayGamesComponent : MonoBehaviour
{
    void Start()
    {
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // Sign-in finishes asynchronously; the callback logs and hands the outcome to
        // AuthenticationHelper.
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Google Play Games Service: On Authenticate");
            AuthenticationHelper.Authenticated(success);
        });

        // The cast throws unless Activate() above has made Play Games the active social platform.
        // GetStats runs without waiting for sign-in to finish.
        PlayGamesLocalUser userGP = (PlayGamesLocalUser)Social.localUser;
        userGP.GetStats((rc, stats) =>
        {
            // Success and lower codes count as success; stats must also carry
            // days-since-last-played, or only a warning is logged.
            if (rc <= CommonStatusCodes.Success && stats.HasDaysSinceLastPlayed())
            {
                Debug.Log("It has been " + stats.DaysSinceLastPlayed + " days");
            }
            else
            {
                Debug.LogWarning("Cannot get stats!");
            }
        });
    }
}
