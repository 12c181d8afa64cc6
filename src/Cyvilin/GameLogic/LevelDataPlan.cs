using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The level's plan: its scripted calls per duty, the conditions that end the city, and the
    /// scenario event it runs (saved by id, scenarioEventid).
    /// </summary>
    public partial class LevelData
    {
        public ScenarioConversations scenarioConversations = new ScenarioConversations();
        public ScenarioEndConditions endConditions = new ScenarioEndConditions();

        [XmlIgnore]
        public ScenarioEvent scenarioEvent;
    }
}
