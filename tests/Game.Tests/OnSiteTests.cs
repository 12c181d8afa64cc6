/*
 * Plays whole incidents in the sample city by sending squads and waiting in game time for the
 * on-site work to play out. Incident opens the city, narrows the call interval, queues one named
 * conversation, starts the duty, answers the call's first two options and opens the units tab.
 * Tests then pick units by card through Send and poll with WaitUntil. State, Unit and Element read
 * the live unit state names and the incident elements that the assertions compare. One test checks
 * the vest's damage rule directly on two members, with no duty running.
 */
using System.Linq;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Police;
using Cyvilin.Report;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OnSiteTests : GameTest
    {
        const string Window = "Canvas/ReportWindows/ReportWindow";
        const string Answers = Window + "/TalkDetailsPanel/OptionsView/Options/TalkButton";
        const string Cards = "Canvas/UnitsTab/Tabs/Units/Viewport/Content/UnitPanel";
        GameManager gm => GameManager.instance;

        /// <summary>
        /// The sample city's duty with one call (its first answers lead to the address and the
        /// help sent); the incident's marker. Squads 1-2 police, 3-4 ambulances, 5-6 fire.
        /// </summary>
        ReportBase Incident(string call, System.Action setUp = null)
        {
            OpenCity("100001");
            setUp?.Invoke();
            // Narrows the call interval to 20-21 so the queued call comes at a predictable time;
            // the loop below waits up to 30 game seconds for it.
            gm.levelData.callTimesMin = 20;
            gm.levelData.callTimesMax = 21;
            gm.levelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec(call, 0, 0));
            Host.Click("Canvas/TopPanel/StartDuty");
            // Polls at most 30 times, one game second each, until the new-call button holds a
            // conversation.
            for (int i = 0; i < 30 && gm.newCallButton.conversation == null; i++) Host.Wait(1f);
            Host.Click("Canvas/NewCall");
            // Clicks the first option button twice, waiting up to 60 game seconds for it to appear
            // each time, then lets 5 game seconds pass before opening the units tab.
            for (int k = 0; k < 2; k++)
            {
                for (int i = 0; i < 60 && Host.Find(Answers) == null; i++) Host.Wait(1f);
                Host.Click(Answers);
            }
            Host.Wait(5f);
            Host.Click("Canvas/UnitsTab/Open");
            // Finds the marker by the conversation id; First throws if no such report exists.
            return gm.reportList.First(r => r.reportInstance.conversation != null && r.reportInstance.conversation.id == call);
        }

        /// <summary>Selects the units by their cards and taps the incident for each.</summary>
        void Send(ReportBase report, params int[] squads)
        {
            foreach (int no in squads)
            {
                // Cards are zero-based, so squad 1 is card [0]. Each unit is selected and sent
                // with its own double tap on the marker.
                Host.Click(Cards + "[" + (no - 1) + "]");
                DoubleTap(report.transform.position);
            }
        }

        /// <summary>Runs the game until the condition holds (at most the given game seconds).</summary>
        static void WaitUntil(System.Func<bool> condition, int seconds = 120)
        {
            // Stops early once the condition holds, then asserts it once more, so running out of
            // time fails the test.
            for (int i = 0; i < seconds && !condition(); i++) Host.Wait(1f);
            Assert.True(condition());
        }

        /// <summary>
        /// First throws when no unit has that squad number.
        /// </summary>
        PoliceBase Unit(int no) => gm.policeList.First(p => p.squad.squadNo == no);
        string State(int no) => Unit(no).behaviour.getState().getName();
        EventElement Element(ReportBase r, string id) => r.reportInstance.eventScene.getElement(id);

        [Fact]
        public void EveryElementIsWorkedAndTheIncidentResolvesWithItsReport()
        {
            ReportBase report = Incident("onsite1");
            ReportInstance ri = report.reportInstance;
            // Sends one police unit, one ambulance and one fire squad (1, 3, 5).
            Send(report, 1, 3, 5);
            FireJob fire = (FireJob)Element(report, "fire0");
            // The fire spreads while nobody fights it.
            Host.Wait(5f);
            Assert.Equal("Icons/OnSite/on_site_fire", fire.iconOverlay);
            Assert.True(fire.work > 100f);
            WaitUntil(() => fire.resolvers.Count == 2);
            Assert.Equal("ON SITE", State(5));
            Assert.Equal(ri.eventScene.getSquads().Count, report.resolvingTeams.Count);
            float work = fire.work;
            Host.Wait(3f);
            // Two resolvers working for 3 seconds must cut the work by at least 9, about 3 a
            // second, while the fire is not yet out.
            Assert.InRange(fire.work, 1f, work - 9f);
            Assert.Equal("Icons/OnSite/on_site_ext", fire.iconOverlay);
            string onSite = Host.Show(Window + "/OnSiteDetailsPanel");
            // The panel title shows the remaining work rounded up.
            Assert.Contains("title: \"Car (fire) (on_site_ext) " + Mathf.CeilToInt(fire.work) + "\"", onSite);
            // Counts lines that are exactly OnSiteVehicle, one for each of the three units sent.
            Assert.Equal(3, onSite.Split('\n').Count(l => l.Trim() == "OnSiteVehicle"));
            // A destroyed Unity object compares as false, so !report waits until the marker is
            // gone.
            WaitUntil(() => !report);
            // Both sides are sorted, so the entries may be logged in any order.
            Assert.Equal(new[] { "Arsonist was taken into custody.", "First aid was given to Driver.", "Car (fire) was extinguished.", "The incident was successfully resolved." }.OrderBy(l => l), ri.reportEntries.OrderBy(l => l));
            Assert.Equal(ReportInstance.ResolveType.RESOLVED, ri.wayResolved);
            Assert.Same(ri, gm.levelData.statistics.removedReports.Last());
            Assert.Equal(1, gm.levelData.statistics.firstAidGiven);
            Assert.Equal("GO TO BASE", State(1));
            Assert.Equal("1 / 1", Unit(1).vehicleSeatsStatus());
            WaitUntil(() => State(1) == "READY");
            Assert.Equal(1, gm.levelData.statistics.criminalsCatched);
            // The duty's summary lists the incident's report under its name.
            Host.Key("BackQuote");
            // BackQuote opens the console and the command is entered with Return. The summary must
            // then show the incident's heading followed by its entries, one per line.
            Host.Type("Console/Canvas/ConsolePanel/InputPanel/InputField", "finishd");
            Host.Key("Return");
            Assert.Contains("FIRE AND ASSAULT\n" + string.Join("\n", ri.reportEntries) + "\n", Host.Find("Canvas/DutySummary/Report").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void AHeavilyInjuredPersonIsTreatedAndDrivenToHospitalTheDeadIsReported()
        {
            ReportBase report = Incident("onsite2");
            ReportInstance ri = report.reportInstance;
            Achievement meds = AchievementManager.instance.allAchievements["achiv_meds"];
            // Sets the meds progress to 19. It stays locked when the driver leaves and unlocks
            // only once the ambulance is back and READY, along with the hospital count.
            meds.currentValue = 19;
            Send(report, 3);
            WaitUntil(() => Element(report, "injured0") == null);
            Assert.Contains("First aid was given to Driver.", ri.reportEntries);
            Assert.Contains("Driver was taken to hospital.", ri.reportEntries);
            // The element's own end action (achiv=lifesaving) runs though the unit left with it.
            Assert.True(AchievementManager.instance.allAchievements["achiv_lifesaving"].unlocked);
            Assert.Equal("GO TO BASE", State(3));
            Assert.Equal(ReportInstance.ResolveType.NONEYET, ri.wayResolved);
            Assert.False(meds.unlocked);
            WaitUntil(() => State(3) == "READY");
            Assert.Equal(1, gm.levelData.statistics.injuriedInHospital);
            Assert.True(meds.unlocked);

            // Police are sent next; up to 150 game seconds are allowed for the marker to go.
            Send(report, 1);
            WaitUntil(() => !report, 150);
            Assert.Contains("Passenger was reported dead.", ri.reportEntries);
            Assert.Equal(ReportInstance.ResolveType.RESOLVED, ri.wayResolved);
        }

        [Fact]
        public void UntreatedBleedingKills()
        {
            ReportBase report = Incident("onsite2");
            Injuried injured = (Injuried)Element(report, "injured0");
            // Untreated, the driver's health is between 40 and 80 after 20 seconds, and by 60
            // seconds the driver is dead, logged and counted.
            Host.Wait(20f);
            Assert.InRange(injured.getHealthPoints(), 40f, 80f);
            Host.Wait(40f);
            Assert.Equal("DEAD", Element(report, "injured0").getCode());
            Assert.Contains("Driver has died.", report.reportInstance.reportEntries);
            Assert.Equal(1, gm.levelData.statistics.death);
        }

        [Fact]
        public void AnArmedCriminalStartsAFightThePoliceShootBack()
        {
            ReportBase report = Incident("onsite3");
            ReportInstance ri = report.reportInstance;
            Send(report, 1, 2);
            // Police are in FIGHT while it lasts and a second after it ends have left that state;
            // the gunman ends either severely injured or dead.
            WaitUntil(() => ri.eventScene.fightOnGoing);
            Assert.Contains("Gunman started a fight.", ri.reportEntries);
            Assert.Equal("FIGHT", State(1));
            WaitUntil(() => !ri.eventScene.fightOnGoing);
            Host.Wait(1f);
            Assert.NotEqual("FIGHT", State(1));
            Assert.Contains(ri.reportEntries, l => l == "Gunman was severely injured." || l == "Gunman has died.");
        }

        [Fact]
        public void AFightWithThreePoliceCarsOnSiteUnlocksTheTacticalAchievement()
        {
            // Before the duty starts, squad 3's vehicle type is replaced with a police car, so
            // three police cars answer. Sending them while paused gives all three their orders at
            // the same game moment.
            ReportBase report = Incident("onsite3", () => gm.levelData.squads[2].vehicles[0].ofType = GameContent.instance.getVehicleTypeById("ve_polcar"));
            Host.Click("Canvas/TimeControl/Pause");
            Send(report, 1, 2, 3);
            Host.Click("Canvas/TimeControl/Play");
            WaitUntil(() => report.reportInstance.eventScene.fightOnGoing);
            Assert.True(AchievementManager.instance.allAchievements["achiv_tactical"].unlocked);
        }

        int ReportCards(string name) => Host.Show("Canvas/ReportsTab").Split('\n').Count(l => l.Trim() == "Name: \"" + name + "\"");

        [Fact]
        public void AUnitOnSiteWorksTheSearchRevealsTheHiddenIncidentAndDrivesThere()
        {
            ReportBase marker = Incident("onsite5");
            // The hidden incident is the report with hided set; its RUNAWAY card is listed once,
            // both before and after the reveal.
            ReportBase target = gm.reportList.First(r => r.hided);
            Assert.NotNull(marker.searchAreaPanel);
            Assert.Equal(1, ReportCards("RUNAWAY"));
            Send(marker, 1);
            WaitUntil(() => !target.hided);
            Assert.True(target.transform.Find("Tag").gameObject.activeSelf);
            Assert.NotNull(Element(target, "criminal0"));
            Host.Wait(1f);
            // A second after the reveal the search marker is destroyed, and unit 1 drives on to
            // the target and resolves it.
            Assert.False(marker);
            Assert.Equal(1, ReportCards("RUNAWAY"));
            Assert.Equal("GO TO REPORT", State(1));
            WaitUntil(() => !target);
            Assert.Same(Unit(1), target.resolvedByUnit);
        }

        [Fact]
        public void UnitsSweepTheSearchAreaAnEmptySectorClearsTheTargetsSectorRevealsIt()
        {
            ReportBase marker = Incident("onsite5");
            ReportBase target = gm.reportList.First(r => r.hided);
            SearchCollider[] sectors = marker.searchAreaPanel.GetComponentsInChildren<SearchCollider>();
            // Single throws unless exactly one sector contains the target.
            SearchCollider empty = sectors.First(c => !c.containsReport), found = sectors.Single(c => c.containsReport);
            Host.Click(Cards + "[0]");
            DoubleTap(empty.transform.position);
            // Working an empty sector deactivates its parent object, but the target stays hidden.
            WaitUntil(() => !empty.transform.parent.gameObject.activeSelf);
            Assert.True(target.hided);
            Host.Click(Cards + "[0]");
            DoubleTap(found.transform.position);
            WaitUntil(() => !target.hided);
            Assert.Contains("RUNAWAY", Host.Show("Canvas/ReportsTab"));
            Assert.Contains("Found them!", Host.Show("Canvas/TopPanel/News/Latest"));
            Host.Wait(1f);
            Assert.False(marker);
        }

        [Fact]
        public void ASecondArrestedCriminalWaitsForAFreeCustodySeat()
        {
            ReportBase report = Incident("onsite6");
            Send(report, 1);
            // With one criminal in the car and the second in chains, 10 more seconds change
            // neither: the unit stays on site and the incident stays unresolved.
            WaitUntil(() => Unit(1).criminalsInCar.Count == 1 && Element(report, "criminal1") is EventCriminalInChains);
            Host.Wait(10f);
            Assert.Equal("CRIMINAL.INCHAINS", Element(report, "criminal1").getCode());
            Assert.Equal("ON SITE", State(1));
            Assert.Equal(ReportInstance.ResolveType.NONEYET, report.reportInstance.wayResolved);
        }

        [Fact]
        public void AVestHalvesTheDamageOfAShot()
        {
            OpenCity("100001");
            EquipmentInstance pistol = new EquipmentInstance(GameContent.instance.allTypeEquipent["e_pistol"]);
            TeamMember plain = new Policeman(), vested = new Policeman();
            vested.equipment1 = new EquipmentInstance(GameContent.instance.allTypeEquipent["e_vest"]);
            // Each fighter points back to its own member before takeDamage. From the same start,
            // the plain officer is left with 80 points and the vested one with 90.
            plain.fighter.fighter = plain;
            vested.fighter.fighter = vested;
            plain.takeDamage(null, pistol);
            vested.takeDamage(null, pistol);
            Assert.Equal(80f, plain.fighter.healthPoints);
            Assert.Equal(90f, vested.fighter.healthPoints);
        }

        [Fact]
        public void TheBombTimerRunsOutAndHurtsThePeopleOnSite()
        {
            ReportBase report = Incident("onsite4");
            EventTimer timer = (EventTimer)Element(report, "bombt");
            Assert.StartsWith("Bomb (2", timer.getName());
            Send(report, 1, 2);
            WaitUntil(() => !timer.isActive);
            Host.Wait(1f);
            EventPerson guard = (EventPerson)Element(report, "passerby0");    // the blast takes 10 to 109 of the guard's 100 points
            Assert.True(guard.getCode() == "DEAD" || guard.getHealthPoints() <= 90f);
            // The victim, already dead, is not logged as dying again.
            Assert.Equal("DEAD", Element(report, "dead0").getCode());
            Assert.DoesNotContain("Victim has died.", report.reportInstance.reportEntries);
            // The first squad on site is spared; a badly hurt member of the next lies injured on site.
            Squad first = report.reportInstance.eventScene.getSquads()[0];
            // The first squad keeps both members. The second loses one, who is listed among the
            // free officers in the INJURIED state.
            Assert.Equal(2, first.members.Count);
            Injuried hurt = report.reportInstance.eventScene.getElements().Values.OfType<Injuried>().Single(e => e.whatWasIt is TeamMember);
            TeamMember member = (TeamMember)hurt.whatWasIt;
            Assert.Contains(member.getName() + " was severely injured.", report.reportInstance.reportEntries);
            Assert.Equal(1, report.reportInstance.eventScene.getSquads()[1].members.Count);
            Assert.Contains(member, gm.levelData.unassignedPoliceman);
            Assert.Equal(MemberState.INJURIED, member.getBehavior().state);
        }
    }
}
