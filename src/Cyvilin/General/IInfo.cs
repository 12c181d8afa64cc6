namespace Cyvilin.General
{
    /// <summary>
    /// Marks the part that describes its owner.
    /// </summary>
    public interface IInfo
    {
    }
}
