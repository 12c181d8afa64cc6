/*
 * Player component with no members of its own, reached through PlayerBase.Achievements.
 */
using Cyvilin.General;
namespace Cyvilin.Player
{
    public class PlayerAchievements : BaseComponent<PlayerBase>
    {
    }
}
