/*
 * Player component that implements IInfo but declares no members of its own.
 */
using Cyvilin.General;
namespace Cyvilin.Player
{
    public class PlayerInfo : Cyvilin.General.BaseComponent<PlayerBase>, Cyvilin.General.IInfo
    {
    }
}
