/*
 * The game character that can be fought, shot and hurt in a scene, delegating health, aim and
 * damage to a Fighter it owns. When hit hard enough it swaps itself out of the scene:
 * notifyInjuried puts an Injuried body in its place under the same id, and die puts a dead body
 * there, writes to the scene report, lowers its opinion scores and counts the death.
 */
using UnityEngine;
using Cyvilin.Managers;
using Cyvilin.General;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyvilin.Assets;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// Lets XmlSerializer write and read an Injuried object wherever an EventPerson is declared.
	/// </summary>
	[XmlInclude(typeof(Injuried))]
	public class EventPerson : EventElement, Fightable {
		[XmlIgnore]
		public Fighter fighter;
		public string personTypeCode;
		[XmlIgnore]
		public PersonDetails appearance=new PersonDetails();

		[XmlIgnore]
		private EquipmentInstance weapon;

		public EventPerson()
		{
			// The serializer also runs this constructor, so a loaded person gets a fresh Fighter
			// because the field itself is not saved.
			fighter = new Fighter (this);
		}

		public virtual string getPersonTypeCode (){
			return personTypeCode;
		}

		public void die ()
		{
			scene.removeElement (this);
			// The dead body reuses this person's appearance and goes in under the same id, so it
			// takes the person's place.
			EventDead deadBody = new EventDead(scene, appearance);
			scene.addElement (id, deadBody);
			scene.reportInstance.addReportEntry(LocalizationEditor.LEManager.Get("afterActionReport.has_died").Replace("{1}", getName())	);
			scene.reportInstance.finalOpinion-=10;
			scene.reportInstance.onIgnoreOpinion -= 10;
			scene.reportInstance.onIgnoreOpinionSet = true;
			Singleton<GameManager>.instance.levelData.statistics.death ++;
			// Only an injured body that came from a team member goes on to link the body and to
			// record that member's death.
			if (this is Injuried && ((this as Injuried).whatWasIt is TeamMember)) {
				TeamMember tm=((this as Injuried).whatWasIt) as TeamMember;
				deadBody.whatWasIt=tm;
				Singleton<GameManager>.instance.levelData.statistics.addTeamMemberEvent(tm, TeamMemberEvent.TeamMemberEventType.DEAD);
				// Dropping the dead member from the unassigned pool stops it being offered for new
				// assignments.
				Singleton<GameManager>.instance.levelData.unassignedPoliceman.Remove(tm);

					}
		}

		internal virtual Sprite getTypeSprite ()
		{
			// Resources.Load gives null when no icon exists for the type code; setPersonType on
			// the tag hides the icon in that case.
			return Resources.Load<Sprite> ("Icons/PersonIcons/PersonIcon_" + getPersonTypeCode ());
		}


		public virtual void setHealthPoints(float hp)
		{
			fighter.healthPoints = hp;
		}
		public virtual void notifyFightStarts ()
		{

		}
		/// <summary>
		/// Called by the shooter's Fighter before the shot lands; only people who fight back
		/// (criminals) react.
		/// </summary>
		public virtual void notifyIsShotAtBy (Fightable shooter)
		{

		}
		public override string getName ()
		{
			// A set text wins; otherwise the result has the form "name (typeName)".
			if (!string.IsNullOrEmpty (text)) {
				return text;		
			} else {
				return (appearance.name + " ("+typeName+")");		
			}
		}
		public virtual float getHealthPoints ()
		{
			return fighter.healthPoints;
		}
		public virtual void takeDamage (Fightable shooter, EquipmentInstance weapon)
		{
			fighter.takeDamage (shooter, weapon);
		}
		public virtual void shootAt (Fightable target)
		{
			Debug.LogError ("shouldnt happen");
		}
		public virtual void notifyInjuried ()
		{
			scene.reportInstance.addReportEntry(LocalizationEditor.LEManager.Get("afterActionReport.severly_injured").Replace("{1}", getName()));
			scene.removeElement (this);
			Injuried injuriedBody = new Injuried(scene, appearance);
			// The Injuried body gets a negative hpChange between -0.5 and -0.05 and starts with
			// this person's current health.
			injuriedBody.hpChange=Random.Range(-0.05f,-0.5f);
			injuriedBody.fighter.healthPoints = fighter.healthPoints;
			scene.addElement (id, injuriedBody);
		}
		public virtual void notifyDead ()
		{
			die ();
		}

		public bool hasVest ()
		{
			return false;
		}
		internal void setWeapon (string value)
		{
			Debug.Log ("weapon set: '" + value + "'");
			weapon = new EquipmentInstance (Singleton<GameContent>.instance.allTypeEquipent [value]);
		}
		
		public EquipmentInstance getWeapon ()
		{
			return weapon;
		}
		
		public OnSiteElementUI getOnSiteElement ()
		{
			return fighter.fightIcon;
		}
		
		public float getMarksmanship ()
		{
			return fighter.marksmanship;
		}
		

	}
}
