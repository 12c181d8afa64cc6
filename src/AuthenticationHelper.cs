/*
 * Handles the result of a Google Play Games sign-in and lets the player retry it. Authenticated
 * passes the result through a cached static delegate to onAuthenticate. That method clears the
 * loader and AchievementManager's in-progress flag. On success it loads achievements, logs player
 * stats and starts loading external assets; on failure it shows an error popup. The popup's retry
 * button calls TryAgain, which starts a new sign-in. A failed retry returns to onAuthenticate and
 * reopens the popup, so retries can repeat with no limit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using LocalizationEditor;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Cyvilin.General;

public class AuthenticationHelper {
        #region static
        /// <summary>
        /// Authenticated sets this the first time it runs and reuses it after that; nothing else in
        /// this class assigns it.
        /// </summary>
        private static System.Action<bool> onAuthenticateAction;
        private static System.Action<CommonStatusCodes, PlayerStats> getStatsAction;
        #endregion

        public AuthenticationHelper() {}

        /// <summary>
        /// Signing out first makes the following Authenticate a fresh attempt.
        /// waitForAuthentication and the loader are set up before Authenticate starts, so they are
        /// in place before its callback can run.
        /// </summary>
        public static void TryAgain() {
                Singleton<TipManager>.instance.displayLoaderWithTip(LEManager.Get("popup.loader.please_wait"), false, true);
                PlayGamesPlatform.Instance.SignOut();
                Singleton<AchievementManager>.instance.waitForAuthentication();
                Social.localUser.Authenticate(delegate (bool success) {
                        // A retry that fails again is handled as the first failure: the error popup.
                        if (!success) {
                                onAuthenticate(success);
                                return;
                        }
                        // This repeats onAuthenticate's success steps in the same order: hide both
                        // loaders, clear the pending flag, load achievements, clear the error
                        // flag, request stats, hide the popup, then load external assets. A change
                        // to one path needs the same change in the other.
                        Singleton<TipManager>.instance.loader.SetActive(false);
                        Singleton<TipManager>.instance.loaderMobile.SetActive(false);
                        Singleton<AchievementManager>.instance.isOnAuthenticate = false;
                        Singleton<AchievementManager>.instance.loadAchievements();
                        Singleton<AchievementManager>.instance.isAuthenticationError = false;
                        ((PlayGamesLocalUser) Social.localUser).GetStats(delegate (CommonStatusCodes rc, PlayerStats stats) {
                                // The stats request only writes to the log. A status at or below
                                // Success in enum order, with a days-since-last-played value, logs
                                // the day count; any other result logs a warning. Nothing waits
                                // for this callback, so the popup is hidden and assets start
                                // loading without its result.
                                if (rc <= CommonStatusCodes.Success && stats.HasDaysSinceLastPlayed()) {
                                        Debug.Log("It has been " + stats.DaysSinceLastPlayed + " days");
                                } else {
                                        Debug.LogWarning("Cannot get stats!");
                                }
                        });

                        Singleton<PopUpManager>.instance.hidePopUp();
                        Singleton<ExternalAssetsManager>.instance.load();
                });
        }

        /// <summary>
        /// Hands a finished sign-in to onAuthenticate: achievements and content on success, the
        /// error popup on failure.
        /// </summary>
        public static void Authenticated(bool success) {
                if (onAuthenticateAction == null) {
                        onAuthenticateAction = onAuthenticate;
                }
                onAuthenticateAction(success);
        }

        private static void onAuthenticate (bool success) {
                // This runs before the branch, so both outcomes end the loading state.
                Singleton<TipManager>.instance.loader.SetActive(false);
                Singleton<TipManager>.instance.loaderMobile.SetActive(false);
                Singleton<AchievementManager>.instance.isOnAuthenticate = false;

                Debug.Log("[Android] Google Play Games Service: On Authenticate");
                if (success) {
                        Singleton<AchievementManager>.instance.loadAchievements();
                        Singleton<AchievementManager>.instance.isAuthenticationError = false;
                        ((PlayGamesLocalUser) Social.localUser).GetStats(delegate (CommonStatusCodes rc, PlayerStats stats) {
                                if (rc <= CommonStatusCodes.Success && stats.HasDaysSinceLastPlayed()) {
                                        Debug.Log("It has been " + stats.DaysSinceLastPlayed + " days");
                                } else {
                                        Debug.LogWarning("Cannot get stats!");
                                }
                        });

                        Singleton<PopUpManager>.instance.hidePopUp();
                        Singleton<ExternalAssetsManager>.instance.load();
                } else {
                        Debug.Log("Google Play Game Services: error during authentication");

                        // Tip cleanup runs only in the scene named "Menu", when the TipManager
                        // singleton exists and has at least one tip object. It then hides the
                        // tips, both loaders and both abort buttons before the error popup
                        // appears.
                        if (SceneManager.GetActiveScene().name.Equals("Menu")) {
                                if (Singleton<TipManager>.instance) {
                                        if (Singleton<TipManager>.instance.tip || Singleton<TipManager>.instance.tipMobile) {
                                                if (Singleton<TipManager>.instance.tip) Singleton<TipManager>.instance.tip.SetActive(false);
                                                if (Singleton<TipManager>.instance.tipMobile) Singleton<TipManager>.instance.tipMobile.SetActive(false);
                                                Singleton<TipManager>.instance.loader.SetActive(false);
                                                Singleton<TipManager>.instance.loaderMobile.SetActive(false);
                                                Singleton<TipManager>.instance.abortButton.gameObject.SetActive(false);
                                                Singleton<TipManager>.instance.abortButtonMobile.gameObject.SetActive(false);
                                                Debug.Log("Google Play Game Services: tip disabled");
                                        }
                                }
                        }

                        // The three callbacks open the Play Games store page, retry through
                        // TryAgain, or quit the application. The cancel button is hidden right
                        // after the popup is shown.
                        Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("mobile.playgamesservice.authenticationerror2"), () => {
                                MobileStore.goToGooglePlayGamesStore();
                        }, () => {
                                TryAgain();
                        }, () => {
                                Application.Quit();
                        }, false);
                        Singleton<PopUpManager>.instance.cancelButton.gameObject.SetActive(false);

                        // This is set last, after the popup appears. Only a successful TryAgain or
                        // a later successful call to Authenticated clears it.
                        Singleton<AchievementManager>.instance.isAuthenticationError = true;
                }
        }
}
