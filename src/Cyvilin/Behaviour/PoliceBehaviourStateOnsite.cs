using UnityEngine;
using Cyvilin.Report;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit is at an incident: its squad is one of the scene's squads and its members work the
	/// scene's elements (the scene runs them).
	/// </summary>
	public class PoliceBehaviourStateOnsite : PoliceBehaviourState
	{
		public ReportBase atReport;

		public PoliceBehaviourStateOnsite (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		/// <summary>
		/// The unit joins the incident's scene.
		/// </summary>
		public override void setActive ()
		{
			atReport = controller.getTargetReport ();
			controller.changeStateTo (this);
			controller.follower.stop ();
			atReport.reportInstance.eventScene.addSquad (controller.policeBase.squad);
		}

		public override string getName ()
		{
			return "ON SITE";
		}

		/// <summary>
		/// The scene's squad leaves the scene before it drives elsewhere.
		/// </summary>
		public override void goToPlace (Vector3 point)
		{
			controller.policeBase.leaveReportOrder ();
			base.goToPlace (point);
		}

		public override void goToReport (ReportBase report)
		{
			if (report == atReport) {
				return;
			}
			controller.policeBase.leaveReportOrder ();
			base.goToReport (report);
		}

		/// <summary>
		/// Whether the unit may leave on its own (as a full ambulance does): only in this state,
		/// not while it fights.
		/// </summary>
		public bool canLeaveReport ()
		{
			return controller.getState () == this;
		}
	}
}
