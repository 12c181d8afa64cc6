/*
 * Models a fire, or a technical obstacle when isTechnical is set, as an amount of work that starts
 * at 100. Each iterate adds workChange per unit of time, so an unfought fire can grow. Fires also
 * sometimes hurt a random resolver. Each resolve call subtracts the resolving member's efficiency.
 * Once work reaches zero, it writes an after-action report entry and removes itself from the
 * scene.
 */
using UnityEngine;
using System;
using Cyvilin.Assets;
using Cyvilin.Managers;
using LocalizationEditor;
using Cyvilin.General;
using Cyvilin.Police;
using Cyvilin.GUI;
using Cyvilin.Report;
using UnityEngine.UI;

namespace Cyvilin.GameLogic
{
	public class FireJob : EventElement
	{
		public bool isTechnical;
		public float work;
		public float workChange;

		private float timeToHurt = 30f;

		public FireJob (EventScene es, bool isTechnical = false)
		{
			this.scene = es;
			this.isTechnical = isTechnical;

			if (!isTechnical) {
				this.iconName = "Icons/OnSite/on_site_fire";

				if (workChange != 0) {
					setIconOverlay ("Icons/OnSite/on_site_fire", true);
				}

				typeName = LEManager.Get ("ee.fire");
			} else {
				this.iconName = "Icons/OnSite/on_site_tech";
				typeName = LEManager.Get ("ee.obstacle");
			}

			work = 100;
		}

		public override void iterate (float virtualTime)
		{
			if (isActive) {
				// A spreading fire shows it while nobody fights it (workChange is set after the
				// constructor, so the constructor's check never sees it).
				if (workChange > 0 && !isTechnical && resolvers.Count == 0) {
					setIconOverlay ("Icons/OnSite/on_site_fire", true);
				}
				// Work grows linearly with time and is capped at 1000, e.g. workChange 2 over
				// virtualTime 0.5 adds 1.
				work += workChange * virtualTime;
				if (work > 1000) {
					work = 1000;
				}

				// The countdown is decremented before the isTechnical check, and only fires re-arm
				// it, using Unity's integer Random.Range, so 20 to 29.
				if ((this.timeToHurt -= virtualTime) < 0f && !isTechnical) {
					timeToHurt = UnityEngine.Random.Range (20, 30);
					if (resolvers.Count > 0) {
						UnityEngine.Debug.LogWarning ("Fire hurts someone...");

						int targetResolverIndex = UnityEngine.Random.Range (0, resolvers.Count);
						// Random.value lies between 0 and 1, so a resolver with fire resistance
						// 0.3 is hurt about 70% of the time the timer expires.
						if (resolvers [targetResolverIndex].getFireResistance () < UnityEngine.Random.value) {
							resolvers [targetResolverIndex].fighter.changeHPBy (UnityEngine.Random.Range (-5, -16));
						}
					}
				}
			}
		}

		public override bool resolve (MemberBehavior member)
		{
			// Work drops by efficiency times the game time delta, e.g. 100 minus 10 × 0.5 leaves
			// 95.
			work -= member.getEfficiencyFor (this) * Cyvilin.General.Singleton<GameManager>.instance.getGameTimeDelta ();

			// timeToResolve mirrors the remaining work, so it falls along with it.
			timeToResolve = work;
			if (work <= 0) {
				if (!isTechnical) {
					scene.reportInstance.addReportEntry (LEManager.Get ("afterActionReport.extinguished").Replace ("{1}", this.getName ()));
				} else {
					scene.reportInstance.addReportEntry (LEManager.Get ("afterActionReport.fixed").Replace ("{1}", this.getName ()));
				}

				scene.removeElement (this);
				return true;
			}

			return false;
		}

		public override bool isResolved ()
		{
			if (work <= 0) {
				return true;
			} else {
				return false;
			}
		}

		public override string getCode ()
		{
			if (isTechnical) {
				return "TECH";
			} else {
				return "FIRE";
			}
		}

		public override void startResolveBy (TeamMember member)
		{
			base.startResolveBy (member);

			if (isTechnical) {
				Debug.Log ("TECHJOB IS BEEING RESOLVED!");

				setIconOverlay ("Icons/OnSite/on_site_techwork", true);
			} else {
				Debug.Log ("FIREJOB IS BEEING RESOLVED!");

				setIconOverlay ("Icons/OnSite/on_site_ext", true);
			}
		}

		public override string getName ()
		{
			if (!String.IsNullOrEmpty (text)) {
				return text + " (" + typeName + ")";
			} else {
				return typeName; 
			}
		}
	}
}
