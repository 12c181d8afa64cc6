using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Police;
using Cyvilin.Report;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit drives from one road node to another at random, and turns to an incident it sees.
	/// </summary>
	public class PoliceBehaviourStatePatrol : PoliceBehaviourState
	{
		/// <summary>
		/// How far (map units) a patrol sees at a visibility of 1.
		/// </summary>
		public const float VISION = 10f;

		public PoliceBehaviourStatePatrol (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		public override void setActive ()
		{
			controller.targetReport = null;
			controller.changeStateTo (this);
			next ();
		}

		private void next ()
		{
			if (controller.getState () == this) {
				controller.follower.goTo (controller.follower.getRandomRoadPoint (), next);
			}
		}

		/// <summary>
		/// The unit sees an incident within its vehicle's sight (VISION map units at visibility 1).
		/// </summary>
		public override void behave ()
		{
			PoliceBase unit = controller.policeBase;
			float sight = VISION * unit.squad.vehicles [0].ofType.visibility;
			foreach (ReportBase report in Singleton<GameManager>.instance.reportList) {
				if (report && !report.hided && Vector2.Distance (report.transform.position, unit.transform.position) < sight) {
					unit.ReactToVision (report);
					return;
				}
			}
		}

		public override void ReactToVision (ReportBase report)
		{
			goToReport (report);
		}

		/// <summary>
		/// The end of the incident that sent the unit on patrol does not call it back.
		/// </summary>
		public override void goToBase ()
		{
		}

		public override string getName ()
		{
			return "PATROL";
		}
	}
}
