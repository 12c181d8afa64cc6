using Cyvilin.Report;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit drives from one road node to another at random, and turns to an incident it sees.
	/// </summary>
	public class PoliceBehaviourStatePatrol : PoliceBehaviourState
	{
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

		public override void ReactToVision (ReportBase report)
		{
			goToReport (report);
		}

		public override string getName ()
		{
			return "PATROL";
		}
	}
}
