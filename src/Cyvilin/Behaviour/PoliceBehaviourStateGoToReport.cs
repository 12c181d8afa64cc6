using Cyvilin.Report;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit drives to an incident's marker, counted among the units assigned to it; on arrival
	/// it is on site.
	/// </summary>
	public class PoliceBehaviourStateGoToReport : PoliceBehaviourState
	{
		public PoliceBehaviourStateGoToReport (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		public void setFor (ReportBase report)
		{
			controller.targetReport = report;
			setActive ();
			if (!report.assignedTeams.Contains (controller.policeBase)) {
				report.assignedTeams.Add (controller.policeBase);
			}
			controller.follower.goTo (report.transform.localPosition, arrive);
		}

		private void arrive ()
		{
			if (controller.getState () == this) {
				controller.stateOnsite.setActive ();
			}
		}

		/// <summary>
		/// An incident gone before the unit arrives sends it back.
		/// </summary>
		public override void behave ()
		{
			if (!controller.targetReport) {
				base.goToBase ();
			}
		}

		/// <summary>
		/// The end of the incident the unit left for this one (a found search target) does not call
		/// it back.
		/// </summary>
		public override void goToBase ()
		{
		}

		public override void onNext ()
		{
			if (controller.targetReport) {
				controller.targetReport.assignedTeams.Remove (controller.policeBase);
			}
		}

		public override string getName ()
		{
			return "GO TO REPORT";
		}
	}
}
