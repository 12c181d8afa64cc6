namespace Cyvilin.Behaviour
{
	/// <summary>
	/// A squad that can no longer work drives back to its station and stays out of service.
	/// </summary>
	public class PoliceBehaviourStateOff : PoliceBehaviourState
	{
		public PoliceBehaviourStateOff (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		public override void setActive ()
		{
			controller.targetReport = null;
			controller.changeStateTo (this);
			controller.follower.goTo (controller.getBasePosition (), null);
		}

		public override void goToBase ()
		{
		}

		public override void goToPlace (UnityEngine.Vector3 point)
		{
		}

		public override void goToReport (Cyvilin.Report.ReportBase report)
		{
		}

		public override string getName ()
		{
			return "OFF";
		}
	}
}
