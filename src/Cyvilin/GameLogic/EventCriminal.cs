using System.Collections.Generic;
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// A criminal or suspect on site (the scene's witnesses and passers-by are built as one too).
	/// The police work it until it is arrested: it is then replaced, under the same id, by an
	/// EventCriminalInChains waiting for a custody seat. One that will fight ("willFight=true" in
	/// the scene's elementProperties, or any with the console's "alwaysfight") starts a fight when
	/// the police take it on and shoots at the team members on site until it is down.
	/// </summary>
	public class EventCriminal : EventPerson
	{
		public enum CRIMINAL_STATES
		{
			STATE_IDLE,
			STATE_FIGHTING,
			STATE_INCHAINS
		}

		public CRIMINAL_STATES state = CRIMINAL_STATES.STATE_IDLE;
		public bool willFight;

		public EventCriminal ()
		{
		}

		public EventCriminal (EventScene scene)
		{
			this.scene = scene;
			// Thirty units of police work to arrest.
			timeToResolve = 30;
			personTypeCode = "Criminal";
			typeName = LEManager.Get ("ee.criminal");
		}

		public override string getCode ()
		{
			return "CRIMINAL";
		}

		public override void startResolveBy (TeamMember member)
		{
			base.startResolveBy (member);
			if ((willFight || Preferences.alwaysFight) && state == CRIMINAL_STATES.STATE_IDLE) {
				state = CRIMINAL_STATES.STATE_FIGHTING;
				scene.notifyFightStartsBy (this);
			}
		}

		public override void notifyFightStarts ()
		{
			if ((willFight || Preferences.alwaysFight) && state == CRIMINAL_STATES.STATE_IDLE) {
				state = CRIMINAL_STATES.STATE_FIGHTING;
			}
		}

		/// <summary>
		/// While fighting, shoots at a random team member on site each time its weapon is ready.
		/// </summary>
		public override void iterate (float virtualTime)
		{
			if (state != CRIMINAL_STATES.STATE_FIGHTING) {
				return;
			}
			List<Fightable> members = scene.getMembers ();
			if (members.Count > 0 && (fighter.timeToShoot -= virtualTime) <= 0f) {
				shootAt (members [UnityEngine.Random.Range (0, members.Count)]);
			}
		}

		public override void shootAt (Fightable target)
		{
			fighter.shootAt (target);
		}

		public override bool resolve (MemberBehavior resolver)
		{
			if (state == CRIMINAL_STATES.STATE_FIGHTING) {
				return false;
			}
			timeToResolve -= resolver.getEfficiencyFor (this) * Singleton<GameManager>.instance.getGameTimeDelta ();
			if (timeToResolve <= 0) {
				scene.removeElement (this);
				scene.addElement (id, new EventCriminalInChains (this));
				return true;
			}
			return false;
		}

		public override bool isResolved ()
		{
			return timeToResolve <= 0 && state != CRIMINAL_STATES.STATE_FIGHTING;
		}
	}
}
