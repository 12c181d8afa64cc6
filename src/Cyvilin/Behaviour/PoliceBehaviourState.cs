using UnityEngine;
using Cyvilin.Police;
using Cyvilin.Report;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// One state of a unit on the map (ready at its station, patrolling, driving, on site, ...).
	/// The orders the player or the incidents give (go to a report, a point, the base) go through
	/// the current state, which decides how the unit takes them.
	/// </summary>
	public abstract class PoliceBehaviourState
	{
		protected PoliceBehaviourComponent controller;

		public PoliceBehaviourState (PoliceBehaviourComponent ctrl)
		{
			controller = ctrl;
		}

		/// <summary>
		/// Makes this the unit's state.
		/// </summary>
		public virtual void setActive ()
		{
			controller.changeStateTo (this);
		}

		/// <summary>
		/// Called when the unit leaves this state for another.
		/// </summary>
		public virtual void onNext ()
		{
		}

		/// <summary>
		/// The state's name, shown as the unit's status.
		/// </summary>
		public abstract string getName ();

		/// <summary>
		/// Called every frame while this is the unit's state.
		/// </summary>
		public virtual void behave ()
		{
		}

		public virtual void goToBase ()
		{
			controller.stateGoToBase.setActive ();
		}

		public virtual void goToPlace (Vector3 point)
		{
			controller.stateGoToPlace.setFor (point);
		}

		public virtual void goToReport (ReportBase report)
		{
			controller.stateGoToReport.setFor (report);
		}

		/// <summary>
		/// The unit sees an incident on its way; only a patrol turns to it.
		/// </summary>
		public virtual void ReactToVision (ReportBase report)
		{
		}
	}
}
