/*
 * A singleton that calls Initialize on each IInitializable found on its own object and its active
 * children when it initializes. It also switches every object in gameHUD off or on together and
 * records which one it did in isHidden.
 */
using UnityEngine;
using Cyvilin.General;

namespace Cyvilin.Managers
{
    public class GUIGameManager : Singleton<GUIGameManager>
    {
        public GameObject[] gameHUD;

        /// <summary>
        /// Only hideHUD and showHUD keep this flag matching the objects in gameHUD.
        /// </summary>
        public bool isHidden;

        void Start()
        {
            this.transform.position = Vector3.zero;
        }

        protected override void InitializeSingleton()
        {
            IInitializable[] components = GetComponentsInChildren<IInitializable>();

            foreach (IInitializable init in components)
                init.Initialize();
        }

        public void hideHUD()
        {
            foreach (GameObject g in gameHUD)
            {
                g.SetActive(false);
            }

            isHidden = true;
        }

        public void showHUD()
        {
            foreach (GameObject g in gameHUD)
            {
                g.SetActive(true);
            }

            isHidden = false;
        }
    }
}
