/*
 * Stands for a criminal already in chains on the event scene. It is built from an existing
 * EventCriminal by copying its scene and appearance. It is resolved once a resolver's assigned
 * unit has room and takes the criminal off the scene.
 */
using Cyvilin.General;
using Cyvilin.Police;
using LocalizationEditor;
using Cyvilin.Managers;

namespace Cyvilin.GameLogic
{
	public class EventCriminalInChains : EventCriminal
	{
		private bool taken = false;

		public EventCriminalInChains (EventCriminal eventCriminal)
		{
			this.scene = eventCriminal.scene;
			this.appearance = eventCriminal.appearance;

			this.typeName = LEManager.Get ("ee.needpolt");
			this.setIconOverlay ("Icons/OnSite/on_site_toprison", false);
			state = CRIMINAL_STATES.STATE_INCHAINS;
		}

		public override string getCode ()
		{
			return "CRIMINAL.INCHAINS";
		}

		public override bool resolve (MemberBehavior resolver)
		{
			// When the unit is full, nothing changes and the element stays on the scene to be
			// tried again.
			if (resolver.member.assignedTo.uiElement.hasFreePlace ()) {
				resolver.member.assignedTo.uiElement.takeCriminal (this);
				scene.removeElement (this);
				taken = true;
				return true;
			} else {
				return false;
			}
		}

		public override bool isResolved ()
		{
			return taken;
		}
	}
}
