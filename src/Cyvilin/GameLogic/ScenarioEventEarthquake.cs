/*
 * Runs an earthquake scenario event: when the countdown runs out and no conversation is rolling,
 * iterate starts the earthquake coroutine on the GameManager. The coroutine waits a random
 * gameplay delay, plays the quake sound and camera shake, and reweights report popularity. It then
 * adds five random reports one second apart, waits for the sound to end and plays conversations.
 * Clearing roll keeps iterate from starting the coroutine again while roll stays false.
 */
using Assets.Scripts.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cyvilin.GameLogic
{
	public class ScenarioEventEarthquake : ScenarioEvent
	{
		public ScenarioEventEarthquake()
		{
             
            // Duty 0 is added only outside career mode.
            if (!LevelData.isCareer)
                duties.Add(0);

            eventsTypes = new string[] { "rep_collhouse", "rep_water", "rep_trapped", "rep_roaddamage" };
		}

		public override void iterate()
		{
			// The decrement runs first, so toStart keeps counting down every call even while roll
			// is false or a conversation is rolling.
			if ((toStart -= GameManager.instance.getGameTimeDelta()) < 0 && roll == true && GameManager.instance.isRollingConversation()==false)
			{
				roll = false;
				GameManager.instance.StartCoroutine (earthquake ());
			}
		}

		public IEnumerator earthquake()
		{
			// The integer Random.Range excludes its maximum, so the delay is 15 to 59.
			yield return waitByGameplayTime (Random.Range(15,60));

			Debug.LogWarning ("EARTHQUAKE!");

			ScenarioEventBehaviour.instance.GetComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("Audio/earthquake2");
			ScenarioEventBehaviour.instance.GetComponent<AudioSource> ().Play ();

			CameraWork.instance.GetComponentInChildren<Animator> ().Play ("CamShake");

			// Halving comes after the other changes, so an "earthq" type with opinionEffect of 2
			// or less ends at 20, and a "fire" type at 10 becomes 70, then 35.
			foreach (ReportType repType in GameManager.instance.reportGenerator.reportTypes.Values)
            {
                if(repType.type== "fire")
                    repType.popularity *= 7;

                if (repType.type == "earthq")
                    repType.popularity = 40;

                if (repType.opinionEffect <= 2)
                    repType.popularity /= 2;
            }

            GameManager.instance.reportGenerator.updatePopularity();

			yield return waitByGameplayTime (8);

			for (int i = 0; i < 5; i++)
				 {
				// Picks any of the four report IDs, so repeats can occur.
				GameManager.instance.addReportByID (eventsTypes[Random.Range(0,eventsTypes.Length)]);
				 yield return waitByGameplayTime (1);
                 }

			GameManager.instance.reportGenerator.timeToNextGeneration -= GameManager.instance.getGameTimeDelta();

			// Polls once per frame until the quake sound stops.
			while (ScenarioEventBehaviour.instance.GetComponent<AudioSource>().isPlaying)
				yield return null;

		yield return playConversations(null,10);
        }

		public override void loadEventConversations()
		{
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("287", null, false));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("288", null, false));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("289", null, false));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("290", null, false));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("291", null, false));
        }
    }

}
