/*
 * Player component with no members of its own, reached through PlayerBase.Expirience.
 */
using UnityEngine;
namespace Cyvilin.Player
{
    public class PlayerExpirience : Cyvilin.General.BaseComponent<PlayerBase>
    {
    }
}
