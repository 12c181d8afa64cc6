/*
 * Drives the Game scene through the Host harness to check a duty from its start to its calls: the
 * clock and its speed buttons, calls ringing on the level's plan, the caller's dialogue and
 * answers, locating an incident, calls left unanswered, and the reports tab. Each test first runs
 * StartDuty, which opens city 100001 as a free game, turns random incidents off, plans the given
 * conversations and clicks the top panel's start button. The waiting helpers poll the new-call
 * button or the answer buttons in one-second steps with an upper bound, so a slow game ends in a
 * failed assert rather than a hung test.
 */
using System.IO;
using System.Linq;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DutyTests : GameTest
    {
        const string Window = "Canvas/ReportWindows/ReportWindow";
        /// <summary>
        /// Answer is the first answer button of the first report window; Answers is the same tail,
        /// to be appended to another window's path such as Window + "[1]" for the second window of
        /// that name.
        /// </summary>
        const string Answer = Window + "/TalkDetailsPanel/OptionsView/Options/TalkButton";
        const string Answers = "/TalkDetailsPanel/OptionsView/Options/TalkButton";
        /// <summary>
        /// The cards container only exists while the reports tab is open; the tab test checks it is
        /// gone once the tab closes.
        /// </summary>
        const string Cards = "Canvas/ReportsTab/Tabs/View/Container";

        /// <summary>
        /// Read anew on each use, so after a scene load it gives the manager that is current then.
        /// </summary>
        GameManager gm => GameManager.instance;

        /// <summary>
        /// A free game in the sample city whose first duty plans the given calls (a call every 20 s,
        /// the first after 10 s), started from the top panel.
        /// </summary>
        void StartDuty(params string[] calls)
        {
            StartGame();
            // DataPath is new for each test, so this copy without overwrite never meets an
            // existing file.
            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", "100001.xml"), Path.Combine(DataPath, "Maps", "100001.xml"));
            LevelData.isCareer = false;
            // A free game, no call under test (the console's).
            Preferences.currentScenario = null;
            Preferences.testConversation = string.Empty;
            // The Game scene's settings object reads the city from the stored settings.
            PlayerPrefs.SetString("cityID", "100001");
            // The level loads during the following one-second wait; levelData is only changed
            // after it.
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            gm.levelData.callTimesMin = 20;
            gm.levelData.callTimesMax = 21;
            // No random incidents: only the planned calls.
            gm.levelData.reportsNullPopulatities = true;
            // With no names given, nothing is planned, which is the state the clock test uses.
            for (int i = 0; i < calls.Length; i++)
                gm.levelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec(calls[i], 0, i));
            Host.Click("Canvas/TopPanel/StartDuty");
            // Half a second lets the duty start before the test looks at the HUD.
            Host.Wait(0.5f);
        }

        void WaitForCall()
        {
            // Stops once a conversation is set and the button shows, or after 30 seconds; in that
            // case the caller's next click or assert is what fails.
            for (int i = 0; i < 30 && (gm.newCallButton.conversation == null || gm.newCallButton.hidden); i++)
                Host.Wait(1f);
        }

        /// <summary>Waits until the caller's line has typed out and the answers show.</summary>
        void WaitForAnswers(string window = Window)
        {
            // The answer buttons only exist once the line has typed out, so their presence is the
            // signal, waited for at most 60 seconds.
            for (int i = 0; i < 60 && Host.Find(window + Answers) == null; i++)
                Host.Wait(1f);
        }

        /// <summary>Answers the ringing call (its window the given one) and asks where the caller is.</summary>
        void AnswerAndLocate(string window = Window)
        {
            WaitForCall();
            Host.Click("Canvas/NewCall");
            WaitForAnswers(window);
            // In the gen10 dialogue the first answer is the location question, as the dialogue
            // test shows; the second wait lets the caller's reply type out.
            Host.Click(window + Answers);
            WaitForAnswers(window);
        }

        [Fact]
        public void TheDutyStartsAndItsClockRunsAtTheChosenSpeedWhoseButtonIsLit()
        {
            StartDuty();
            Assert.True(gm.dutyMode);
            // Starting the duty removes both the start button and the management UI.
            Assert.Null(Host.Find("Canvas/TopPanel/StartDuty"));
            Assert.Null(Host.Find("UIRoot (Management)"));
            float start = gm.timeLeft;
            Host.Click("Canvas/TimeControl/Pause");
            Host.Wait(2f);
            Assert.True(gm.IsGamePaused());
            // While paused, two real seconds leave timeLeft exactly where it was.
            Assert.Equal(start, gm.timeLeft);
            Host.Click("Canvas/TimeControl/Fast");
            // Only the button whose graphic has its highlighted colour counts as lit, here Fast
            // alone.
            Assert.Equal(new[] { false, false, true }, new[] { "Pause", "Play", "Fast" }.Select(Lit));
            Host.Wait(2f);
            // Two seconds at Fast take about 6 s off the clock, so Fast runs at three times the
            // normal speed (2 × 3 = 6, ±0.2).
            Assert.InRange(gm.timeLeft, start - 6.2f, start - 5.8f);
            Host.Click("Canvas/TimeControl/Play");
            Host.Wait(1f);
            // One more second at Play takes about 1 s more: 6 + 1 = 7 in all.
            Assert.InRange(gm.timeLeft, start - 7.2f, start - 6.8f);
            Assert.Contains("07:52", Host.Show("Canvas/TopPanel/Clock"));
        }

        static bool Lit(string button)
        {
            TimeButton time = Host.Find("Canvas/TimeControl/" + button).GetComponent<TimeButton>();
            // A button is lit when its target graphic's colour equals the highlighted colour of
            // its own colour block.
            return time.targetGraphic.color == time.colors.highlightedColor;
        }

        [Fact]
        public void ACallRingsOnTheLevelsPlan()
        {
            StartDuty("gen10");
            // At 9 s nothing rings yet; by 11 s the first call, planned for 10 s, must be showing.
            Host.Wait(9f);
            Assert.Null(gm.newCallButton.conversation);
            Host.Wait(2f);
            Assert.False(gm.newCallButton.hidden);
            Assert.Equal("gen10", gm.newCallButton.conversation.id);
            // A ringing call already counts as a rolling conversation.
            Assert.True(gm.isRollingConversation());
        }

        [Fact]
        public void TheCallerTalksAndTheAnswersFollowTheDialogue()
        {
            StartDuty("gen10");
            WaitForCall();
            Host.Click("Canvas/NewCall");
            Host.Wait(6f);    // both lines typed out at their letters' pace
            string window = Host.Show(Window);
            Assert.Contains("MEDICAL EMERGENCY", window);
            Assert.Contains("- Someone is hurt here and needs a doctor.", window);
            Assert.Contains("[Where are you?]", window);
            Assert.Contains("[What happened?]", window);
            Host.Click(Answer);
            WaitForAnswers();
            window = Host.Show(Window);
            Assert.Contains("- Where are you?", window);
            // A chosen answer moves into the transcript as a "- " line and leaves the bracketed
            // options.
            Assert.DoesNotContain("[Where are you?]", window);
            Assert.Contains("[Help is on the way.]", window);
            Host.Click(Answer);
            WaitForAnswers();
            Assert.Contains("- A person is lying on the ground and bleeding.", Host.Show(Window));
            Host.Click(Answer);
            // After the last answer the call plays out to its end within 15 seconds.
            Host.Wait(15f);
            Assert.Contains("- Call ended -", Host.Show(Window));
            Assert.NotNull(Host.Find(Window + "/Close"));
            Assert.False(gm.isRollingConversation());
            // Once the call has ended, time runs at normal speed again.
            Assert.Equal(1f, gm.getTimeMultiplier());
            // Going through the whole dialogue gives this report a final opinion of 5.
            Assert.Equal(5f, gm.newCallButton.conversation.reportInstance.finalOpinion);
        }

        [Fact]
        public void AnAnswerOverAHundredLettersIsCutAtTheFirstWordEndPastSeventy()
        {
            StartDuty("gen10");
            // The question has 94 letters; with " Please tell me." the braced answer text has 110,
            // which is over the limit of a hundred.
            string question = "Is anyone else hurt, is there any danger to you, and can you see who did this to the man, sir?";
            // The braced part is the answer text, which the assert below reads back in brackets;
            // the text after it is the line spoken.
            gm.levelData.scenarioConversations.conversations[0].elements["what"].text = "{" + question + " Please tell me.}" + question;
            WaitForCall();
            Host.Click("Canvas/NewCall");
            WaitForAnswers();
            // Worked example: "who" ends at letter 68, under seventy, and "did" ends at 72, so the
            // text is cut after "did" and " [...]" is added.
            Assert.Contains("\"[Is anyone else hurt, is there any danger to you, and can you see who did [...]\"", Host.Show(Window));
        }

        [Fact]
        public void TheLocationPutsTheMarkerOnTheMapAndTheCardInTheReportsTab()
        {
            StartDuty("gen10");
            AnswerAndLocate();
            ReportInstance ri = gm.newCallButton.conversation.reportInstance;
            Transform marker = ri.eventScene.reportBase.transform;
            Assert.True(marker.gameObject.activeInHierarchy);
            // The marker is put under the map's report node at the map position given by the
            // report's latitude and longitude.
            Assert.Equal(gm.cityData.map.ReportNode, marker.parent);
            Assert.Equal(gm.latLonToVect(ri.lat, ri.lon), marker.localPosition);
            Assert.Contains("address: \"" + ri.address + "\"", Host.Show(Window + "/Content/Address"));
            string details = Host.Show(Window + "/Content/Details");
            Assert.Contains("Medical assistance", details);
            // The details name only the services this incident asks for: medical help and no
            // police.
            Assert.DoesNotContain("Police", details);
            Assert.Contains("MEDICAL EMERGENCY", Host.Show(Cards));
        }

        [Fact]
        public void ACallNotAnsweredInTimeFailsAndCostsOpinion()
        {
            // Call "53" is never clicked; after it shows, 10.5 more seconds pass before the
            // checks.
            StartDuty("53");
            WaitForCall();
            Host.Wait(10.5f);
            Assert.True(gm.newCallButton.hidden);
            Assert.False(gm.isRollingConversation());
            ReportInstance ri = gm.newCallButton.conversation.reportInstance;
            // An unanswered call is taken off into the removed reports with NOREACTION, costing
            // 2.5 of opinion, where the hang-up test below costs 5.
            Assert.Contains(ri, gm.levelData.statistics.removedReports);
            Assert.Equal(ReportInstance.ResolveType.NOREACTION, ri.wayResolved);
            Assert.Contains("-2.5", Host.Show("Canvas/InfoPanel"));
        }

        [Fact]
        public void ACallerLeftWithoutAnAnswerHangsUpAndCostsOpinion()
        {
            StartDuty("gen10");
            WaitForCall();
            Host.Click("Canvas/NewCall");
            WaitForAnswers();
            // With the answers shown but none chosen, the caller hangs up within 20 seconds.
            Host.Wait(20f);
            Assert.Equal(ReportInstance.ResolveType.TIMEOUT, gm.newCallButton.conversation.reportInstance.wayResolved);
            Assert.Equal(-5f, gm.levelData.statistics.reputation);
            // After the hang-up the report window is gone.
            Assert.Null(Host.Find(Window));
        }

        [Fact]
        public void TheReportsTabListsTheIncidentsInOrderOpensTheirWindowsAndCloses()
        {
            StartDuty("gen10", "53");
            AnswerAndLocate();
            ReportInstance first = gm.newCallButton.conversation.reportInstance;
            // The second answer button is chosen here, and again on the second call below.
            Host.Click(Window + Answers + "[1]");
            Host.Wait(10f);
            Host.Click(Window + "/Close");
            // The second call's window is addressed as the second sibling named ReportWindow.
            AnswerAndLocate(Window + "[1]");
            Host.Click(Window + "[1]" + Answers + "[1]");
            Host.Wait(10f);
            Host.Click(Window + "[1]/Close");
            Assert.Null(Host.Find(Window));
            Host.Click("Canvas/ReportsTab/Open");
            Host.Wait(0.5f);
            string cards = Host.Show(Cards);
            // Cards come in the order the incidents arrived: the first call's card before the
            // second's.
            Assert.True(cards.IndexOf("MEDICAL EMERGENCY") < cards.IndexOf("DISTURBANCE"));
            Assert.Contains("No: \"" + gm.reportList.Count + "\"", cards);
            // Card positions follow reportList, so the first incident's index there selects its
            // card.
            Host.Click(Cards + "/ReportPanel[" + gm.reportList.IndexOf(first.eventScene.reportBase) + "]");
            Assert.Contains("MEDICAL EMERGENCY", Host.Show(Window + "/Title"));
            // The Reports header button closes the tab, which leaves the Open button behind.
            Host.Click("Canvas/ReportsTab/HeaderButtons/Reports");
            Host.Wait(0.5f);
            Assert.Null(Host.Find(Cards));
            Assert.NotNull(Host.Find("Canvas/ReportsTab/Open"));

            // An incident taken off while the tab slides shut: the tab still comes to rest.
            Host.Click("Canvas/ReportsTab/Open");
            Host.Wait(0.5f);
            Host.Click("Canvas/ReportsTab/HeaderButtons/Reports");
            // The first incident is destroyed while the tab is sliding shut.
            gm.DestroyReportBase(first.eventScene.reportBase);
            Host.Wait(0.5f);
            // A local position of zero is the tab's resting place.
            Assert.Equal(Vector3.zero, Host.Find("Canvas/ReportsTab").transform.localPosition);
        }
    }
}
