using System;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// One person of the staff: a policeman, a medic or a fireman, with a random identity, two
	/// equipment slots and the squad it serves in.
	/// </summary>
	[Serializable]
	[XmlInclude (typeof(Policeman)), XmlInclude (typeof(Medic)), XmlInclude (typeof(Fireman))]
	public abstract partial class TeamMember : GameLogicObject
	{
		/// <summary>
		/// The service: "police", "medical" or "fire", matched against EquipmentType.type.
		/// </summary>
		public string type;
		public PersonDetails appearance = new PersonDetails ();
		public EquipmentInstance equipment1;
		public EquipmentInstance equipment2;
		public int drivingSkill;
		public int experience;
		public Fighter fighter = new Fighter ();

		[XmlIgnore, NonSerialized]
		public PoliceSquad assignedTo;

		protected TeamMember ()
		{
		}

		/// <summary>
		/// A new person: a random identity and a hat of the service.
		/// </summary>
		protected TeamMember (string ofTypeId, string type, int hatNo)
		{
			this.ofTypeId = ofTypeId;
			this.type = type;
			appearance.hatNo = hatNo;
			appearance.rank = 1;
			appearance.randomizeRest ();
			drivingSkill = UnityEngine.Random.Range (1, 4);
			fighter.marksmanship = UnityEngine.Random.Range (1f, 2.5f);
		}

		public override string getName ()
		{
			return appearance.name;
		}

		/// <summary>
		/// Hired from the recruits: the member joins the free officers.
		/// </summary>
		public override void buyThisType ()
		{
			Cyvilin.Managers.GameManager.instance.levelData.recruitablePoliceman.Remove (this);
			Cyvilin.Managers.ManagmentManager.instance.addUnassignedMember (this);
		}

		/// <summary>
		/// Takes the member out of its squad; the caller puts it where it goes next.
		/// </summary>
		public void unassignThis ()
		{
			assignedTo.members.Remove (this);
			assignedTo = null;
		}

		public void unassingEquipmentFromPoliceman (EquipmentInstance equipment)
		{
			if (equipment1 == equipment)
				equipment1 = null;
			if (equipment2 == equipment)
				equipment2 = null;
			equipment.assignedToPoliceman = null;
		}

		public bool hasEquipment (string equipmentId)
		{
			return (equipment1 != null && equipment1.ofTypeId == equipmentId) || (equipment2 != null && equipment2.ofTypeId == equipmentId);
		}
	}

	[Serializable]
	public class Policeman : TeamMember
	{
		public Policeman () : base ("tm_policeman", "police", 1)
		{
		}
	}

	[Serializable]
	public class Medic : TeamMember
	{
		public Medic () : base ("tm_medic", "medical", 2)
		{
		}
	}

	[Serializable]
	public class Fireman : TeamMember
	{
		public Fireman () : base ("tm_fireman", "fire", 3)
		{
		}
	}
}
