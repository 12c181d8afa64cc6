/*
 * Declares a singleton manager with the same shape, overriding the initialization hook with an
 * empty body.
 */
using UnityEngine;
using Cyvilin.General;

namespace Cyvilin.Managers
{
    public class EffectsManager : Singleton<EffectsManager>
    {
        #region Singleton :: Initialization

        protected override void InitializeSingleton()
        {
        }

        #endregion
    }
}
