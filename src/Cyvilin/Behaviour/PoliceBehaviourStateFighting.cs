/*
 * Police behaviour state for the fight at a report site. Entering it takes the controller's target
 * report, turns the siren red and shows the unit from behind. Each behave tick sends the unit off
 * once its squad can no longer work.
 */
using UnityEngine;
using Cyvilin.Police;

namespace Cyvilin.Behaviour
{
	public class PoliceBehaviourStateFighting : PoliceBehaviourStateOnsite
	{
		public PoliceBehaviourStateFighting (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{

		}

		public override void setActive()
		{
			atReport = controller.getTargetReport();
			controller.policeBase.GetComponent<Cyvilin.Police.PoliceVisual> ().setSyreneRed ();
			controller.changeStateTo (this);
			controller.policeBase.setVisual (VisualUtils.VISUAL_TYPES.BACK);
		}

		public override void onNext()
		{
			// Brings back the front-facing visual that setActive replaced with the back view.
			controller.policeBase.setVisual (VisualUtils.VISUAL_TYPES.FRONT);
		}

		public override string getName()
		{
			return "FIGHT";
		}

		public override void behave ()
		{
			base.behave ();

			PoliceBase me = controller.BaseObject as PoliceBase;

			if(!me.squad.canWork())
			{
				controller.goOff();
			}
		}
	}
}
