using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The level's plan: its scripted calls per duty, the conditions that end the city, the
    /// scenario event it runs (saved by id, scenarioEventid), the squads made on the way, and where
    /// a single-city career is saved.
    /// </summary>
    public partial class LevelData
    {
        public ScenarioConversations scenarioConversations = new ScenarioConversations();
        public ScenarioEndConditions endConditions = new ScenarioEndConditions();

        /// <summary>
        /// The event running this duty; an event set here loads its calls.
        /// </summary>
        [XmlIgnore]
        public ScenarioEvent scenarioEvent
        {
            get { return runningEvent; }
            set
            {
                runningEvent = value;
                if (value != null)
                    value.loadEventConversations();
            }
        }
        ScenarioEvent runningEvent;

        static partial void singleCitySavePath(string cityId, ref string path)
        {
            path = PlayerProfileManager.oneCityLastSave(cityId);
        }

        /// <summary>
        /// A full squad of that vehicle with a new crew that is not one of the level's squads
        /// (reinforcements and support units come and go).
        /// </summary>
        public PoliceSquad generateUnassignedRandomSquad(string vehicleTypeId)
        {
            PoliceVehicleType type = GameContent.instance.allTypeVehicle[vehicleTypeId];
            PoliceSquad squad = LevelDataGenerator.generateRandomSquad(this, vehicleTypeId, type.maxInTeam);
            squads.Remove(squad);
            return squad;
        }
    }
}
