namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The concert event: a city's level names it by "event_concert". It has no script of its
    /// own; it falls on the level's first duty.
    /// </summary>
    public class ScenarioEventConcert : ScenarioEvent
    {
        public ScenarioEventConcert()
        {
            duties.Add(0);
        }
    }
}
