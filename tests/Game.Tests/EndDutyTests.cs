/*
 * Checks what happens at and around a duty's end: open incidents failing and the summary, winning
 * or losing a career city, scenario events logged by the level or started from the console, the
 * tutorial, and experience kept in the profile. Command types a line into the game's console,
 * which the back-quote key opens and closes, and is used to shorten duties, add incidents, start
 * calls and events, and end a duty. StartDuty opens a free-game city through the base class,
 * optionally logs a scenario event first, sets the duty length and starts it. PlayCampaignCity
 * goes through the menu's career windows instead and returns the summary text once the
 * three-second duty has run out. Tests that change static preferences or add-on ownership reset
 * them before they finish.
 */
using System.IO;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EndDutyTests : GameTest
    {
        const string Summary = "Canvas/DutySummary";
        /// <summary>
        /// The prefix ends in a slash so control names can be appended to it.
        /// </summary>
        const string Console = "Console/Canvas/ConsolePanel/InputPanel/";

        GameManager gm => GameManager.instance;

        /// <summary>A command typed into the game's console (opened and closed with the back quote).</summary>
        void Command(string line)
        {
            // The same key that opens the console closes it after the line is sent, so each
            // command leaves the console shut.
            Host.Key("BackQuote");
            Host.Type(Console + "InputField", line);
            Host.Click(Console + "Button");
            Host.Key("BackQuote");
        }

        /// <summary>The city opened, the duty made short in the console, then started.</summary>
        void StartDuty(float seconds = 5f, string scenarioEvent = null)
        {
            OpenCity("100001");
            if (scenarioEvent != null)
                gm.levelData.eventsLog.Add(new EventLog(scenarioEvent, 0));
            // The duty lasts the given number of seconds: 5 by default, 100 or 300 for the event
            // tests.
            Command("setdutytime " + seconds);
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
        }

        [Fact]
        public void WhenTheClockRunsOutTheOpenIncidentsFailTheSummaryShowsAndTheNextDutyBeginsFromManagement()
        {
            StartDuty();
            // An ATM incident is added so that one incident is still open when the clock runs out.
            Command("addrep atm");
            int cash = gm.levelData.cash;
            // Six seconds are more than the five-second duty, so it has ended by the checks.
            Host.Wait(6f);
            Assert.False(gm.dutyMode);
            Assert.Empty(gm.queuedReportsList);
            string summary = Host.Show(Summary);
            var failed = gm.levelData.statistics.removedReports;
            // Incidents still open at the end are counted as removed with UNHANDLED.
            Assert.Contains(failed, r => r.ofType.id == "rep_atm" && r.wayResolved == ReportInstance.ResolveType.UNHANDLED);
            Assert.Contains("Failed: " + failed.Count, summary);
            Assert.Contains("Resolved: 0", summary);
            // At the end of the duty the day's income is added to the cash noted before the wait.
            Assert.Equal(cash + gm.getDayIncome(), gm.levelData.cash);
            // The count of duties done is read back from the save file, not from memory.
            Assert.Equal(1, LevelData.Load(LevelData.getSavePath("100001")).globalStatistics.dutiesDone);
            Host.Click(Summary + "/Next");
            Assert.Null(Host.Find(Summary));
            Assert.NotNull(Host.Find("Canvas/TopPanel/StartDuty"));
            // Next clears the finished duty's statistics before the next one.
            Assert.Empty(gm.levelData.statistics.removedReports);
        }
    
        /// <summary>The menu on a fresh profile, the first two campaign cities' maps stored.</summary>
        void StartWithMaps()
        {
            StartGame();
            foreach (string city in new[] { "150921582", "151364049" })
            {
                string maps = Path.Combine(DataPath, "Maps");
                Directory.CreateDirectory(maps);
                // Every map file whose name starts with the city id is copied; overwrite is
                // allowed, so running it twice does not throw.
                foreach (string file in Directory.GetFiles(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps"), city + "*"))
                    File.Copy(file, Path.Combine(maps, Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// The first campaign city (Kapolei) started from the menu's career window, made a one-duty
        /// city, and its duty played with the given console commands to its end.
        /// </summary>
        string PlayCampaignCity(System.Action<LevelData> setUp, params string[] commands)
        {
            StartWithMaps();
            Host.Click("Canvas/MainMenu/Career");
            Host.Click("Canvas/CareerModeWindow/Story");
            // The first city's Start button is invoked through its click event on the career
            // window's first entry.
            Host.Find("Canvas/CareerWindow/Viewport/RegularCities").transform.GetChild(0).Find("Start").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Host.Click("Canvas/DifficultyWindow/Normal");
            Host.Wait(1f);
            Command("setdutytime 3");
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
            // Set once the duty has started, so this very duty is also the city's last.
            gm.levelData.endCityAfterDuties = 1;
            setUp?.Invoke(gm.levelData);
            foreach (string command in commands)
                Command(command);
            // Three seconds, the duty's length, bring up the summary.
            Host.Wait(3f);
            return Host.Show(Summary);
        }

        [Fact]
        public void AWonCareerCityOpensTheNextOneWhichTheMenuThenShows()
        {
            // Two reputation commands win this city; the lost test below types none in one case,
            // and in the other a required call fails despite them.
            Assert.Contains("City completed", PlayCampaignCity(null, "reputation", "reputation"));
            // Winning unlocks the second campaign city.
            Assert.False(PlayerProfileManager.profileInstance.campaign.levelList[1].locked);
            Host.Click(Summary + "/Next");
            Host.Wait(1f);
            Assert.NotNull(Host.Find("Canvas/CareerWindow"));
            // Once the menu has shown the unlocked city, it no longer asks to show it.
            Assert.False(ScenarioManager.canShowUnlockedCity);
            StartGame();
            // After a fresh start the unlock is still there, so it was kept in the stored profile.
            Assert.False(PlayerProfileManager.profileInstance.campaign.levelList[1].locked);
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ACityIsLostBelowItsReputationGoalOrWhenARequiredCallFails(bool requiredCall)
        {
            string summary = !requiredCall ? PlayCampaignCity(null) : PlayCampaignCity(level =>
            {
                // Call 97 is made a required call and rung from the console, where nothing answers
                // it, so it fails.
                level.endConditions.necessaryCalls.Add("97");
                level.endConditions.requiredCallsNumber = 1;
            }, "reputation", "reputation", "startcall 97");
            Preferences.testConversation = string.Empty;    // the console's test call is kept for the run
            Assert.Contains("City lost", summary);
            // A lost city leaves the second city locked.
            Assert.True(PlayerProfileManager.profileInstance.campaign.levelList[1].locked);
            Assert.False(ScenarioManager.canShowUnlockedCity);
        }
    
        [Fact]
        public void ALevelsEventRunsOnItsDutyTheEarthquakeShakesAndBringsItsIncidents()
        {
            StartDuty(100f, "event_earthq");
            Assert.IsType<ScenarioEventEarthquake>(gm.levelData.scenarioEvent);
            // In 70 seconds of a 100-second duty the quake starts and its incidents are queued.
            Host.Wait(70f);
            AudioSource sound = Assets.Scripts.GameLogic.ScenarioEventBehaviour.instance.GetComponent<AudioSource>();
            Assert.Equal("earthquake2", sound.clip.name);
            string[] quake = { "rep_collhouse", "rep_water", "rep_trapped", "rep_roaddamage" };
            // Five queued incidents of the four earthquake types are expected.
            Assert.Equal(5, gm.queuedReportsList.FindAll(r => System.Array.IndexOf(quake, r.ofType.id) >= 0).Count);
        }

        [Fact]
        public void TheBombThreatRingsAgainUntilAnsweredAndNothingExplodesMeanwhile()
        {
            StartDuty(100f, "event_wa");
            Host.Wait(8f);
            // The first bomb-threat call rings at 8 s and is still the call 12 seconds later,
            // showing, since nothing answers it.
            Assert.Equal("wa_b1", gm.newCallButton.conversation.id);
            Host.Wait(12f);
            Assert.Equal("wa_b1", gm.newCallButton.conversation.id);
            Assert.False(gm.newCallButton.hidden);
            // No clip is set on the event's audio source, so nothing has exploded.
            Assert.Null(Assets.Scripts.GameLogic.ScenarioEventBehaviour.instance.GetComponent<AudioSource>().clip);
        }
    
        [Fact]
        public void TheBigFiresSupportCallComesAMinuteAfterTheFireworksWhileTheMegafireBurns()
        {
            StartDuty(300f, "event_bigfire");
            Host.Wait(25f);
            // The fireworks call rings within 25 seconds of the duty's start.
            Assert.Equal("det1fireworks", gm.newCallButton.conversation.id);
            // The tipster's two calls ring out unanswered, the fireworks start the megafire.
            Host.Wait(100f);
            // After 100 more seconds the support call is among the unlocalized calls.
            Assert.Contains(gm.unlocalizedCalls, call => call.id == "det6support");
        }

        [Fact]
        public void TheConsoleStartsAnEventTheLevelDoesNotLogAndItsCallsRingButNotAnUnownedAddOnsEvent()
        {
            StartDuty(100f);
            Command("startevent concert");    // an add-on's city's event, the add-on not owned
            // The event of an add-on that is not owned does not start.
            Assert.Null(gm.levelData.scenarioEvent);
            Command("startevent wa");
            Host.Wait(8f);
            Assert.Equal("wa_b1", gm.newCallButton.conversation.id);
        }

        [Fact]
        public void AnOwnedAddOnsRiotFromTheConsoleBringsItsProtestAndItsCallsRing()
        {
            // The add-on is marked owned only for this test; the finally block takes ownership
            // back even if an assert fails.
            UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters");
            try
            {
                StartDuty(100f);
                Command("startevent riot");
                Host.Wait(11f);
                Assert.Contains(gm.reportList, r => r.reportInstance.ofType.id == "protest");
                // The null-conditional keeps a missing call as a failed assert rather than an
                // exception.
                Assert.Equal("bos3polbeat", gm.newCallButton.conversation?.id);
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters", false);
            }
        }

        [Fact]
        public void ANewPlayersTutorialFollowsTheCallAndItsOwnSearchToItsEnd()
        {
            Preferences.cityID = "150921582";    // a fresh run's city: the tutorial's
            StartWithMaps();
            Host.Click("Canvas/MainMenu/Options");
            // The options window's switch turns the tutorial on for this run.
            Host.Click("Canvas/CanvasOverlay/OptionsWindow/ShowTutorial");
            Host.Click("Canvas/MainMenu/Continue");
            Host.Click("Canvas/DifficultyWindow/Normal");
            Host.Wait(1f);
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
            // Starting the duty puts the tutorial in its CALL phase.
            Assert.Equal(TutorialManager.TUTORIAL_PHASE.CALL, TutorialManager.instance.state);
            Assert.Contains("Tap the phone", Host.Show("Canvas/Tutorial"));
            for (int i = 0; i < 60 && (gm.newCallButton.conversation == null || gm.newCallButton.hidden); i++)
                Host.Wait(1f);
            Host.Click("Canvas/NewCall");
            for (int i = 0; i < 60 && TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.CALL; i++)
                Host.Wait(1f);
            Assert.Contains("Talk to the caller", Host.Show("Canvas/Tutorial"));
            // The first answer is clicked whenever one shows, until the tutorial leaves its
            // conversation phase or 120 seconds pass.
            for (int i = 0; i < 120 && TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.CONVERSATION; i++)
            {
                Transform answer = Host.Find("Canvas/ReportWindows/ReportWindow/TalkDetailsPanel/OptionsView/Options/TalkButton")?.transform;
                if (answer != null)
                    Host.Click("Canvas/ReportWindows/ReportWindow/TalkDetailsPanel/OptionsView/Options/TalkButton");
                Host.Wait(1f);
            }
            Assert.Contains("send it to the marker", Host.Show("Canvas/Tutorial"));
            // Finishing the conversation does not yet mark the tutorial passed; the search is
            // still to come.
            Assert.False(PlayerProfileManager.profileInstance.tutorialPassed);
            Preferences.showTutorial = false;    // the menu's switch is kept for the run

            // On the marker the tutorial's search starts; a first sector is cleared, in a second one the target is found.
            const string units = "Canvas/UnitsTab/Tabs/Units/Viewport/Content/UnitPanel";
            // The tutorial call's marker is the report that has a conversation.
            Vector3 call = System.Linq.Enumerable.First(gm.reportList, r => r.reportInstance.conversation != null).transform.position;
            Host.Click("Canvas/UnitsTab/Open");
            Host.Click(units + "[0]");
            // Unit 0 is sent to the marker with a double tap on it.
            DoubleTap(call);
            for (int i = 0; i < 60 && TutorialManager.instance.state == TutorialManager.TUTORIAL_PHASE.SEND_UNIT_TO_MARKER; i++)
                Host.Wait(1f);
            Assert.Contains("send it into the search area", Host.Show("Canvas/Tutorial"));
            // The search area's sectors come from the report that has a search area panel.
            SearchCollider[] sectors = System.Linq.Enumerable.First(gm.reportList, r => r.searchAreaPanel != null).searchAreaPanel.GetComponentsInChildren<SearchCollider>();
            // Sector 0 is searched first and gives NOTFOUND; sector 8 then finds the target and
            // turns the tutorial OFF.
            foreach (int no in new[] { 0, 8 })
            {
                Host.Click(units + "[1]");
                // Unit 1 is sent to a point offset by (10, −10) from the sector's position.
                DoubleTap(sectors[no].transform.position + new Vector3(10f, -10f, 0f));
                for (int i = 0; i < 90 && TutorialManager.instance.state != (no == 0 ? TutorialManager.TUTORIAL_PHASE.NOTFOUND : TutorialManager.TUTORIAL_PHASE.OFF); i++)
                    Host.Wait(1f);
            }
            Assert.Contains("Well done", Host.Show("Canvas/Tutorial"));
            Assert.True(PlayerProfileManager.profileInstance.tutorialPassed);
            // The search tutorial's completion is stored in PlayerPrefs; the static flag is
            // cleared after it for later tests.
            Assert.Equal(1, PlayerPrefs.GetInt("searchTutorialCompleted"));
            Preferences.searchTutorialCompleted = false;
        }
    
        [Fact]
        public void ResolvedIncidentsGiveThePlayerExperienceKeptInTheProfile()
        {
            OpenCity("100001");
            gm.levelData.callTimesMin = 20;
            gm.levelData.callTimesMax = 21;
            // A single onsite1 call is planned, with call gaps of 20–21 seconds.
            gm.levelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("onsite1", 0, 0));
            Host.Click("Canvas/TopPanel/StartDuty");
            for (int i = 0; i < 30 && gm.newCallButton.conversation == null; i++) Host.Wait(1f);
            Host.Click("Canvas/NewCall");
            const string answers = "Canvas/ReportWindows/ReportWindow/TalkDetailsPanel/OptionsView/Options/TalkButton";
            // Two answers are given, each after waiting up to 60 seconds for the buttons to show.
            for (int k = 0; k < 2; k++)
            {
                for (int i = 0; i < 60 && Host.Find(answers) == null; i++) Host.Wait(1f);
                Host.Click(answers);
            }
            Host.Wait(5f);
            Host.Click("Canvas/UnitsTab/Open");
            var report = System.Linq.Enumerable.First(gm.reportList, r => r.reportInstance.conversation != null);
            // Units 0, 2 and 4 are each selected and sent to the incident's marker.
            foreach (int no in new[] { 0, 2, 4 })
            {
                Host.Click("Canvas/UnitsTab/Tabs/Units/Viewport/Content/UnitPanel[" + no + "]");
                DoubleTap(report.transform.position);
            }
            // Unity's bool conversion of a destroyed object is false, so the loop ends when the
            // resolved incident is removed, or after 150 seconds.
            for (int i = 0; i < 150 && report; i++) Host.Wait(1f);
            // The console's finishd command ends the duty at once.
            Command("finishd");
            Assert.Contains("Resolved: 1", Host.Show(Summary));
            // One resolved incident gives one point of experience, read from the saved profile
            // file.
            Assert.Contains("<experience>1</experience>", File.ReadAllText(Path.Combine(DataPath, "PlayerProfile.xml")));
        }
    }
}
