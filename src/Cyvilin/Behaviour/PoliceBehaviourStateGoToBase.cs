namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit drives back to its station; there it hands over the criminals or injured it
	/// carries and is ready for the next call.
	/// </summary>
	public class PoliceBehaviourStateGoToBase : PoliceBehaviourState
	{
		public PoliceBehaviourStateGoToBase (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		public override void setActive ()
		{
			controller.targetReport = null;
			controller.changeStateTo (this);
			controller.follower.goTo (controller.getBasePosition (), arrive);
		}

		private void arrive ()
		{
			if (controller.getState () != this) {
				return;
			}
			controller.policeBase.dropCriminals ();
			controller.policeBase.dropInjuried ();
			if (controller.getState () == this) {
				controller.GetReadyForNextCall ();
			}
		}

		public override void goToBase ()
		{
		}

		public override string getName ()
		{
			return "GO TO BASE";
		}
	}
}
