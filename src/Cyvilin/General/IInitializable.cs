namespace Cyvilin.General
{
    /// <summary>
    /// A part that GUIGameManager initializes when the game UI starts.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
