using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// A squad of the player's services (police, medical, fire): the unit that stands at a
	/// station and is sent to reports.
	/// </summary>
	[Serializable]
	public class PoliceSquad : Squad
	{
		/// <summary>
		/// The squad's card on the management screen.
		/// </summary>
		[XmlIgnore, NonSerialized]
		public SquadPanel squadLabel;

		/// <summary>
		/// A fixed place for the squad's unit (x longitude, y latitude); zero for a station of its
		/// service.
		/// </summary>
		public UnityEngine.Vector2 assignedToPlace;

		/// <summary>
		/// Radio voices the units' lines are recorded in.
		/// </summary>
		public const int VOICES = 4;

		public PoliceSquad ()
		{
		}

		public void assignVehicle (PoliceVehicleInstance vehicle)
		{
			vehicles.Add (vehicle);
			vehicle.assignedTo = this;
		}

		public void unassignVehicle (PoliceVehicleInstance vehicle)
		{
			vehicles.Remove (vehicle);
		}

		/// <summary>
		/// Adds a member (isFirst: as the squad's first, its leader) with the equipment it carries.
		/// </summary>
		public void assignPoliceman (TeamMember member, bool isFirst)
		{
			if (isFirst)
				members.Insert (0, member);
			else
				members.Add (member);
			member.assignedTo = this;
			foreach (EquipmentInstance equipment in new EquipmentInstance[] { member.equipment1, member.equipment2 }) {
				if (equipment != null) {
					equipment.assignedTo = this;
					equipment.assignedToPoliceman = member;
				}
			}
		}

		/// <summary>
		/// A squad drives at its slowest vehicle's speed; 0 without a vehicle.
		/// </summary>
		public float getMaxSpeed ()
		{
			float speed = 0;
			foreach (PoliceVehicleInstance vehicle in vehicles) {
				if (vehicle.ofType == null)
					vehicle.ofType = GameContent.instance.getVehicleTypeById (vehicle.ofTypeId);
				if (speed == 0 || vehicle.ofType.maxSpeed < speed)
					speed = vehicle.ofType.maxSpeed;
			}
			return speed;
		}

		/// <summary>
		/// Seats for criminals in all the squad's vehicles.
		/// </summary>
		public int getMaxCriminals ()
		{
			int seats = 0;
			foreach (PoliceVehicleInstance vehicle in vehicles)
				seats += vehicle.ofType.criminalsSeats;
			return seats;
		}

		/// <summary>
		/// Places for injured in all the squad's vehicles.
		/// </summary>
		public int getMaxInjuried ()
		{
			int places = 0;
			foreach (PoliceVehicleInstance vehicle in vehicles)
				places += vehicle.ofType.placesInjuried;
			return places;
		}

		/// <summary>
		/// The voice (1 to VOICES) the squad's radio lines are played in, by its number.
		/// </summary>
		public int getVoiceId ()
		{
			return (Math.Abs (squadNo - 1) % VOICES) + 1;
		}

		/// <summary>
		/// How fast the squad searches an area: its best vehicle's visibility, half of it while it
		/// only drives through on patrol.
		/// </summary>
		public float getVehBuff (bool patrolling)
		{
			float visibility = 0;
			foreach (PoliceVehicleInstance vehicle in vehicles)
				visibility = Math.Max (visibility, vehicle.ofType.visibility);
			return patrolling ? visibility / 2 : visibility;
		}

		/// <summary>
		/// Whether one of the members can still work (not badly hurt: 50 health or more).
		/// </summary>
		public bool canWork ()
		{
			foreach (TeamMember member in members)
				if (member.fighter.healthPoints >= 50)
					return true;
			return false;
		}
	}
}
