/*
 * Earthquake scenario event driven by repeated iterate calls. On the first call it sets the next
 * call delay to 10 seconds. After the conversation with index 1, and while no conversation is
 * rolling, toStart counts down game time; at zero it plays the quake sound and camera shake,
 * reweights report types and resets toStart to 8. With roll now false, it spawns one random damage
 * report per second until five are spawned.
 */
using System;
using Cyvilin.General;
using Cyvilin.Managers;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    public class ScenarioEventSF : ScenarioEvent
    {

        private bool init = true;
        /// <summary>
        /// Damage reports still to spawn after the quake.
        /// </summary>
        private int reportsToSpawn = 5;

        public ScenarioEventSF()
        {
            duties.Add(2);
            toStart = 10.0f; //add 10 seconds before checking out for event
        }

        public override void iterate()
        {
            if (init)
            {
                GameManager.instance.levelData.scenarioConversations.timeToNextCall = 10f;
                init = false;
            }

            // The countdown pauses whenever a conversation is rolling.
            if (GameManager.instance.levelData.scenarioConversations.lastCallIDx == 1 && roll && !GameManager.instance.isRollingConversation())
            {

                if ((toStart -= GameManager.instance.getGameTimeDelta()) < 0)
                {
                    roll = false;

                    GameManager.instance.levelData.scenarioConversations.timeToNextCall = 17f;
                    Debug.LogWarning("EARTHQUAKE!");
                    global::Assets.Scripts.GameLogic.ScenarioEventBehaviour.instance.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/earthquake2");
                    global::Assets.Scripts.GameLogic.ScenarioEventBehaviour.instance.GetComponent<AudioSource>().Play();
                    CameraWork.instance.GetComponentInChildren<Animator>().Play("CamShake");
                    GameManager.instance.levelData.scenarioConversations.timeToNextCall = 20f; //add time of earthquake
                    

                    //trzesienie report! fire !!
                    foreach (ReportType rep in GameManager.instance.reportGenerator.reportTypes.Values)
                    {
                        if (rep.type == "fire")
                        {
                            rep.popularity *= 7;
                        }
                        if (rep.type == "earthq")
                        {
                            rep.popularity = 40;
                        }
                        if (rep.opinionEffect <= 2)
                        {
                            rep.popularity /= 2;
                        }
                    }
                    // Called after the loop so the generator picks up all the new weights at once.
                    GameManager.instance.reportGenerator.updatePopularity();

                    toStart = 8.0f;
                }
            }
            if (!roll)
            {
                // Example: toStart 8 runs below zero, one report spawns and toStart resets to 1,
                // giving reports roughly 8, 9, 10, 11 and 12 seconds after the quake.
                if ((toStart -= GameManager.instance.getGameTimeDelta()) < 0 && reportsToSpawn > 0)
                {
                    toStart = 1f;
                    reportsToSpawn -= 1;
                    string[] damageReports = new string[] { "rep_collhouse", "rep_water", "rep_trapped", "rep_roaddamage" };
                    // Integer Random.Range excludes its maximum, so the index is 0 to 3.
                    GameManager.instance.addReportByID(damageReports[UnityEngine.Random.Range(0, 4)]);

                }
                // Runs on every call after the quake, even once all five reports are out.
                GameManager.instance.reportGenerator.timeToNextGeneration -= GameManager.instance.getGameTimeDelta();


            }
        }
    }
}
