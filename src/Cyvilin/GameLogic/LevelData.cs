namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The level being played: the city's squads, people, gear, cash, plan and statistics. The
    /// statics say how the menu started it.
    /// </summary>
    public class LevelData
    {
        public static bool isCareer;
        public static CareerModes careerMode;
    }
}
