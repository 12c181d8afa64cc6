using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cyvilin.Managers;
using Example;
using LocalizationEditor;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's jobs, driven through the Menu scene the example builds.</summary>
    public class MenuTests : GameTest, IDisposable
    {
        /// <summary>
        /// Ids of the map files under stubs/MapServer/maps.
        /// </summary>
        const string Springfield = "100001", Riverton = "100002", Kapolei = "150921582", Albuquerque = "151364049";

        /// <summary>
        /// The game's statics outlive a test in this process, so they are reset here; with no
        /// network the menu looks up nothing on the map server.
        /// </summary>
        public MenuTests()
        {
            // What a previous game in this process left in the game's statics; no map-server lookup
            // except where a test asks for it.
            typeof(GUIMenuManager).GetField("isFirstRunNotificationsEnabled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            TipManager.lastTipId = 0;
            LEManager.CurrentLocSet = "en-US";
            Application.internetReachability = NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Gives back the network the constructor took away, then runs the Dispose this class
        /// inherits.
        /// </summary>
        void IDisposable.Dispose()
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Dispose();
        }

        [Fact]
        public void StartMakesTheSaveFoldersAndLabelsContinue()
        {
            StartGame();
            foreach (string dir in new[] { "Career", "FreeGames", "Stories", "Screenshots" })
                Assert.True(Directory.Exists(Path.Combine(DataPath, dir)));
            // With no save, Continue reads "Start tutorial" and cannot be pressed.
            Assert.Equal("Start tutorial", Text("Canvas/MainMenu/Continue/Label"));
            Assert.False(Get<Button>("Canvas/MainMenu/Continue").interactable);
            Assert.EndsWith("\nv: 1.0", Text("Canvas/MainMenu/Version"));
            Assert.Null(Host.Find("Canvas/MainMenu/Extensions/New"));
            Assert.Null(Host.Find("Canvas/CanvasOverlay/RateUs/PopUp"));     // not at the first start

            // SaveFreeGame resets the engine, so the menu has to be started again to see the save.
            SaveFreeGame(Springfield, 2);
            StartGame();
            Assert.Equal("Continue", Text("Canvas/MainMenu/Continue/Label"));
            Assert.True(Get<Button>("Canvas/MainMenu/Continue").interactable);
        }

        [Fact]
        public void CareerStartsAnUnlockedCityAfterTheDifficulty()
        {
            StartGame();
            Host.Click("Canvas/MainMenu/Career");
            Host.Click("Canvas/CareerModeWindow/Story");
            Transform cards = Host.Find("Canvas/CareerWindow/Viewport/RegularCities").transform;
            // Six cards, one for each of the campaign's six levels.
            Assert.Equal(6, cards.childCount);
            Assert.Equal("Kapolei", Card(0).Find("Name").GetComponent<Text>().text);
            Assert.StartsWith("Kapolei: a city", Card(0).Find("Description").GetComponent<Text>().text);
            Assert.Equal("Download", Card(0).Find("Start/Label").GetComponent<Text>().text);

            // The first press downloads Albuquerque's map; once it is stored, a second press hits
            // the lock.
            Press(Card(1).Find("Start"));          // Albuquerque: downloaded, but locked
            WaitFor(() => !MapDownloader.instance.isRunning);
            Press(Card(1).Find("Start"));
            Assert.Equal("This city is locked. Finish the previous city first.", Text("Canvas/CanvasOverlay/PopUp/Message"));
            Host.Click("Canvas/CanvasOverlay/PopUp/OK");

            Press(Card(0).Find("Start"));          // Kapolei: downloaded, then started
            WaitFor(() => !MapDownloader.instance.isRunning);
            // The download also writes the small card image.
            Assert.True(File.Exists(Path.Combine(DataPath, "Maps", Kapolei + "BCGsmall.png")));
            Assert.Equal("Start", Card(0).Find("Start/Label").GetComponent<Text>().text);
            Press(Card(0).Find("Start"));
            Assert.NotNull(Host.Find("Canvas/DifficultyWindow"));
            Assert.Null(Host.Find("Canvas/CareerWindow"));

            // The Game scene is registered as a bare object so starting a city only switches
            // scenes and runs no level.
            EngineHost.RegisterScene("Game", () => new GameObject("Level"));
            Host.Click("Canvas/DifficultyWindow/Normal");
            Host.Wait(0.2f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(Kapolei, Preferences.cityID);
            // Normal is difficulty 2.
            Assert.Equal(2f, Preferences.difficulty);
        }

        [Fact]
        public void SingleCityShowsOnlyItsOwnCards()
        {
            StartGame();
            Host.Click("Canvas/MainMenu/Career");
            Host.Click("Canvas/CareerModeWindow/SingleCity");
            Assert.Null(Host.Find("Canvas/CareerWindow/Viewport/RegularCities"));
            Assert.Equal(5, Host.Find("Canvas/CareerWindow/Viewport/SingleCities").transform.childCount);

            // A campaign with no city for single runs: its story cards are not spawned again.
            PlayerProfileManager.profileInstance.campaign.levelList.RemoveRange(1, 5);
            PlayerProfileManager.profileInstance.Save();
            StartGame();
            foreach (string mode in new[] { "Story", "SingleCity", "Story" })
            {
                Host.Key("Escape");
                Host.Click("Canvas/MainMenu/Career");
                Host.Click("Canvas/CareerModeWindow/" + mode);
            }
            Assert.Equal(1, Host.Find("Canvas/CareerWindow/Viewport/RegularCities").transform.childCount);
        }

        [Fact]
        public void PortraitCareerAndFreeGameRunAndTheBackKeyClosesThem()
        {
            StoreMap(Springfield);
            StartGame();
            // The orientation is switched back at the end.
            Host.Click("Canvas/OrientationButton");
            Host.Click("Canvas/Portrait/careerButtonMobile");
            Host.Key("Escape");
            Assert.Null(Host.Find("Canvas/careerModeMobileWindow"));
            Host.Click("Canvas/Portrait/careerButtonMobile");
            Host.Click("Canvas/careerModeMobileWindow/Story");
            Assert.Equal("Download", Text("Canvas/careerWindowMobile/Viewport/RegularCities/CityCard/Start/Label"));
            Host.Key("Escape");
            Assert.Null(Host.Find("Canvas/careerWindowMobile"));

            Host.Click("Canvas/Portrait/freeGameButtonMobile");
            Host.Hover("Canvas/freeGameMobileWindow/Cities/CityTag");
            Assert.Equal("Springfield", Text("Canvas/freeGameMobileWindow/CityImage/CityName"));
            Host.Hover("Canvas/freeGameMobileWindow/Cities/CityTag");
            Assert.NotNull(Host.Find("Canvas/DifficultyWindow"));
            Host.Click("Canvas/OrientationButton");
        }

        [Fact]
        public void FreeGameListsTheStoredMapsAndDeletesOne()
        {
            StoreMap(Springfield);
            StoreMap(Riverton);
            // With no small image, the city is still listed.
            File.Delete(Path.Combine(DataPath, "Maps", Springfield + "BCGsmall.png"));   // its small image not made yet
            SaveFreeGame(Riverton, 3);
            StartGame();
            Host.Click("Canvas/MainMenu/FreeGame");
            Transform tags = Host.Find("Canvas/FreeGameWindow/Cities").transform;
            Assert.Equal(new[] { "Riverton", "Springfield" }, Enumerable.Range(0, 2).Select(i => tags.GetChild(i).Find("Name").GetComponent<Text>().text));

            Press(tags.GetChild(0).Find("CloseButton"));
            // Removing a city deletes both its map and its free-game save.
            Assert.Equal("Remove Riverton and its saved game?", Text("Canvas/CanvasOverlay/PopUp/Message"));
            Host.Click("Canvas/CanvasOverlay/PopUp/OK");
            Assert.Equal(1, tags.childCount);
            Assert.False(File.Exists(Path.Combine(DataPath, "Maps", Riverton + ".xml")));
            Assert.False(File.Exists(Path.Combine(DataPath, "FreeGames", Riverton + ".xml")));

            EngineHost.RegisterScene("Game", () => new GameObject("Level"));
            // Two hovers are needed: the first shows the city, the second opens the difficulty
            // choice.
            Host.Hover("Canvas/FreeGameWindow/Cities/CityTag");   // the first tap shows the city, the second starts it
            Assert.Equal("Springfield", Text("Canvas/FreeGameWindow/CityImage/CityName"));
            Host.Hover("Canvas/FreeGameWindow/Cities/CityTag");
            Host.Click("Canvas/DifficultyWindow/Easy");
            Host.Wait(0.2f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(Springfield, Preferences.cityID);
        }

        [Fact]
        public void ContinueStartsTheLastCityOrOffersItsMap()
        {
            StoreMap(Springfield);
            SaveFreeGame(Springfield, 2);
            StartGame();
            EngineHost.RegisterScene("Game", () => new GameObject("Level"));
            Host.Click("Canvas/MainMenu/Continue");
            Host.Wait(0.2f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(Springfield, Preferences.cityID);

            string map = Path.Combine(DataPath, "Maps", Springfield + ".xml");
            string current = File.ReadAllText(map);
            File.Delete(map);
            StartGame();
            Host.Click("Canvas/MainMenu/Continue");
            Host.Wait(0.2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.StartsWith("The map of this city is not on this device.", Text("Canvas/CanvasOverlay/PopUp/Message"));

            // Marking the map 5.2 makes it older than the 5.3 on the map server; after OK the
            // stored file matches the server copy again.
            File.WriteAllText(map, current.Replace("version=\"5.3\"", "version=\"5.2\""));
            StartGame();
            Host.Click("Canvas/MainMenu/Continue");
            Assert.Equal("This map is outdated. Download the new version?", Text("Canvas/CanvasOverlay/PopUp/Message"));
            Host.Click("Canvas/CanvasOverlay/PopUp/OK");
            WaitFor(() => !MapDownloader.instance.isRunning);
            Assert.Equal(current, File.ReadAllText(map));
        }

        [Fact]
        public void AnOutdatedFreeGameMapIsUpdatedFromItsTagWhichStays()
        {
            StoreMap(Springfield);
            string map = Path.Combine(DataPath, "Maps", Springfield + ".xml");
            File.WriteAllText(map, File.ReadAllText(map).Replace("version=\"5.3\"", "version=\"5.2\""));
            StartGame();
            Host.Click("Canvas/MainMenu/FreeGame");
            Host.Hover("Canvas/FreeGameWindow/Cities/CityTag");
            Host.Hover("Canvas/FreeGameWindow/Cities/CityTag");
            Host.Click("Canvas/CanvasOverlay/PopUp/OK");
            WaitFor(() => !MapDownloader.instance.isRunning);
            Assert.Contains("version=\"5.3\"", File.ReadAllText(map));
            Assert.Equal("Springfield", Text("Canvas/FreeGameWindow/Cities/CityTag/Name"));
        }

        [Fact]
        public void OptionsKeepTutorialSizeAndLanguage()
        {
            StoreMap(Riverton);
            StartGame();
            Host.Click("Canvas/MainMenu/Options");
            Host.Click("Canvas/CanvasOverlay/OptionsWindow/ShowTutorial");
            Assert.Equal(1, PlayerPrefs.GetInt("showTutorial"));
            Assert.True(Get<Button>("Canvas/MainMenu/Continue").interactable);

            Host.Click("Canvas/CanvasOverlay/OptionsWindow/Big");
            Assert.Equal((int)ScaleHelper.SCALE.BIG, PlayerPrefs.GetInt("objectsScale"));
            // The chosen size button takes this colour.
            Assert.Equal(new Color(0.29f, 0.067f, 0.086f), Get<Button>("Canvas/CanvasOverlay/OptionsWindow/Big").colors.normalColor);

            Transform languages = Host.Find("Canvas/CanvasOverlay/OptionsWindow/LanguagePanel/LanguageList").transform;
            Assert.Equal("Polski", languages.GetChild(1).GetComponentInChildren<Text>().text);
            Press(languages.GetChild(1));
            Assert.Equal("Polski", Text("Canvas/CanvasOverlay/OptionsWindow/Language/ActualLanguage"));
            Assert.Equal("Kariera", Text("Canvas/MainMenu/Career/Label"));
            Assert.Equal("Rozpocznij samouczek", Text("Canvas/MainMenu/Continue/Label"));
            Host.Click("Canvas/MainMenu/FreeGame");
            // City names follow the chosen language as well.
            Assert.Equal("Rzeczyca", Text("Canvas/FreeGameWindow/Cities/CityTag/Name"));

            StartGame();
            Assert.Equal("Kariera", Text("Canvas/MainMenu/Career/Label"));
            Host.Click("Canvas/MainMenu/Options");
            Assert.True(Get<Toggle>("Canvas/CanvasOverlay/OptionsWindow/ShowTutorial").isOn);
        }

        [Fact]
        public void CreditsScrollToTheirEnd()
        {
            StartGame();
            Host.Click("Canvas/MainMenu/Credits");
            Assert.NotNull(Host.Find("Canvas/CreditsWindow"));
            ScrollRect credits = Get<ScrollRect>("Canvas/CreditsWindow/Credits");
            // About halfway after 10 s and at the end after 21 s.
            Host.Wait(10f);
            Assert.InRange(credits.verticalNormalizedPosition, 0.4f, 0.6f);
            Host.Wait(11f);
            Assert.InRange(credits.verticalNormalizedPosition, 0f, 1e-5f);
        }

        [Fact]
        public void ExtensionsShowNothingBoughtAndKeepAddOnsHidden()
        {
            StartGame();
            Host.Click("Canvas/MainMenu/Extensions");
            Host.Wait(0.2f);
            foreach (string addOn in new[] { "FirstResponse", "SpecialResources", "EveryLifeMatters", "SearchAndRescue" })
            {
                Assert.Equal("Buy", Text("Canvas/ExtensionsWindow/" + addOn + "/Buy/Label"));
                Assert.Null(Host.Find("Canvas/ExtensionsWindow/" + addOn + "/Active"));
            }
            Host.Click("Canvas/ExtensionsWindow/EveryLifeMatters/Buy");
            Assert.Equal("The purchase could not be made.", Text("Canvas/CanvasOverlay/PopUp/Message"));
            Assert.DoesNotContain("+", Text("Canvas/MainMenu/Version"));
            Assert.Null(Host.Find("Canvas/MainMenu/Extensions/New"));
            // The failed purchase leaves the campaign at its six levels.
            Assert.Equal(6, PlayerProfileManager.profileInstance.campaign.levelList.Count);
        }

        [Fact]
        public void FirstRunOffersTheLocatedCityAndDownloadsIt()
        {
            // The only test here with the network on, so the menu can locate the city and download
            // it.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            StartGame();
            WaitFor(() => Host.Find("Canvas/CanvasOverlay/PopUp") != null);
            Assert.Equal("It looks like you are in Springfield. Download this city?", Text("Canvas/CanvasOverlay/PopUp/Message"));
            Host.Click("Canvas/CanvasOverlay/PopUp/OK");
            WaitFor(() => !MapDownloader.instance.isRunning);
            foreach (string file in new[] { ".xml", "BCG.png", "BCGbig.png", "BCGsmall.png" })
                Assert.True(File.Exists(Path.Combine(DataPath, "Maps", Springfield + file)));
            Assert.NotNull(Host.Find("Canvas/FreeGameWindow"));
            Assert.Equal("Springfield", Text("Canvas/FreeGameWindow/Cities/CityTag/Name"));
        }

        [Fact]
        public void ProfileIsMadeOnFirstStartAndKeepsAnUnlockedCity()
        {
            StartGame();
            string profile = File.ReadAllText(Path.Combine(DataPath, "PlayerProfile.xml"));
            // A new profile opens the campaign with its first city unlocked and the second locked.
            Assert.Contains("<cityId>" + Albuquerque + "</cityId>", profile);
            Assert.False(PlayerProfileManager.profileInstance.campaign.levelList[0].locked);
            Assert.True(PlayerProfileManager.profileInstance.campaign.levelList[1].locked);

            Host.Click("Canvas/MainMenu/Career");
            Host.Click("Canvas/CareerModeWindow/Story");
            Press(Card(1).Find("Unlock"));
            StartGame();
            Assert.False(PlayerProfileManager.profileInstance.campaign.levelList[1].locked);
            StoreMap(Albuquerque);
            Host.Click("Canvas/MainMenu/Career");
            Host.Click("Canvas/CareerModeWindow/Story");
            Press(Card(1).Find("Start"));
            Assert.NotNull(Host.Find("Canvas/DifficultyWindow"));
        }

        /// <summary>
        /// Frames until the condition holds (at most 2 s of game time), giving the machine time for the
        /// background file reads of WWW, then one more for the game to act on it.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            // The real-time sleep lets background file reads finish; frames alone do not wait for
            // them.
            for (int i = 0; i < 60 && !done(); i++)
            {
                Thread.Sleep(20);
                EngineHost.Frame();
            }
            // One more frame so the game acts on the finished condition.
            EngineHost.Frame();
        }

        static Transform Card(int index)
        {
            return Host.Find("Canvas/CareerWindow/Viewport/RegularCities").transform.GetChild(index);
        }

        static T Get<T>(string path) where T : Component
        {
            return Host.Find(path).GetComponent<T>();
        }

        static string Text(string path)
        {
            return Get<Text>(path).text;
        }

        /// <summary>A press on a button among same-named ones, as Host.Click does by path.</summary>
        static void Press(Transform button)
        {
            Button b = button.GetComponent<Button>();
            // A press on a button that is not interactable does nothing, as with a real click; the
            // frame lets the handlers run.
            if (b.interactable) b.onClick.Invoke();
            EngineHost.Frame();
        }

        /// <summary>A map as a download would have stored it: copied from the map server stand-in.</summary>
        void StoreMap(string cityId)
        {
            string maps = Path.Combine(DataPath, "Maps");
            Directory.CreateDirectory(maps);
            foreach (string file in Directory.GetFiles(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps"), cityId + "*"))
                File.Copy(file, Path.Combine(maps, Path.GetFileName(file)), true);
        }

        /// <summary>A free game as the game scene saves it, and the menu's note of the last city.</summary>
        void SaveFreeGame(string cityId, int difficulty)
        {
            Directory.CreateDirectory(Path.Combine(DataPath, "FreeGames"));
            File.WriteAllText(Path.Combine(DataPath, "FreeGames", cityId + ".xml"), "<LevelData><difficulty>" + difficulty + "</difficulty></LevelData>");
            // The prefs for the last city are written after the engine reset.
            EngineHost.Reset(Host.SourceFolder(), DataPath);
            PlayerPrefs.SetString("lastCityID", cityId);
            PlayerPrefs.SetInt("isCareerMode", 0);
        }
    }
}
