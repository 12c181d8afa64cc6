/*
 * Gives a player object access to its experience, achievements and resources components. Each
 * property passes its private field by reference to GetReference on this GameObject and returns
 * what that call gives back.
 */
using UnityEngine;
using Cyvilin.General;
namespace Cyvilin.Player
{
    public class PlayerBase : MonoBehaviour
    {
        private PlayerExpirience expirience;
        public PlayerExpirience Expirience { get { return this.gameObject.GetReference(ref this.expirience); } }

        private PlayerAchievements achievements;
        public PlayerAchievements Achievements { get { return this.gameObject.GetReference(ref this.achievements); } }

        private PlayerResources resources;
        public PlayerResources Resources { get { return this.gameObject.GetReference(ref this.resources); } }
    }
}
