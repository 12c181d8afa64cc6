using System.Collections.Generic;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The level's people and things: the squads, the staff, vehicles and gear not in a squad,
    /// the people that can be hired, and the buildings on the map.
    /// </summary>
    public partial class LevelData
    {
        public List<PoliceSquad> squads = new List<PoliceSquad>();
        public List<TeamMember> unassignedPoliceman = new List<TeamMember>();
        public List<TeamMember> recruitablePoliceman = new List<TeamMember>();
        public List<PoliceVehicleInstance> unassignedVehicle = new List<PoliceVehicleInstance>();
        public List<EquipmentInstance> unassignedEquipent = new List<EquipmentInstance>();
        public List<InfrastructureInst> infrastructure = new List<InfrastructureInst>();

        /// <summary>
        /// A new empty squad of the level, numbered after the ones it has.
        /// </summary>
        public PoliceSquad createPoliceSquad()
        {
            PoliceSquad squad = new PoliceSquad();
            squads.Add(squad);
            squad.squadNo = squads.Count;
            return squad;
        }

        /// <summary>
        /// A bought vehicle: it waits, without a crew, among the unassigned vehicles.
        /// </summary>
        public void buyVehicle(PoliceVehicleType type)
        {
            unassignedVehicle.Add(new PoliceVehicleInstance(type));
        }

        partial void afterLoad()
        {
            foreach (PoliceSquad squad in squads)
            {
                foreach (PoliceVehicleInstance vehicle in squad.vehicles)
                    vehicle.assignedTo = squad;
                foreach (TeamMember member in squad.members)
                {
                    member.assignedTo = squad;
                    foreach (EquipmentInstance equipment in new EquipmentInstance[] { member.equipment1, member.equipment2 })
                    {
                        if (equipment != null)
                        {
                            equipment.assignedTo = squad;
                            equipment.assignedToPoliceman = member;
                        }
                    }
                }
            }
        }
    }
}
