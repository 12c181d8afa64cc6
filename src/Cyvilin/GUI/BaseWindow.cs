using UnityEngine;

namespace Cyvilin.GUI
{
    /// <summary>
    /// A window that is shown and hidden by switching its GameObject on and off.
    /// </summary>
    public class BaseWindow : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ChangeState()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
