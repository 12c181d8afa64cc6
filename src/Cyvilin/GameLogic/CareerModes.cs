namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The career's modes, in the order of the menu's mode buttons. STORY and CAMPAIGN both name the
    /// story mode, whose saves are under Stories/.
    /// </summary>
    public enum CareerModes
    {
        STORY = 0,
        CAMPAIGN = 0,
        DAILYROUTINE = 1,
        SINGLECITY = 2,
    }
}
