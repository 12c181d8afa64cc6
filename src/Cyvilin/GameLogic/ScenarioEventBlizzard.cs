namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The blizzard event: a city's level names it by "event_blizzard", and ScenarioEvent.isBlizzard
    /// asks whether the logged duty is one of its duties. It has no script of its own.
    /// </summary>
    public class ScenarioEventBlizzard : ScenarioEvent
    {
        public ScenarioEventBlizzard()
        {
            duties.Add(0);
        }
    }
}
