using System.Xml.Serialization;
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// The member at an incident: its behaviour, its gear in a fight and what happens when it is
	/// hurt. A badly hurt member leaves its squad for the free officers and lies on site as a
	/// bleeding injured person until treated (or dead).
	/// </summary>
	public abstract partial class TeamMember : Fightable
	{
		[XmlIgnore, System.NonSerialized]
		private MemberBehavior behavior;

		/// <summary>
		/// The member's behaviour; one put back into a squad after an injury is fit again.
		/// </summary>
		public MemberBehavior getBehavior ()
		{
			if (behavior == null || (behavior is InjuriedBehavior && assignedTo != null)) {
				if (behavior != null) {
					fighter.healthPoints = 100;
				}
				behavior = new MemberBehavior ();
				behavior.member = this;
			}
			return behavior;
		}

		/// <summary>
		/// The chance (0..1) of shrugging off the fire's burns: firemen 0.3, a fire suit 0.4 more,
		/// a fire mask 0.2 more.
		/// </summary>
		public float getFireResistance ()
		{
			float resistance = type == "fire" ? 0.3f : 0f;
			if (hasEquipment ("e_firesuit")) {
				resistance += 0.4f;
			}
			if (hasEquipment ("e_firemask")) {
				resistance += 0.2f;
			}
			return UnityEngine.Mathf.Min (resistance, 1f);
		}

		public bool hasVest ()
		{
			return hasEquipment ("e_vest");
		}

		public EquipmentInstance getWeapon ()
		{
			if (equipment1 != null && equipment1.isWeapon ()) {
				return equipment1;
			}
			if (equipment2 != null && equipment2.isWeapon ()) {
				return equipment2;
			}
			return null;
		}

		public float getMarksmanship ()
		{
			return fighter.marksmanship;
		}

		public void takeDamage (Fightable shooter, EquipmentInstance weapon)
		{
			fighter.takeDamage (shooter, weapon);
		}

		public void notifyIsShotAtBy (Fightable shooter)
		{
		}

		/// <summary>
		/// Below 50 HP on site: the member leaves its squad for the free officers and a bleeding
		/// injured person standing for it (whatWasIt) takes its place on the scene.
		/// </summary>
		public void notifyInjuried ()
		{
			makeInjuried ();
		}

		/// <summary>
		/// Dead on site: its injured body dies at once (logged as a dead team member).
		/// </summary>
		public void notifyDead ()
		{
			Injuried body = makeInjuried ();
			if (body != null) {
				body.die ();
			}
		}

		private Injuried makeInjuried ()
		{
			MemberBehavior mb = getBehavior ();
			EventScene scene = mb.scene;
			if (scene == null || mb is InjuriedBehavior) {
				return null;
			}
			mb.leaveReport ();
			scene.reportInstance.addReportEntry (LEManager.Get ("afterActionReport.severly_injured").Replace ("{1}", getName ()));
			Injuried body = new Injuried (scene, appearance);
			body.hpChange = UnityEngine.Random.Range (-0.05f, -0.5f);
			body.fighter.healthPoints = fighter.healthPoints;
			body.whatWasIt = this;
			behavior = new InjuriedBehavior ();
			behavior.member = this;
			behavior.state = MemberState.INJURIED;
			if (assignedTo != null) {
				unassignThis ();
			}
			Singleton<GameManager>.instance.levelData.unassignedPoliceman.Add (this);
			string id = "member." + appearance.name;
			while (scene.getElement (id) != null) {
				id += "'";
			}
			scene.addElement (id, body);
			return body;
		}
	}
}
