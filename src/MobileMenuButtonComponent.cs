/*
 * Wires a menu button, on Awake, to switch GUIMenuManager to a window picked by the current
 * orientation. It falls back to the button's parent object when that window is missing.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent()]
public class MobileMenuButtonComponent : MonoBehaviour
{
    public GameObject landscapeWindow;
    public GameObject portraitWindow;

    public void Awake()
    {
        GameObject window = null;
        if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
        {
            window = this.landscapeWindow;
        }
        else if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.PORTRAIT)
        {
            window = this.portraitWindow;
        }
        // Also covers an unassigned field and an orientation other than the two handled.
        if (!window)
        {
            window = base.transform.parent.gameObject;
        }
        // The window is chosen once here; later orientation changes do not alter what the click
        // opens.
        base.gameObject.GetComponent<Button>().onClick.AddListener(() => Singleton<GUIMenuManager>.instance.changeStateWindow(window));
    }
}
