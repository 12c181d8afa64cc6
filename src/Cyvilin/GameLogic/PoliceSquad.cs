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
	}
}
