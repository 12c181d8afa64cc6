/*
 * Base for large scenario events during a duty. getEventByID maps an event id to its subclass, and
 * subclasses override iterate, spawnChance, generateOnDeploy and loadEventConversations. Shared
 * coroutines run the event on game time: waitByGameplayTime counts scaled time and stops early
 * when duty mode ends, spawnAround rolls spawnChance at intervals to add nearby reports,
 * playConversations queues the duty's calls one after another, and callSupport sends in extra
 * squads. Static helpers update a report's icon on both the map and the report list, end the duty
 * after a failed scenario, and answer whether a call is ringing or a blizzard is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.GameLogic;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Police;
using Cyvilin.Report;
using LocalizationEditor;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    public class ScenarioEvent
    {
        /// <summary>
        /// setEventIcon uses these member names as sprite file names under Icons/Reports, so
        /// renaming a member needs a matching asset.
        /// </summary>
        public enum iconType { scenarioEvent, call, fire, med, medfire, pol, polfire, polmed, polmedfire, search }

        public float toStart;
        /// <summary>
        /// Cleared by closingWarning.
        /// </summary>
        public bool warningBeforeStart;
        /// <summary>
        /// Duty numbers the event covers; isBlizzard compares the logged duty against this list.
        /// </summary>
        public List<int> duties = new List<int>();
        /// <summary>
        /// Report type ids; checkEventSpawn picks one uniformly, so the array must be non-empty
        /// whenever a spawn succeeds.
        /// </summary>
        public string[] eventsTypes;

        internal bool roll = true;
        /// <summary>
        /// Played in list order by playConversations.
        /// </summary>
        public List<Conversation> dutyConversations = new List<Conversation>();
        /// <summary>
        /// Every squad created by callSupport is appended here.
        /// </summary>
        public List<PoliceSquad> supportSquads = new List<PoliceSquad>();

        public virtual void iterate() { }

        /// <summary>
        /// Returns a new instance on each call. event_wa and event_bomber share ScenarioEventWA,
        /// and any unknown id returns null.
        /// </summary>
        public static ScenarioEvent getEventByID(string id)
        {
            if (id == "event_sf")
            {
                return new ScenarioEventSF();
            }

            if (id == "event_wa" || id == "event_bomber")
            {
                return new ScenarioEventWA();
            }

            if (id == "event_riot")
            {
                return new ScenarioEventProtest();
            }

            if (id == "event_bigfire")
            {
                return new ScenarioEventBigfire();
            }

            if (id == "event_concert")
            {
                return new ScenarioEventConcert();
            }

            if (id == "event_blizzard")
            {
                return new ScenarioEventBlizzard();
            }

            if (id == "event_earthq")
            {
                return new ScenarioEventEarthquake();
            }

            return null;
        }

        /// <summary>
        /// The subtraction runs before each check. With sec 3 and a delta of 0.5, it yields 5
        /// frames and ends on the sixth subtraction. With sec 0 or less it ends without yielding,
        /// and it also ends at once when duty mode is off.
        /// </summary>
        public static IEnumerator waitByGameplayTime(float sec)
        {
            var remainingTime = sec;
            while ((remainingTime -= GameManager.instance.getGameTimeDelta()) > 0 && GameManager.instance.dutyMode)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Rolls spawnChance against a uniform random value. On success it creates a report of a
        /// random type, places it near the host, adds it to the game and moves its marker to the
        /// nearest possible position within radius.
        /// </summary>
        public void checkEventSpawn(ReportInstance hostingEvent, int radius = 15)
        {
            if (spawnChance(hostingEvent, hostingEvent.eventScene.getSquads().ToArray()) > UnityEngine.Random.value)
            {
                // The integer Random.Range excludes its upper bound, so the index is always within
                // eventsTypes.
                var report =
                    GameManager.instance.reportGenerator.newReportByID(eventsTypes[
                        UnityEngine.Random.Range(0, eventsTypes.Length)]);
                report.randomizeLocationNearSimple(hostingEvent, hostingEvent.eventScene.reportBase, 0.008f);
                var reportBase = GameManager.instance.addReport(report);
                reportBase.setNearestPossiblePosition(reportBase.transform.position, radius);
            }
        }

        /// <summary>
        /// The base chance of 0 never spawns. Because the chance must exceed Random.value, any
        /// value above 1 always spawns.
        /// </summary>
        public virtual float spawnChance(ReportInstance hostingEvent, Squad[] squadsOnSite)
        {
            return 0;
        }

        public virtual void generateOnDeploy()
        {
        }

        /// <summary>
        /// Sets the loaded sprite as the report's current icon and on its map marker. It then scans
        /// the report panels for the one tied to this report, updates it, and stops at the first
        /// match.
        /// </summary>
        public static void setEventIcon(ReportInstance reportInstance, iconType iconName)
        {
            Sprite sprite = Resources.Load<Sprite>("Icons/Reports/" + iconName);
            reportInstance.currentIcon = sprite;
            reportInstance.eventScene.reportBase.GetComponent<ReportVisual>().icon.sprite = sprite;
            for (int i = 0;
                i < ReportsTab.instance.tabController.container.childCount;
                i++)
            {
                if (ReportsTab.instance.tabController.container.GetChild(i).GetComponent<ReportPanel>().related
                    .reportInstance == reportInstance)
                {
                    ReportsTab.instance.tabController.container.GetChild(i).GetComponent<ReportPanel>().reportIcon
                        .sprite = sprite;
                    break;
                }
            }
        }

        /// <summary>
        /// Ends the duty after a failure: it waits 5 game seconds, hides open windows, shows a
        /// loader, then waits 3 more seconds before failing the reports.
        /// </summary>
        public static IEnumerator failedScenario(ReportInstance repIns) 
        {
            yield return waitByGameplayTime(5);

            GameManager.instance.hideDisplayed();

            TipManager.instance.displayLoaderWithTip(LEManager.Get("popup.loader.loading"), false, true);

            yield return waitByGameplayTime(3);

            // The loop works on a copy, so a change to the queue while reports are failed does not
            // affect it.
            var reportInstances = new List<ReportInstance> ( GameManager.instance.queuedReportsList );

            // repIns is failed too unless statistics already list it as removed.
            if (!GameManager.instance.levelData.statistics.removedReports.Contains(repIns))
                reportInstances.Add(repIns);

            foreach (var report in reportInstances)
            {
                // Each report gets the opinion it would get if ignored, then is failed.
                report.finalOpinion = report.getIgnoreOpinion();
                GameManager.instance.FailReport(report);
            }

            GameManager.instance.endDuty();
            // Time is forced to 0 after endDuty, which also stops loops such as spawnAround that
            // check timeLeft.
            GameManager.instance.timeLeft = 0;

            TipManager.instance.loader.SetActive(false);
            PopUpManager.instance.popUp.SetActive(false);
        }

        /// <summary>
        /// Whether the call is ringing: given to the new-call indicator and not yet answered, so
        /// not yet rolling.
        /// </summary>
        public static bool isRinging(Conversation call)
        {
            return !GameManager.instance.newCallButton.hidden && GameManager.instance.newCallButton.conversation == call;
        }

        /// <summary>
        /// True only when the level's scenario is event_blizzard and the duty logged for it is in
        /// the duty list of a newly created blizzard event.
        /// </summary>
        public static bool isBlizzard()
        {
            return (GameManager.instance.levelData.scenarioEventid == "event_blizzard" && getEventByID("event_blizzard").duties.Contains(GameManager.instance.levelData.eventsLog.Find((EventLog x) => x.id == "event_blizzard").dutyNo));
        }

        /// <summary>
        /// Repeats until the host report is resolved or duty time runs out. Each round waits timer
        /// game seconds, copies the marker's map position back into the report, then tries a spawn.
        /// </summary>
        public IEnumerator spawnAround(ReportBase hostingEvent, float timer, int radius = 15)
        {
            while(hostingEvent.reportInstance.wayResolved != ReportInstance.ResolveType.RESOLVED 
                  && GameManager.instance.timeLeft > 0)
            {
                yield return waitByGameplayTime(timer);

                if (hostingEvent != null)
                {
                    // VectToLatLon's x is stored as longitude and y as latitude.
                    var latLon = GameManager.instance.VectToLatLon(hostingEvent.transform.position.x, hostingEvent.transform.position.y);
                    hostingEvent.reportInstance.lon = latLon.x;
                    hostingEvent.reportInstance.lat = latLon.y;
                }

                checkEventSpawn(hostingEvent.reportInstance, radius);
                yield return null;
            }
        }

        /// <summary>
        /// Sets the scenario's timeToNextCall to 1000, then waits timeToFirstCall game seconds
        /// before the first call.
        /// </summary>
        public IEnumerator playConversations(ReportBase hostingEventAddr = null, float timeToFirstCall = 10)
        {
            GameManager.instance.levelData.scenarioConversations.timeToNextCall = 1000;
            yield return waitByGameplayTime(timeToFirstCall);

            for (int index = 0; index < dutyConversations.Count; index++)
            {
                // With a host given, each call's report is placed 0.006 from it.
                if(hostingEventAddr != null)
                    dutyConversations[index].reportInstance.setCallNextToReport(hostingEventAddr, 0.006f);

                // A call is held back until no conversation is rolling, so calls never overlap.
                while(GameManager.instance.isRollingConversation())
                {
                    yield return null;
                }

                GameManager.instance.newCallButton.newCall(dutyConversations[index]);
                // The gap before the next call comes from ScenarioConversations, not from this
                // event.
                yield return waitByGameplayTime( ScenarioConversations.getTimeToNextCall());
            }
        }

        /// <summary>
        /// Clears the event off the map: it removes all on-site squads if there are any, zeroes the
        /// final opinion, destroys the marker if it still exists and stops the music.
        /// </summary>
        public void removeEventReport(ReportInstance report)
        {
            if (report.eventScene.getSquads().Count > 0)
            {
                report.eventScene.removeAll();
            }
            report.finalOpinion = 0;
            // A Unity object tests false once destroyed, so a marker that is already gone is
            // skipped.
            if (report.eventScene.reportBase)
            {
                GameManager.instance.DestroyReportBase(report.eventScene.reportBase);
            }
            Singleton<ScenarioEventBehaviour>.instance.resetMusic();
        }

        public virtual void loadEventConversations() { }

        /// <summary>
        /// Shows a wait loader, then clears warningBeforeStart once the current frame has finished
        /// rendering.
        /// </summary>
        public IEnumerator closingWarning()
        {
            TipManager.instance.displayLoaderWithTip(LEManager.Get("popup.loader.please_wait"), false, true);
            yield return new WaitForEndOfFrame();
            warningBeforeStart = false;
        }

        /// <summary>
        /// Creates count squads of supportType, one game second apart. Each gets driving skill 1 on
        /// its first member, is recorded in supportSquads and gets a base placed at a spawn point
        /// before heading to the report.
        /// </summary>
        public IEnumerator callSupport(int count, string supportType, bool interactable, ReportBase report)
        {
            Debug.LogWarning(count + " x " + supportType + " ARRIVED!");
            for (int k = 0; k < count; ++k)
            {
                var police = GameManager.instance.levelData.generateUnassignedRandomSquad(supportType);
                police.members[0].drivingSkill = 1;
                supportSquads.Add(police);
                var policeBase = GameManager.instance.CreatePoliceBase(police, interactable, true);
                NearestPoint locationPoint;

                // Riot support is placed from the city's xmax/ymax corner. All other support is
                // placed from the report's own position.
                if (report.reportInstance.ofType.id == "riot")
                {
                    locationPoint = new NearestPoint(new Vector2((float)GameManager.instance.cityData.xmax, (float)GameManager.instance.cityData.ymax), "spawnpoint");
                }
                else
                {
                    locationPoint = new NearestPoint(GameManager.instance.VectToLatLon(report.transform.position.x, report.transform.position.y), "spawnpoint");
                }

                policeBase.setLocation(locationPoint.lat, locationPoint.lon);

                yield return waitByGameplayTime(1);

                // The report can be gone after the wait; in that case the squad gets no
                // destination.
                if (report != null)
                {
                    policeBase.GoToReport(report);
                }
            }
        }

        /// <summary>
        /// Builds the report window and labels each needed service. It then builds the on-site
        /// panel and hides the hit control and tag colour on every criminal element.
        /// </summary>
        public void setEventWindow(ReportInstance eventReport, bool polNeeded = true, bool medNeeded = true, bool fireNeeded = true)
        {
            eventReport.reportWindow = ReportWindow.makeMainFrame(eventReport);

            // Only the text before the first colon is kept; a string with no colon is used whole.
            if (polNeeded) { eventReport.reportWindow.reportDetailsPanel.polField.GetComponentInChildren<UnityEngine.UI.Text>().text = LEManager.Get("reportDetailsPanel.policeIntervention").Split(':')[0]; }
            if (fireNeeded) { eventReport.reportWindow.reportDetailsPanel.fireField.GetComponentInChildren<UnityEngine.UI.Text>().text = LEManager.Get("reportDetailsPanel.fireIntervention").Split(':')[0]; }
            if (medNeeded) { eventReport.reportWindow.reportDetailsPanel.medField.GetComponentInChildren<UnityEngine.UI.Text>().text = LEManager.Get("reportDetailsPanel.medicalAssistance").Split(':')[0]; }

            ReportWindow.makeOnSiteDetailsPanel(eventReport.reportWindow);

            var onSiteElements = eventReport.reportWindow.onSiteDetailsPanel.criminalsPanel.GetComponentsInChildren<OnSiteElementUI>();

            foreach (var element in onSiteElements)
            {
                element.hit.gameObject.SetActive(false);

                // remove tag color
                var tagPoliceman = element.icon.GetComponentInChildren<DragableTagPoliceman>();
                if (tagPoliceman != null) { tagPoliceman.personType.gameObject.SetActive(false); }
            }
            // The window is filled while shown (its parts are found only then), then hidden until shown later.
            eventReport.reportWindow.gameObject.SetActive(false);
        }
    }
}
