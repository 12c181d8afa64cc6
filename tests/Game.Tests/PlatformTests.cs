/*
 * Starts the game in the host and checks platform-facing behaviour: sign-in failure and retry
 * popups, push registration, the rate and promotion prompts, owned add-on bundles, mp3 call audio,
 * the debug overlay, the back key and the orientation layouts. The constructor runs before each
 * test. It fixes the locale to en-US so LEManager.Get texts match the screen, and clears a
 * non-public static first-run flag by reflection. Tests that change static platform state, such as
 * the signed-in user or owned products, restore it in finally blocks so later tests do not inherit
 * it.
 */
using System.IO;
using System.Reflection;
using Cyvilin.Managers;
using Example;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Platform services and the remaining components: sign-in, prompts, add-on bundles, audio, layouts, debug.</summary>
    public class PlatformTests : GameTest
    {
        const string PopUp = "Canvas/CanvasOverlay/PopUp";

        public PlatformTests()
        {
            LEManager.CurrentLocSet = "en-US";
            typeof(GUIMenuManager).GetField("isFirstRunNotificationsEnabled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        [Fact]
        public void AFailedSignInShowsItsPopupAndAFailedTryAgainShowsItAgain()
        {
            StartGame();
            // Without a signed-in user, the start ends in the authentication error popup, with
            // Second and Third choices and no Cancel.
            Assert.Equal(LEManager.Get("mobile.playgamesservice.authenticationerror2"), Host.Find(PopUp + "/Message").GetComponent<Text>().text);
            Assert.NotNull(Host.Find(PopUp + "/Second"));
            Assert.NotNull(Host.Find(PopUp + "/Third"));
            Assert.Null(Host.Find(PopUp + "/Cancel"));
            Assert.True(AchievementManager.instance.isAuthenticationError);
            Assert.False(Social.localUser.authenticated);

            // The retry fails too (never signed in here): the same popup again, its wait's loader gone.
            Host.Click(PopUp + "/Second");
            Assert.Equal(LEManager.Get("mobile.playgamesservice.authenticationerror2"), Host.Find(PopUp + "/Message").GetComponent<Text>().text);
            Assert.Null(Host.Find(PopUp + "/Cancel"));
            Assert.Null(Host.Find("Canvas/CanvasOverlay/Tip"));
            Assert.Null(Host.Find("Canvas/CanvasOverlay/Loader"));
            Assert.True(AchievementManager.instance.isAuthenticationError);
            // An achievement's state stays false while sign-in keeps failing.
            Assert.False(new Achievement("achiv_meds").getState());

            // A menu with the landscape tip only: a failed sign-in still shows its popup.
            Host.Click(PopUp + "/OK");
            TipManager.instance.tipMobile = null;
            AuthenticationHelper.Authenticated(false);
            Assert.NotNull(Host.Find(PopUp + "/Second"));
        }
    
        [Fact]
        public void PushIsPostedOnceAndTheRateAndPromoChoicesAreKept()
        {
            StartGame();
            // GetInt falls back to 1 only when the key is missing, so 0 shows the start stored the
            // flag. Raising the ids then hands over a player id and token.
            Assert.Equal(0, PlayerPrefs.GetInt("isOneSignalPostNotification", 1));
            OneSignal.RaiseIdsAvailable("player", "token");

            // This class's menus come after the first start's checks, as when back from a game: the
            // rate-us prompt shows until it is answered for good.
            Host.Click("Canvas/CanvasOverlay/RateUs/PopUp/Later");
            Assert.Null(Host.Find("Canvas/CanvasOverlay/RateUs/PopUp"));
            Assert.True(PreferencesEdit.instance.isRateUsEnabled);
            // After Later the prompt returns on the next start; Never dismisses it without the
            // alert.
            StartGame();
            Host.Click("Canvas/CanvasOverlay/RateUs/PopUp/Never");
            Assert.Null(Host.Find("Canvas/CanvasOverlay/RateUsAlert"));

            PromoNotificationHelper.GoToExtensionsWindow();
            Assert.NotNull(Host.Find("Canvas/ExtensionsWindow"));

            // A last start checks that rate-us, promo and push posting are all switched off.
            StartGame();
            Assert.Null(Host.Find("Canvas/CanvasOverlay/RateUs/PopUp"));
            Assert.False(PreferencesEdit.instance.isRateUsEnabled);
            Assert.False(PreferencesEdit.instance.isPromoNotification);
            Assert.False(PreferencesEdit.instance.isOneSignalPostNotification);
        }
    
        [Fact]
        public void OnlyAnOwnedAddOnsBundleIsLookedForAndDownloaded()
        {
            StartGame();
            // A retry of the sign-in that succeeds loads the add-ons.
            GooglePlayGames.PlayGamesLocalUser.SetSignedIn(true);
            // The finally block resets the signed-in state even if the click throws.
            try
            {
                Host.Click(PopUp + "/Second");
            }
            finally
            {
                GooglePlayGames.PlayGamesLocalUser.SetSignedIn(false);
            }
            Host.Wait(1f);
            Assert.True(AssetDLCManager.instance.isLoaded);
            // Nothing is owned yet, so no bundle is loaded and no Bundles folder is created.
            Assert.Empty(AssetDLCManager.instance.bundles);
            Assert.False(Directory.Exists(Path.Combine(DataPath, "Bundles")));

            // Owned: not on disk, so downloaded from the stand-in server, which has no bundle.
            UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters");
            Host.Click("Canvas/MainMenu/Extensions");
            try
            {
                // Reachability is set to a local network and isLoaded is reset, so load() runs the
                // add-on check again.
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                AssetDLCManager.instance.isLoaded = false;
                ExternalAssetsManager.instance.load();
                Host.Wait(1f);
                Assert.True(AssetDLCManager.instance.isLoaded);
                // The owned add-on is looked for but not found, so it stays unloaded and no file
                // is written.
                Assert.False(AssetDLCManager.instance.everyLifeMattersDLC.isLoaded);
                Assert.False(File.Exists(Path.Combine(DataPath, "Bundles", "DLC", "everylifematters")));
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters", false);
            }
        }
    
        [Fact]
        public void ACallsMp3IsDecodedIntoAClipOfItsLength()
        {
            // A quarter second of a 22050 Hz mono tone (lame adds its 1152-sample frame padding).
            string call = Path.Combine(DataPath, "Calls", "1") + "/";
            Directory.CreateDirectory(call + "sounds");
            File.Copy(Path.Combine(Host.SourceFolder(), "..", "tests", "Game.Tests", "Data", "c1_1.mp3"), call + "sounds/c1_1.mp3");
            StartGame();
            // Reflection reaches the non-public static loader, which is called with the call
            // folder and the ids "1" and "1".
            MethodInfo load = typeof(PreferencesEdit).Assembly.GetType("Assets.Scripts.Utils.ResourcesLoader").GetMethod("LoadDialogOptionFrom", BindingFlags.Static | BindingFlags.NonPublic);

            // A Linux player skips the mp3 (NAudio only on Windows and macOS), and there is no ogg.
            Assert.Null(load.Invoke(null, new object[] { call, "1", "1" }));
            // With the platform set to Windows, the mp3 is decoded. The clip must be 22050 Hz,
            // 0.25 to 0.4 seconds long to allow for the padding, and not silent.
            Application.platform = RuntimePlatform.WindowsPlayer;
            AudioClip clip = (AudioClip)load.Invoke(null, new object[] { call, "1", "1" });
            Assert.Equal(22050, clip.frequency);
            Assert.InRange(clip.length, 0.25f, 0.4f);
            float[] samples = new float[clip.samples];
            clip.GetData(samples, 0);
            Assert.Contains(samples, v => v > 0.1f);
        }
    
        [Fact]
        public void TheDebugOverlayFollowsItsSettingAndTheLocationPointerStaysHidden()
        {
            StartGame();
            // Over a second passes with the setting off and no overlay appears; with showDebugger
            // saved as 1, the next city shows it.
            Host.Wait(1.1f);
            Assert.Null(Host.Find("Debugger/Overlay"));
            PlayerPrefs.SetInt("showDebugger", 1);
            PlayerPrefs.Save();

            OpenCity("100001");
            Host.Wait(1.1f);
            // In the host the frame counter reads about 30, and the sound counter is 0.
            Assert.InRange(int.Parse(Host.Find("Debugger/Overlay/FPS").GetComponent<Text>().text), 29, 31);
            Assert.Equal("0", Host.Find("Debugger/Overlay/Sound").GetComponent<Text>().text);
            // Even when the location follower is made visible, the pointer stays absent and the
            // latitude text stays empty.
            LocalizationFollowComponent.instance.changeVisibilityStatus(true);
            Host.Wait(1f);
            Assert.Null(Host.Find("Debugger/Overlay/Location/Pointer"));
            Assert.Equal("", Host.Find("Debugger/Overlay/Location/Lat").GetComponent<Text>().text);
        }
    
        [Fact]
        public void TheBackKeyClosesTheOpenWindowsAndTheOrientationSwapsTheLayouts()
        {
            StartGame();
            Host.Click(PopUp + "/OK");
            Host.Click("Canvas/MainMenu/Options");
            Assert.NotNull(Host.Find("Canvas/CanvasOverlay/OptionsWindow"));
            // Escape closes the options window and leaves the main menu's Options button in place.
            Host.Key("Escape");
            Assert.Null(Host.Find("Canvas/CanvasOverlay/OptionsWindow"));
            Assert.NotNull(Host.Find("Canvas/MainMenu/Options"));

            // The orientation button shows the portrait half, then the landscape one again.
            Host.Click("Canvas/OrientationButton");
            Assert.Null(Host.Find("Canvas/MainMenu"));
            Assert.NotNull(Host.Find("Canvas/Portrait/careerButtonMobile"));
            Assert.NotNull(Host.Find("Canvas/Portrait/Version"));
            Assert.Equal("PORTRAIT", Host.Find("Canvas/Orientation").GetComponent<Text>().text);
            Host.Wait(1f);
            Host.Click("Canvas/OrientationButton");
            Assert.Null(Host.Find("Canvas/Portrait"));
            Assert.NotNull(Host.Find("Canvas/MainMenu/Version"));
            Assert.Equal("LANDSCAPE", Host.Find("Canvas/Orientation").GetComponent<Text>().text);
        }
    }
}
