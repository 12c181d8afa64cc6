namespace Cyvilin.GameLogic
{
    /// <summary>
    /// A level's figures, kept for the current duty (LevelData.statistics) and for the whole level
    /// (LevelData.globalStatistics).
    /// </summary>
    public partial class Statistics
    {
        public int dutiesDone;
        public float reputation;
        public int reportsDoneTotal;
        public int ticketsGivenTotal;
        public int criminalsCatched;
        public int injuriedInHospital;
        public int firstAidGiven;
        public int death;
    }
}
