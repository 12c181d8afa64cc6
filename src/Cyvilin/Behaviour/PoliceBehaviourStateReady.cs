namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit stands at its station, ready for a call.
	/// </summary>
	public class PoliceBehaviourStateReady : PoliceBehaviourState
	{
		public PoliceBehaviourStateReady (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		public override string getName ()
		{
			return "READY";
		}

		/// <summary>
		/// Already at the station.
		/// </summary>
		public override void goToBase ()
		{
		}
	}
}
