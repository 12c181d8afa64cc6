using UnityEngine;

namespace Cyvilin.General
{
    /// <summary>
    /// Base of the scene-wide managers. instance is the scene's object of type T, or null where
    /// the scene has none; it is taken on Awake, or looked up when read before that.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
                _instance = this as T;
            InitializeSingleton();
        }

        /// <summary>
        /// Called once from Awake.
        /// </summary>
        protected virtual void InitializeSingleton()
        {
        }
    }
}
