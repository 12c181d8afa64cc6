/*
 * Runs a scripted large-fire scenario event. iterate counts down a random start time, then zeroes
 * the popularity of fire report types and starts the bigfire coroutine. That coroutine places the
 * fireworks call, and places it again if the first got no reaction. It then plays the fireworks
 * sound, drives up the "megafire" job and makes the report unignorable. Last it launches
 * spawnAround, spawnMoreFires and waitForSupport before playing the remaining conversations. The
 * conversations come from dutyConversations, filled by loadEventConversations on the matching
 * duty. Each timed step checks isFireNOTResolved, and spawnChance weights spawns by how many fire
 * squads are on site.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.GameLogic;
using Cyvilin.Report;
using Cyvilin.Managers;
using Cyvilin.General;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    public class ScenarioEventBigfire : ScenarioEvent
    {
        public ReportInstance fireRepInstance;

        public ScenarioEventBigfire()
        {
            // Career mode registers duty 1, other modes duty 0; loadEventConversations checks the
            // event log against the same numbers.
            if (LevelData.isCareer)
                duties.Add(1);
            else
                duties.Add(0);

            // The integer overload excludes its maximum, so the start delay is 15 to 24 units of
            // gameplay time.
            toStart = UnityEngine.Random.Range(15, 25);
            eventsTypes = new string[10] { "rep_firealarmtru", "rep_firehouse", "rep_firebuilding", "rep_warehouse", "rep_trashfire", "rep_parkonfire", "rep_gasstation", "rep_schoolfire", "rep_prisonfire", "rep_parkinglot" };
        }

        public override void iterate()
        {
            // if time has come, if event is not starting right now
            if ((toStart = toStart - GameManager.instance.getGameTimeDelta()) < 0 && roll && !GameManager.instance.isRollingConversation())
            {
                // Clearing roll at once means later iterate calls fail the condition and cannot
                // start a second coroutine.
                roll = false;

                // We need to clear popularity of the fire reports first
                foreach (ReportType reportType in GameManager.instance.reportGenerator.reportTypes.Values)
                {
                    if (reportType.type == "fire")
                    {
                        reportType.popularity = 0;
                    }
                }

                // Started on the GameManager because this object is not a MonoBehaviour and cannot
                // run coroutines itself.
                GameManager.instance.StartCoroutine(bigfire());
            }
        }

        // in case if WTD for this report type with upgrade was "wait for confirmation"
        // and player actually clicked "sent squad on site"
        public void setIfNoConversation()
        {
            // The report then stands without a call: setInCityCentre is called with "building" and
            // the report gets the scenario-event icon.
            fireRepInstance.conversation = null;
            fireRepInstance.setInCityCentre("building");
            setEventIcon(fireRepInstance, iconType.scenarioEvent);
        }


        IEnumerator bigfire()
        {
            // Conversation with tipster about fireworks
            UnityEngine.Debug.LogWarning("BIGFIRE START!");
            // The fireworks call is taken out of dutyConversations before it is placed, so the
            // list no longer holds it.
            Conversation callConversation = dutyConversations.Find(x => x.id == "det1fireworks");
            dutyConversations.Remove(callConversation);
            UnityEngine.Debug.LogWarning("FIRST CALL");
            GameManager.instance.newCallButton.newCall(callConversation);
            // dirty trick - needed to make pizzaBoy check if there's something wraong with college girl
            GameManager.instance.levelData.scenarioConversations.timeToNextCall = 1000f;

            // Waits while the call rings or rolls, until it is resolved or over.
            while (callConversation.reportInstance.wayResolved == ReportInstance.ResolveType.NONEYET
                && (callConversation.rolling || isRinging(callConversation)))
            {
                yield return null;
            }
            // On NOREACTION the first report is taken back out of statistics.removedReports. After
            // 5 s a fresh copy of the same conversation is loaded and placed, since the first copy
            // has already resolved.
            if (callConversation.reportInstance.wayResolved == ReportInstance.ResolveType.NOREACTION)
            {
                GameManager.instance.levelData.statistics.removedReports.Remove(callConversation.reportInstance);

                // By default - expecting "TOO LATE RESPONSE"
                // Close the dialog with fireworks tipster.
                yield return waitByGameplayTime(5f);

                callConversation = GameManager.instance.levelData.scenarioConversations.loadConversationByID("det1fireworks");
                UnityEngine.Debug.LogWarning("SECOND CALL");
                GameManager.instance.newCallButton.newCall(callConversation);

                while (callConversation.reportInstance.wayResolved == ReportInstance.ResolveType.NONEYET
                    && (callConversation.rolling || isRinging(callConversation)))
                {
                    yield return null;
                }
            }

            // From here fireRepInstance is the report of whichever call ran last; spawnChance and
            // isFireNOTResolved both read it.
            fireRepInstance = callConversation.reportInstance;

            // Start fireworks!!!
            Singleton<ScenarioEventBehaviour>.instance.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/fireworks_start");
            Singleton<ScenarioEventBehaviour>.instance.GetComponent<AudioSource>().Play();

            yield return waitByGameplayTime(5f);

            // If the report ended as OTHER or NOREACTION, setIfNoConversation sets it up without
            // its conversation.
            if (fireRepInstance.wayResolved == ReportInstance.ResolveType.OTHER || fireRepInstance.wayResolved == ReportInstance.ResolveType.NOREACTION)
            {
                setIfNoConversation();
            }

            // bug fix - if level ends before the mega fire conversation plays:
            while (fireRepInstance.eventScene.reportBase == null)
            {
                yield return null;
            }

            // The megafire starts at work 1000 with workChange 40; spawnMoreFires and
            // waitForSupport later drop workChange to 10 while the fire still stands.
            FireJob megafire = fireRepInstance.eventScene.elements["megafire"] as FireJob;
            megafire.work = 1000f;
            megafire.workChange = 40f;

            callConversation.timeLeftToLocalize = 0f;

            if (fireRepInstance.reportWindow)
                fireRepInstance.reportWindow.talkDetailsPanel.checkCloseButtons();
            // making it unignorable
            fireRepInstance.ignorable = false;
            fireRepInstance.timeLeftToReact = 480f;
            GameManager.instance.StartCoroutine(spawnAround(fireRepInstance.eventScene.reportBase, 60f, 25));

            // First spawn right after the fireworks started
            GameManager.instance.StartCoroutine(spawnMoreFires());

            // Then spawn every other minute of gameplay time
            GameManager.instance.StartCoroutine(waitForSupport());

            // playConversations waits for the fireworks clip to finish, then uses a 10 s
            // first-call delay.
            while (Singleton<ScenarioEventBehaviour>.instance.GetComponent<AudioSource>().isPlaying)
            {
                yield return null;
            }
            yield return playConversations(timeToFirstCall: 10f);
        }

        // Spawn more fires corountine
        IEnumerator spawnMoreFires()
        {
            // The first yield defers everything to the frame after bigfire starts this coroutine.
            yield return null;
            yield return waitByGameplayTime(55f);
            // Add more fires
            if (isFireNOTResolved())
                (fireRepInstance.eventScene.elements["megafire"] as FireJob).workChange = 10f;
            yield return waitByGameplayTime(5f);
            while (GameManager.instance.isRollingConversation())
            {
                yield return null;
            }

            // After 55 + 5 s and no rolling conversation, the support call is answered if the
            // megafire is still present; waitForSupport has taken its own copy out of
            // dutyConversations, so this one is loaded anew.
            if (isFireNOTResolved())
                GameManager.instance.newCallAnswered(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det6support"));
        }

        // Spawn more fires corountine
        IEnumerator waitForSupport()
        {
            // This copy of det6support is pulled from dutyConversations and given a very long
            // localize time of 1000000. The timeline runs 240 s, then workChange drops to 10, then
            // 55 s, a wait until no conversation is rolling, and 5 s more. So the call is answered
            // at least 300 s of gameplay time after start, and only if the megafire remains.
            Conversation supportCall = dutyConversations.Find(x => x.id == "det6support");
            dutyConversations.Remove(supportCall);
            supportCall.timeLeftToLocalize = 1000000f;
            if (isFireNOTResolved())
            {
                yield return waitByGameplayTime(240);
                if (isFireNOTResolved())
                {
                    (fireRepInstance.eventScene.elements["megafire"] as FireJob).workChange = 10f;
                    yield return waitByGameplayTime(55);
                    while (GameManager.instance.isRollingConversation())
                    {
                        yield return null;
                    }

                    yield return waitByGameplayTime(5);
                    if (isFireNOTResolved())
                        GameManager.instance.newCallAnswered(supportCall);
                }
            }
        }

        /// <summary>
        /// For the big fire's own report type, the chance falls as fire squads arrive: 0 squads
        /// give 0.9, 1 gives 0.6, 2 gives 0.3, and 3 or more give 0.05. Other fire-type reports get
        /// 0.9 with no fire squad and 0.05 with any. Non-fire reports get 0.
        /// </summary>
        public override float spawnChance(ReportInstance reportInstance, Squad[] squadsOnSite)
        {
            int fireCount = GameManager.getSpecificTeamCount("fire", squadsOnSite);
            if (reportInstance.ofType.id == fireRepInstance.ofType.id)
            {
                if (fireCount >= 3) return 0.05f;
                else if (fireCount == 2) return 0.3f;
                else if (fireCount == 1) return 0.6f;
                else return 0.9f;
            }
            else if (reportInstance.ofType.type == "fire")
            {
                if (fireCount > 0)
                    return 0.05f;
                else
                    return 0.9f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Reads the event_bigfire log entry; conversations load only when its dutyNo equals the
        /// duty the constructor registered, 1 in career mode and 0 otherwise.
        /// </summary>
        public override void loadEventConversations()
        {
            EventLog el = GameManager.instance.levelData.eventsLog.Find(x => x.id == "event_bigfire");

            // For maniac detective and for career mode!
            if (LevelData.isCareer)
            {
                if (el.dutyNo == 1) FirstDayEvent();
            }
            else
            {
                if (el.dutyNo == 0) FirstDayEvent();
            }
        }

        /// <summary>
        /// Adds six scenario conversations in this order; bigfire takes det1fireworks back out and
        /// waitForSupport takes det6support, so the other four stay in the list.
        /// </summary>
        void FirstDayEvent()
        {
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det1fireworks"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det4interupt"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det2trapped"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det5garage"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det3burnt"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("det6support"));
        }

        // To check if achieving the objective of the mission:
        bool isFireNOTResolved()
        {
            // Returns true only when a fire report exists, is not RESOLVED, has an event scene,
            // and that scene still holds "megafire". Any missing piece gives false, which ends the
            // waits in the spawn coroutines.
            if (fireRepInstance != null && fireRepInstance.wayResolved != ReportInstance.ResolveType.RESOLVED && fireRepInstance.eventScene != null)
            {
                if (fireRepInstance.eventScene.elements.ContainsKey("megafire"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
