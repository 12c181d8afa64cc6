namespace Cyvilin.General
{
    /// <summary>
    /// What its owner gives when collected.
    /// </summary>
    public interface IReward
    {
        float ExpirienceReward { get; }
        float ResourcesReward { get; }
        void Collect();
    }
}
