namespace Cyvilin.General
{
    /// <summary>
    /// Marks the part that shows its owner on the map.
    /// </summary>
    public interface IVisual
    {
    }
}
