/*
 * Player component with no members of its own, reached through PlayerBase.Resources.
 */
using UnityEngine;
namespace Cyvilin.Player
{
    public class PlayerResources : Cyvilin.General.BaseComponent<PlayerBase>
    {
    }
}
