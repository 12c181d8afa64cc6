/*
 * Two scripted scenario events run on game time. In each, iterate counts toStart down, and when it
 * drops below zero while roll is set and no conversation is rolling, it clears roll and starts the
 * event coroutine on GameManager. The WA event places four preloaded calls on a fixed timeline and
 * can set off a bomb effect if the third call was left unresolved. The protest event picks its
 * branch from the dutyNo of the "event_riot" log entry. loadEventConversations fills
 * dutyConversations for that branch, and mainEventProtest then plays calls, spawns protest reports
 * or runs the riot flow. The protestRaports array is shared by generateProtests, riotEvent and
 * getCall.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameLogic;

namespace Cyvilin.GameLogic {
	using General;
	using Managers;
	public class ScenarioEventWA : ScenarioEvent {
		/// <summary>
		/// Registers a single duty number: 3 in career mode, 0 otherwise.
		/// </summary>
		public ScenarioEventWA() {
			if (LevelData.isCareer)
				duties.Add(3);
			else duties.Add(0);
		}
		public override void iterate() {
			// The subtraction runs before the other checks on every iteration, so toStart keeps
			// falling while a conversation rolls. The event then fires on the first frame the
			// conversation ends.
			if ((toStart -= GameManager.instance.getGameTimeDelta()) < 0f && roll && !GameManager.instance.isRollingConversation()) {
				// Clearing roll before starting the coroutine means the event can start only once.
				roll = false;
				GameManager.instance.StartCoroutine(washingtonEvent());
			}
		}
		System.Collections.IEnumerator washingtonEvent() {
			UnityEngine.Debug.LogWarning("TERRORISTS EVENT START!");
			// Relies on loadEventConversations having added wa_b1 to wa_b4 in that order.
			Conversation c1 = dutyConversations[0],
						 c2 = dutyConversations[1],
						 c3 = dutyConversations[2],
						 c4 = dutyConversations[3];
			yield return null;
			yield return waitByGameplayTime(6f);
			// Pushes the regular call timer far out so scripted calls are not mixed with ordinary
			// ones.
			GameManager.instance.levelData.scenarioConversations.timeToNextCall = 1000f;
			UnityEngine.Debug.LogWarning("FIRST CALL START!");
			GameManager.instance.newCallButton.newCall(c1);
			yield return null;
			// If the call ends as NOREACTION or UNHANDLED, a fresh wa_b1 is loaded and placed
			// again, so the first call repeats until it is resolved another way. The reloaded
			// instance replaces c1 only, not dutyConversations[0].
			while (c1.rolling || isRinging(c1)) {
				yield return null;
				if (c1.reportInstance.wayResolved == ReportInstance.ResolveType.NOREACTION || c1.reportInstance.wayResolved == ReportInstance.ResolveType.UNHANDLED) {
					c1 = GameManager.instance.levelData.scenarioConversations.loadConversationByID("wa_b1");
					GameManager.instance.newCallButton.newCall(c1);
				}
			}
			UnityEngine.Debug.LogWarning("FIRST CALL END, BUM!");
			yield return waitByGameplayTime(2f);
			// If a report window is open but no report base is on the map yet, the location is set
			// automatically before the explosion plays.
			if (c1.reportInstance.reportWindow != null && c1.reportInstance.eventScene.reportBase == null)
				c1.reportInstance.reportWindow.talkDetailsPanel.actionSetLocation();
			ScenarioEventBehaviour.instance.GetComponent<UnityEngine.AudioSource>().clip = UnityEngine.Resources.Load<UnityEngine.AudioClip>("Audio/Explosion1");
			ScenarioEventBehaviour.instance.GetComponent<UnityEngine.AudioSource>().Play();
			yield return waitByGameplayTime(30f);
			UnityEngine.Debug.LogWarning("TERRORISTS CALL 2!");
			GameManager.instance.newCallButton.newCall(c2);
			yield return waitByGameplayTime(60f);
			// Timeline after the explosion: call 2 comes at 30 s, call 3 at 90 s and call 4 at 150
			// s.
			c3.reportInstance.finalOpinion = 15f;
			c3.reportInstance.setBiggerFinalOpinionEVER();
			GameManager.instance.newCallButton.newCall(c3);
			yield return waitByGameplayTime(60f);
			c4.reportInstance.finalOpinion = 15f;
			c4.reportInstance.setBiggerFinalOpinionEVER();
			GameManager.instance.newCallButton.newCall(c4);
			yield return waitByGameplayTime(90f);
			// 90 s after call 4, which is 150 s after call 3, a third call left unhandled,
			// unreacted or timed out makes its bomb go off. A report base is created, both bomb
			// elements are hidden, and the effect runs.
			if (c3.reportInstance.wayResolved == ReportInstance.ResolveType.NOREACTION || c3.reportInstance.wayResolved == ReportInstance.ResolveType.UNHANDLED || c3.reportInstance.wayResolved == ReportInstance.ResolveType.TIMEOUT) {
				GameManager.instance.createReportBase(c3.reportInstance);
				c3.reportInstance.eventScene.getElement("bombt").isActive = false;
				c3.reportInstance.eventScene.getElement("bomb").isActive = false;
				c3.reportInstance.eventScene.executeBombEffect();
			}
			UnityEngine.Debug.LogWarning("TERRORISTS EVENT ENDED!!");
		}
		public override void loadEventConversations() {
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("wa_b1"));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("wa_b2"));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("wa_b3"));
			dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("wa_b4"));
		}
	}
	public class ScenarioEventProtest : ScenarioEvent {
		/// <summary>
		/// Holds the three protest or riot reports. Report 0 is the anchor that later calls are
		/// placed beside.
		/// </summary>
		private ReportInstance[] protestRaports = new ReportInstance[3];
		/// <summary>
		/// Seconds before the end of duty at which the final scripted call arrives.
		/// </summary>
		private float timerToLastCall = 15f;
		public ScenarioEventProtest() {
            // In career mode there are duties 0 to 2, and the warning is shown unless the riot log
            // entry is at duty 0. Otherwise there are duties 0 and 1, and the warning is always
            // shown.
            if (LevelData.isCareer) {
                for (int z = 0; z < 3; z++) {
                    duties.Add(z);
                }
                if(GameManager.instance.levelData.eventsLog.Find(x => x.id == "event_riot").dutyNo == 0)
                    warningBeforeStart = false;
                else
                    warningBeforeStart = true;
            }
            else {
                for (int z = 0; z < 2; z++) {
                    duties.Add(z);
                }
                warningBeforeStart = true;
            }
		}
		public override void iterate() {
			if ((toStart -= GameManager.instance.getGameTimeDelta()) < 0f && roll && !GameManager.instance.isRollingConversation()) {
				roll = false;
				GameManager.instance.StartCoroutine(mainEventProtest());
			}
		}
		/// <summary>
		/// Loads a new "protest" or "riot" conversation and keeps only its report. A protest report
		/// gets the remaining duty time to react, while a riot report gets 1000. The eventsTypes
		/// pool is overwritten on every call, so the last report created decides it.
		/// </summary>
		public ReportInstance createProtestRep(bool setInCentre, bool isRiot) {
			ReportInstance res;
            if (isRiot == false) {
                res = GameManager.instance.levelData.scenarioConversations.loadConversationByID("protest").reportInstance;
                res.timeLeftToReact = GameManager.instance.timeLeft;
                eventsTypes = new string[] {
				    "rep_blockedroad", "rep_faint", "rep_beatenbypol", "rep_beatenbypol2", "rep_pedehit", "rep_uncons", "rep_trashfire", "rep_passerby", "rep_pickpocket", "rep_panic", "rep_lying"
			    };
            }else {
                res = GameManager.instance.levelData.scenarioConversations.loadConversationByID("riot").reportInstance;
                res.timeLeftToReact = 1000;
                eventsTypes = new string[] {
                    "rep_vandals", "rep_beating", "rep_fight", "rep_rape", "rep_bombing_threat", "rep_assault", "rep_pedehit", "rep_uncons", "rep_trashfire", "rep_gunwound", "rep_shoplifting", "rep_atm", "rep_masstheft", "rep_burningcar", "rep_attackedcar", "rep_blockedroad", "rep_busstop", "rep_roadsign", "rep_passerby", "rep_hydrant", "rep_beatenbypol", "rep_beatenbypol2", "rep_gun_raid", "rep_gang_war"
                };
            }
			// Copies the conversation id into ofType.id, which spawnChance compares against "riot"
			// and "protest". The conversation is then detached.
			res.ofType.id = res.conversation.id;
			res.conversation = null;
			res.ignorable = false;
			res.eventScene.getElements().Values.ToList()[0].timeToResolve = 1000000f;
			// The first report goes to the city centre. Later ones get a random location and the
			// camera follows them.
			if (setInCentre) res.setInCityCentre(null);
			else {
				res.randSafeLocation(20f, 5);
				CameraWork.instance.follow(GameManager.instance.addReport(res).transform,false);
			}
			setEventIcon(res, iconType.scenarioEvent);
			// The report marker moves slowly and spawns incidents around itself in a parallel
			// coroutine.
			res.eventScene.reportBase.GetComponent<Follower.GroundFollower>().maxSpeed = 0.07f;
			res.eventScene.reportBase.startMove();
			GameManager.instance.StartCoroutine(spawnAround(res.eventScene.reportBase, 60f, 15));
			setEventWindow(res, true, false, false);
			return res;
		}
		/// <summary>
		/// Reports appear at 0 s, 80 s and 160 s. Index 0 is created before the first yield, so it
		/// exists as soon as StartCoroutine returns.
		/// </summary>
		public IEnumerator generateProtests(bool isRiot) {
			for (int i = 0; i < protestRaports.Length; ++i) {
				if (i == 0) {
					ScenarioEventBehaviour.instance.playBackgroundMusic("Audio/bg_protest",true);
					protestRaports[i] = createProtestRep(true,isRiot);
				} else {
					// 80 seconds is the gap between protests.
					yield return waitByGameplayTime(80f);
					protestRaports[i] = createProtestRep(false,isRiot);
				}
			}
            // Protest reports are removed once the remaining time, read after the third report
            // spawns, has passed. Riot reports stay.
            if (isRiot == false) {
                yield return waitByGameplayTime(GameManager.instance.timeLeft);
                for (int i = 0; i < protestRaports.Length; ++i)
                    removeEventReport(protestRaports[i]);
            }
		}
		/// <summary>
		/// Branches on the riot log's dutyNo. Career duties are shifted by one against non-career:
		/// career 1 matches non-career 0, and career 2 matches non-career 1.
		/// </summary>
		private IEnumerator mainEventProtest() {
			UnityEngine.Debug.LogWarning("PROTEST START!");
            EventLog eventLog = GameManager.instance.levelData.eventsLog.Find(x => x.id == "event_riot");
            if (LevelData.isCareer) {
                if (eventLog.dutyNo == 0) {
                    // bos1incident is taken out of the list so playConversations skips it. It is
                    // answered later, near the end of duty.
                    Conversation conv = dutyConversations.Find(x => x.id == "bos1incident");
                    dutyConversations.Remove(conv);
                    yield return playConversations(null, 10f);
                    // Example: with 300 s left, the coroutine waits 285 s, blocks further calls,
                    // waits 10 s, and answers bos1incident with about 5 s remaining.
                    yield return waitByGameplayTime(GameManager.instance.timeLeft - timerToLastCall);
                    GameManager.instance.levelData.scenarioConversations.timeToNextCall = 1000f;
                    yield return waitByGameplayTime(timerToLastCall - 5f);
                    GameManager.instance.newCallAnswered(conv);
                }else if (eventLog.dutyNo == 1) {
                    GameManager.instance.StartCoroutine(generateProtests(false));
                    // Safe only because generateProtests fills protestRaports[0] synchronously in
                    // the line above.
                    yield return playConversations(protestRaports[0].eventScene.reportBase, 10f);
                }else if (eventLog.dutyNo == 2) {
                    GameManager.instance.StartCoroutine(riotEvent());
                    
                }
            }else {
                if (eventLog.dutyNo == 0) {
                    GameManager.instance.StartCoroutine(generateProtests(false));
                    yield return playConversations(protestRaports[0].eventScene.reportBase, 10f);
                }else if (eventLog.dutyNo == 1) {
                    GameManager.instance.StartCoroutine(riotEvent());
                }
            }
		}
		/// <summary>
		/// Must mirror the branching in mainEventProtest so every id that getCall or Find looks up
		/// has been loaded.
		/// </summary>
		public override void loadEventConversations() {
            EventLog eventLog = GameManager.instance.levelData.eventsLog.Find(x => x.id == "event_riot");
            if (LevelData.isCareer) {
                if (eventLog.dutyNo == 0) {
                    dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("genbreath", new List<string> { "2gym","2house",
                        "2street", "3gym", "3street", "heartattackgym", "heartattackstreet"}));
                    dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("mia4water", new List<string> { "introb","introc",
						"sureno", "men", "swimyes", "swimrescue", "rescueryes"}));
                    dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("bos1incident"));
                }
				else if(eventLog.dutyNo == 1) {
					loadProtestCalls();
				}else if(eventLog.dutyNo == 2) {
                    loadRiotCalls(true);
				}
            }else {
                if(eventLog.dutyNo == 0) {
                    loadProtestCalls();
                }else if(eventLog.dutyNo == 1) {
                    loadRiotCalls(false);
                }
            }
		}
		/// <summary>
		/// bos2tjam is loaded in career mode only.
		/// </summary>
		public void loadProtestCalls() {
            if (LevelData.isCareer) {
                dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("bos2tjam"));
            }
            dutyConversations.Add(GameManager.instance.levelData.
                scenarioConversations.loadConversationByID("bos3polbeat"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("genvandals",
                new List<string> { "2a", "bus", "two", "group", "destroybuild", "pedestrian", "door", "graffiti", "firen", "injuriesyes", "injfight"}));
        }
        /// <summary>
        /// bos6nguard is loaded only when requested. riotEvent asks for it only in career mode,
        /// which matches loadRiotCalls(true).
        /// </summary>
        public void loadRiotCalls(bool includeNationalGuard) {
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("bos4polfight"));
            dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("bos5shoplift"));
            if (includeNationalGuard) {
                dutyConversations.Add(GameManager.instance.levelData.scenarioConversations.loadConversationByID("bos6nguard"));
            }
        }
		/// <summary>
		/// Riot: more than one police squad gives 0.05, exactly one gives 0.5, none gives 0.9.
		/// Protest: police 1 with medical 1 gives 0.05; police 0 with fire 1 gives 0.5; police 0
		/// with medical 2 gives 0.9. Any other report type gives 0.
		/// </summary>
		public override float spawnChance(ReportInstance hostingEvent, Squad[] squadsOnSite) {
			int policeCount = GameManager.getSpecificTeamCount("police", squadsOnSite);
            if (hostingEvent.ofType.id == "riot") {
                if (policeCount > 1) return 0.05f;
                else if (policeCount == 1) return 0.5f;
                else return 0.9f;
            }else if (hostingEvent.ofType.id == "protest") {
                int medicalCount = GameManager.getSpecificTeamCount("medical", squadsOnSite),
                fireCount = GameManager.getSpecificTeamCount("fire", squadsOnSite);
                if (policeCount > 1 || (policeCount > 0 && (medicalCount > 0 || fireCount > 0))) return 0.05f;
                else if (policeCount == 1 || medicalCount == 1 || fireCount == 1) return 0.5f;
                else if (policeCount == 0) return 0.9f;
            }
			return 0f;
		}
		/// <summary>
		/// Starts the riot reports, blocks regular calls, answers bos4polfight 30 s later, and
		/// rings bos5shoplift 20 s before the next call time.
		/// </summary>
		private IEnumerator riotEvent() {
			GameManager.instance.StartCoroutine(generateProtests(true));
			GameManager.instance.levelData.scenarioConversations.timeToNextCall = 1000f;
			yield return waitByGameplayTime(30f);
			getCall("bos4polfight", true, protestRaports[0].eventScene.reportBase);
			yield return waitByGameplayTime(ScenarioConversations.getTimeToNextCall() - 20f);
			getCall("bos5shoplift", false, protestRaports[0].eventScene.reportBase);
			if (LevelData.isCareer) {
				UnityEngine.Debug.LogWarning("Army arrives in: " + (GameManager.instance.timeLeft - timerToLastCall));
				// The National Guard call arrives with timerToLastCall left, and two army vans are
				// sent to each riot report.
				yield return waitByGameplayTime(GameManager.instance.timeLeft - timerToLastCall);
				Conversation guardCall = getCall("bos6nguard", true, null);
				guardCall.timeLeftToLocalize = 1000000f;
				for (int i = 0; i < protestRaports.Length; ++i)
					GameManager.instance.StartCoroutine(callSupport(2, "ve_armyvan", false, protestRaports[i].eventScene.reportBase));
				while (guardCall.rolling) yield return null;
				// An unhandled or timed-out guard call fails the scenario.
				if (guardCall.reportInstance.wayResolved == ReportInstance.ResolveType.UNHANDLED || guardCall.reportInstance.wayResolved == ReportInstance.ResolveType.TIMEOUT) {
					GameManager.instance.StartCoroutine(failedScenario(guardCall.reportInstance));
					yield break;
				}
				guardCall.reportInstance.reportWindow.btWait.gameObject.SetActive(true);
				List<ReportInstance> reachedReports = new List<ReportInstance>();
				// Polls each frame until every riot report has at least one support squad on site.
				while (reachedReports.Count < protestRaports.Length) {
					for (int s = 0; s < supportSquads.Count; ++s)
						for (int r = 0; r < protestRaports.Length; ++r)
							if (protestRaports[r].eventScene.getSquads().Contains(supportSquads[s]) && !reachedReports.Contains(protestRaports[r]))
								reachedReports.Add(protestRaports[r]);
					yield return null;
				}
				// If any report still has a squad whose first vehicle is a police type, the order
				// was ignored and the scenario fails.
				foreach (ReportInstance report in protestRaports) {
					if (report.eventScene.getSquads().Any(x => x.vehicles[0].ofType.type == "police")) {
						UnityEngine.Debug.Log("Ignored order");
						GameManager.instance.StartCoroutine(failedScenario(guardCall.reportInstance));
						yield break;
					}
				}
				UnityEngine.Debug.Log("Units are canceled");
				yield return waitByGameplayTime(5f);
				// On success the call is scored at 50, added to reputation, marked resolved and
				// recorded. Then the duty ends.
				guardCall.reportInstance.finalOpinion = 50f;
				guardCall.reportInstance.setBiggerFinalOpinionEVER();
				GameManager.instance.addReputation(guardCall.reportInstance.finalOpinion, true);
				guardCall.reportInstance.wayResolved = ReportInstance.ResolveType.RESOLVED;
				GameManager.instance.levelData.statistics.removedReports.Add(guardCall.reportInstance);
				GameManager.instance.endDuty();
				GameManager.instance.timeLeft = 0f;
			} else {
				// Outside career mode the duty ends once time runs out and only the three riot
				// reports remain in the report list.
				while (GameManager.instance.timeLeft > 0f || GameManager.instance.reportList.Count > protestRaports.Length)
					yield return null;
				GameManager.instance.endDuty();
				GameManager.instance.timeLeft = 0f;
			}
		}
		/// <summary>
		/// Looks up a preloaded call by id. When any reportBase is given, the call is placed next
		/// to report 0's base. Answered calls open directly; the rest ring. The conversation is
		/// returned so the caller can watch its state.
		/// </summary>
		private Conversation getCall(string callId, bool callAnswered,Cyvilin.Report.ReportBase reportBase=null) {
			Conversation conversation = dutyConversations.Find(x => x.id == callId);
			if (reportBase) conversation.reportInstance.setCallNextToReport(
			protestRaports[0].eventScene.reportBase, 0.006f);
			if (callAnswered)
				GameManager.instance.newCallAnswered(conversation);
			else GameManager.instance.newCallButton.newCall(conversation);
			return conversation;
		}
	}
}
