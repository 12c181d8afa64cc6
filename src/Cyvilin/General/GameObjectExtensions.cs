using UnityEngine;

namespace Cyvilin.General
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Fills the field with the object's component of type T on first use and returns it.
        /// </summary>
        public static T GetReference<T>(this GameObject gameObject, ref T field) where T : Component
        {
            if (field == null)
                field = gameObject.GetComponent<T>();
            return field;
        }
    }
}
