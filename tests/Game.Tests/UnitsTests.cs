/*
 * Plays a full duty in a sample city through the test host, using clicks, double taps, console
 * commands and timed waits, then inspects GameManager's police and report lists, the level data
 * and the UI tree. Each test opens the city with StartDuty, which can adjust the level data before
 * the duty starts, and most tests then wait for the first generated incident. Units are looked up
 * by squad number, while their cards and map nodes are indexed from zero. Tests that own the
 * add-on or redirect Console output restore that state in finally blocks, so later tests run
 * without it.
 */
using System.Linq;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Police;
using Cyvilin.Report;
using Example;
using Jallator.UIWidgets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UnitsTests : GameTest
    {
        /// <summary>
        /// Prefix of the units tab's card list; a card is addressed by appending UnitPanel[i], with
        /// i counted from zero.
        /// </summary>
        const string Cards = "Canvas/UnitsTab/Tabs/Units/Viewport/Content/";
        GameManager gm => GameManager.instance;

        /// <summary>A free game in the sample city (police station at 0,0, hospital at 198,200, fire station at 198,0), its duty started.</summary>
        void StartDuty(System.Action<LevelData> setUp = null)
        {
            OpenCity("100001");
            // The callback runs after the city is open but before StartDuty is clicked, so any
            // weights, cash or vehicle data it changes apply to the whole duty.
            setUp?.Invoke(gm.levelData);
            Host.Click("Canvas/TopPanel/StartDuty");
            Host.Wait(0.5f);
        }

        /// <summary>
        /// First throws when no unit has that squad number, which fails the test.
        /// </summary>
        PoliceBase Unit(int no) => gm.policeList.First(p => p.squad.squadNo == no);
        /// <summary>
        /// Yields the behaviour state's name, such as GO TO REPORT or PATROL, which the tests
        /// compare as text.
        /// </summary>
        string State(int no) => Unit(no).behaviour.getState().getName();

        /// <summary>Waits until the first random incident is on the map.</summary>
        ReportBase WaitForIncident()
        {
            // Polls once a second for at most 20 seconds; if no incident appears, reading index 0
            // of the still empty list fails the test.
            for (int i = 0; i < 20 && gm.reportList.Count == 0; i++)
                Host.Wait(1f);
            return gm.reportList[0];
        }

        [Fact]
        public void OnDutyEachSquadStandsAtTheIconOfAStationOfItsServiceAndHasACard()
        {
            StartDuty();
            Host.Click("Canvas/UnitsTab/Open");
            string tab = Host.Show("Canvas/UnitsTab");
            // Counts the lines of the tab dump that are exactly UnitPanel, so there must be one
            // card per squad in the level data.
            Assert.Equal(gm.levelData.squads.Count, tab.Split('\n').Count(l => l.Trim() == "UnitPanel"));
            Assert.Contains("number: \"1\"", tab);
            Assert.Contains("seats: \"0 / 1\"", tab);
            Assert.Contains("status: \"READY\"", tab);
            foreach (PoliceBase unit in gm.policeList)
            {
                // Maps the first vehicle's type to a POI key: police stays police, medical becomes
                // hospital, and any other type becomes fire_station. The unit must stand at the
                // first POI under that key.
                string home = unit.squad.vehicles[0].ofType.type == "police" ? "police" : unit.squad.vehicles[0].ofType.type == "medical" ? "hospital" : "fire_station";
                MapPoint station = gm.cityData.POIs[home][0];
                Assert.Equal(gm.latLonToVect(station.lat, station.lon), unit.transform.localPosition);
                // Some ObjectBase in the scene must share the unit's world position, so a station
                // icon sits under each unit.
                Assert.Contains(Object.FindObjectsOfType<ObjectBase>(), icon => icon.transform.position == unit.transform.position);
            }
            string tooltip = Host.Find(Cards + "UnitPanel[0]").GetComponent<TooltipTrigger>().tooltip;
            // The tooltip must begin with the vehicle type name, a speed line, and then the Staff
            // list, whose first entry is the first member's name in upper case.
            Assert.StartsWith(Unit(1).squad.vehicles[0].ofType.name + "\nSpeed: 1\n\nStaff:\n-" + Unit(1).squad.members[0].getName().ToUpper(), tooltip);
        }

        /// <summary>The number of the unit farthest from the incident (its card is the number less one).</summary>
        int Farthest(ReportBase report) => gm.policeList.OrderByDescending(p => Vector2.Distance(p.transform.position, report.transform.position)).First().squad.squadNo;

        /// <summary>
        /// Polls the condition once a second, up to 60 times, and returns quietly on timeout,
        /// leaving the assertions that follow to report the failure.
        /// </summary>
        void WaitUntil(System.Func<bool> done)
        {
            for (int i = 0; i < 60 && !done(); i++)
                Host.Wait(1f);
        }

        [Fact]
        public void ASelectedUnitDrivesToAnIncidentAndJoinsItAnotherToAPoint()
        {
            StartDuty();
            ReportBase report = WaitForIncident();
            ReportInstance incident = report.reportInstance;
            // b is unit 1 unless a is 1, in which case it is 2, so the two orders always go to
            // different squads.
            int a = Farthest(report), b = a == 1 ? 2 : 1;
            Host.Click("Canvas/UnitsTab/Open");
            Host.Click(Cards + "UnitPanel[" + (a - 1) + "]");
            // Police[a - 1] is the selected unit's map node, indexed the same way as its card.
            Assert.Contains("Ready for orders.", Host.Show("City/Map/PoliceNode/Police[" + (a - 1) + "]/bubble"));
            DoubleTap(report.transform.position);
            Assert.Equal("GO TO REPORT", State(a));
            // The unit is listed on the report as soon as the order is given, before it arrives.
            Assert.Contains(Unit(a), report.assignedTeams);

            Host.Click(Cards + "UnitPanel[" + (b - 1) + "]");
            // A double tap on empty map sends the unit to a point rather than to a report; the
            // same coordinates are later checked as its local position.
            DoubleTap(new Vector3(132f, 33f));
            Assert.Equal("GO TO PLACE", State(b));
            // Waits until the incident has any outcome and unit b has arrived, so both orders are
            // checked after a single wait.
            WaitUntil(() => incident.wayResolved != ReportInstance.ResolveType.NONEYET && State(b) == "AT PLACE");
            Assert.Equal(ReportInstance.ResolveType.RESOLVED, incident.wayResolved);
            Assert.Same(Unit(a), report.resolvedByUnit);
            Assert.Equal(new Vector3(132f, 33f, 0f), Unit(b).transform.localPosition);
        }

        [Fact]
        public void OneTapOnAMarkerOpensItsWindowOnceNoSecondTapFollows()
        {
            StartDuty();
            ReportBase report = WaitForIncident();
            // A single tap on the marker's position; the window must not open at once, only after
            // half a second passes without a second tap.
            Host.Map(report.transform.position.x, report.transform.position.y);
            Assert.Null(Host.Find("Canvas/ReportWindows/ReportWindow"));
            Host.Wait(0.5f);
            Assert.Contains(report.reportInstance.ofType.name, Host.Show("Canvas/ReportWindows/ReportWindow/Title"));
        }

        [Fact]
        public void AUnitThatResolvedAnIncidentCarryingNothingGoesOnPatrol()
        {
            StartDuty();
            ReportBase report = WaitForIncident();
            int a = Farthest(report);
            Host.Click("Canvas/UnitsTab/Open");
            Host.Click(Cards + "UnitPanel[" + (a - 1) + "]");
            DoubleTap(report.transform.position);
            // Through Unity's object truth test, resolvedByUnit turns true once a unit is set on
            // it.
            WaitUntil(() => report.resolvedByUnit);
            Assert.Equal("PATROL", State(a));
            Vector3 at = Unit(a).transform.localPosition;
            // After three seconds the position must have changed, showing that the patrol moves
            // the unit.
            Host.Wait(3f);
            Assert.NotEqual(at, Unit(a).transform.localPosition);
        }

        [Fact]
        public void IncidentsComeByThemselvesByTheLevelsWeightsWithMarkerAndCard()
        {
            StartDuty(level =>
            {
                // Both ids get weight 10, yet the assertion below requires rep_drug_usage, so the
                // generator must never pick rep_not_in_the_database.
                level.reportsNullPopulatities = true;
                level.setReportPopularity("rep_drug_usage", 10);
                level.setReportPopularity("rep_not_in_the_database", 10);
            });
            ReportBase report = WaitForIncident();
            Assert.Equal("rep_drug_usage", report.reportInstance.ofType.id);
            Assert.NotNull(Host.Find("Canvas/ReportsTab/Tabs/View/Container/ReportPanel"));
        }

        [Fact]
        public void AnIncidentLeftWithoutHelpFailsWhenItsTimeToReactRunsOut()
        {
            StartDuty(level =>
            {
                level.reportsNullPopulatities = true;
                level.setReportPopularity("rep_drug_usage", 10);
                // The change is made before the duty starts, so the generated incident has 20
                // seconds to react.
                gm.reportGenerator.reportTypes["rep_drug_usage"].timeToReact = 20f;
            });
            ReportBase report = WaitForIncident();
            ReportInstance incident = report.reportInstance;
            Host.Click("Canvas/ReportsTab/Open");
            Host.Wait(15f);
            // At 15 of its 20 seconds the marker still exists; 6 seconds later, 21 in all, Unity's
            // destroyed-object check makes report false.
            Assert.True(report);
            Host.Wait(6f);
            Assert.False(report);
            // Its card was the last: the reports tab closes, its Open button back.
            Assert.Null(Host.Find("Canvas/ReportsTab/Tabs"));
            Assert.Null(Host.Find("Canvas/ReportsTab/HeaderButtons"));
            Assert.NotNull(Host.Find("Canvas/ReportsTab/Open"));
            Assert.Equal(ReportInstance.ResolveType.UNHANDLED, incident.wayResolved);
            Assert.Contains(incident, gm.levelData.statistics.removedReports);
        }

        [Fact]
        public void ARandomIncidentOfASearchTypeHidesInASearchArea()
        {
            StartDuty(level =>
            {
                level.reportsNullPopulatities = true;
                level.setReportPopularity("rep_hiddencriminal", 10);
            });
            WaitForIncident();
            // Single requires exactly one visible report, which carries the search area, and
            // exactly one hidden report, which is the target.
            Assert.NotNull(gm.reportList.Single(r => !r.hided).searchAreaPanel);
            ReportBase target = gm.reportList.Single(r => r.hided);
            Assert.Equal("rep_hiddencriminal", target.reportInstance.ofType.id);

            // Two units sweep the target's sector together (the second a moment behind, still
            // searching in the frame the first ends it): it is found once, without an error.
            SearchCollider found = gm.reportList.Single(r => !r.hided).searchAreaPanel.GetComponentsInChildren<SearchCollider>().Single(c => c.containsReport);
            // Console output is captured so that any exception text written during the sweep can
            // be detected.
            var log = new System.IO.StringWriter();
            System.IO.TextWriter console = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                Host.Click("Canvas/UnitsTab/Open");
                // Cards 0 and 1 are squads 1 and 2; each is sent to the collider that holds the
                // target, 0.1 seconds apart.
                for (int i = 0; i < 2; i++)
                {
                    Host.Click(Cards + "UnitPanel[" + i + "]");
                    DoubleTap(found.transform.position);
                    Host.Wait(0.1f);
                }
                WaitUntil(() => !target.hided);
                // The extra half second lets the second unit's search run its course before the
                // log is checked.
                Host.Wait(0.5f);
            }
            finally { System.Console.SetOut(console); }
            Assert.False(target.hided);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void ARadioLineShowsInTheBubbleAndTheNewsAndTheNewsSelectsItsUnit()
        {
            StartDuty();
            // Unit 2's node is Police[1]; after a tenth of a second the line must appear in both
            // its bubble and the news line.
            Unit(2).tellOnRadio("underfire", 3, true, string.Empty, true);
            Host.Wait(0.1f);
            Assert.Contains("We are under fire!", Host.Show("City/Map/PoliceNode/Police[1]/bubble"));
            Assert.Contains("We are under fire!", Host.Show("Canvas/TopPanel/News/Latest"));
            Host.Click("Canvas/TopPanel/News/Latest");
            // Clicking the news line makes its sender the selected team.
            Assert.Same(Unit(2), gm.SelectedPoliceTeam);
        }

        [Fact]
        public void TheReinforcementsTabStaysHiddenWithoutAnAddOn()
        {
            StartDuty();
            // Without the add-on owned, the Units header button exists but Reinforcements does
            // not.
            Assert.NotNull(Host.Find("Canvas/UnitsTab/HeaderButtons/Units"));
            Assert.Null(Host.Find("Canvas/UnitsTab/HeaderButtons/Reinforcements"));
        }

        const string Reinforcements = "Canvas/UnitsTab/Tabs/Reinforcements/Viewport/Content/ReinforcementPanel";

        [Fact]
        public void WithTheAddOnTheDutyOffersReinforcementsTheCashAffordsAndCallsOneToAPoint()
        {
            // Path of the in-game console's input field; BackQuote is pressed before and after
            // each typed command to open and close the console.
            const string Console = "Console/Canvas/ConsolePanel/InputPanel/InputField";
            // Marks the add-on as owned for this test only; the finally block clears ownership
            // again.
            UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters");
            try
            {
                StartDuty(level => level.cash = 0);
                Host.Click("Canvas/UnitsTab/Open");
                Host.Click("Canvas/UnitsTab/HeaderButtons/Reinforcements");
                // Eight reinforcement cards are offered, and with cash at 0 the first card's
                // button is disabled.
                Assert.Equal(8, Host.Show("Canvas/UnitsTab").Split('\n').Count(l => l.Trim() == "ReinforcementPanel"));
                Assert.False(Host.Find(Reinforcements).GetComponent<UnityEngine.UI.Button>().interactable);
                Host.Key("BackQuote");
                Host.Type(Console, "givemethemoney");
                Host.Key("Return");
                Host.Key("BackQuote");
                Assert.True(Host.Find(Reinforcements).GetComponent<UnityEngine.UI.Button>().interactable);

                // The first card, the medical helicopter, comes to a double-tapped point.
                Host.Click(Reinforcements);
                DoubleTap(new Vector3(100f, 100f));
                Host.Wait(4f);
                Assert.Contains(gm.policeList, p => p.squad.vehicles[0].ofType.id == "ve_medheli");
                // The expected cash means the console command set 1000000 and the helicopter cost
                // 1800.
                Assert.Equal(1000000 - 1800, gm.levelData.cash);

                // The next duty offers them afresh.
                Host.Key("BackQuote");
                // finishd ends the duty, and the summary screen's Next button leads to a new duty.
                Host.Type(Console, "finishd");
                Host.Key("Return");
                Host.Key("BackQuote");
                Host.Click("Canvas/DutySummary/Next");
                Host.Click("Canvas/TopPanel/StartDuty");
                Host.Wait(0.5f);
                Host.Click("Canvas/UnitsTab/Open");
                Host.Click("Canvas/UnitsTab/HeaderButtons/Reinforcements");
                // Eight cards are shown again, so calling one in the previous duty did not remove
                // it from the next duty's offer.
                Assert.Equal(8, Host.Show("Canvas/UnitsTab").Split('\n').Count(l => l.Trim() == "ReinforcementPanel"));
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters", false);
            }
        }

        [Fact]
        public void TheArmyReinforcementIsPaidInReputationWhateverTheCash()
        {
            UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters");
            try
            {
                // Cash of exactly 1800 pays for one helicopter, and the army van's upkeep is set
                // to 20 so that its reputation cost can be checked.
                StartDuty(level => { level.cash = 1800; GameContent.instance.allTypeVehicle["ve_armyvan"].upkeep = 20; });
                float reputation = gm.levelData.statistics.reputation;
                Host.Click("Canvas/UnitsTab/Open");
                Host.Click("Canvas/UnitsTab/HeaderButtons/Reinforcements");
                // The medical helicopter takes the last cash; then the army van (the last card) comes.
                Host.Click(Reinforcements);
                DoubleTap(new Vector3(100f, 100f));
                Host.Wait(4f);
                Assert.Equal(0, gm.levelData.cash);
                Host.Click("Canvas/UnitsTab/Open");
                // Index 7 is the eighth and last card.
                Host.Click(Reinforcements + "[7]");
                DoubleTap(new Vector3(100f, 100f));
                Host.Wait(4f);
                Assert.Contains(gm.policeList, p => p.squad.vehicles[0].ofType.id == "ve_armyvan");
                // With cash at 0, reputation falls by the van's upkeep of 20.
                Assert.Equal(reputation - 20, gm.levelData.statistics.reputation);
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.SetOwned("dlc_everylifematters", false);
            }
        }

        [Fact]
        public void UnitsKeepToTheRoadsAndStandStillWhileTheGameIsPaused()
        {
            StartDuty();
            Host.Click("Canvas/UnitsTab/Open");
            Host.Click(Cards + "UnitPanel[0]");
            DoubleTap(new Vector3(66f, 66f));
            for (int i = 0; i < 12; i++)
            {
                Host.Wait(0.5f);
                Vector3 at = Unit(1).transform.localPosition;
                // The unit counts as on a road when x is within 0.01 of a multiple of 66, when y
                // is within 0.01 of a multiple of 66.67, or when y is exactly 0.
                Assert.True(Mathf.Abs(at.x % 66f) < 0.01f || Mathf.Abs(at.y % 66.67f) < 0.01f || at.y == 0f, "off the road at " + at);
            }
            // A time speed of 0 pauses the game, so the position must stay unchanged over the next
            // two seconds.
            gm.SetTimeSpeedMx(0f, false);
            Vector3 paused = Unit(1).transform.localPosition;
            Host.Wait(2f);
            Assert.Equal(paused, Unit(1).transform.localPosition);
        }
    }
}
