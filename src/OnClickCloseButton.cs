/*
 * Button that hides its parent GameObject when clicked.
 */
using UnityEngine;

public class OnClickCloseButton : MonoBehaviour {

    public GameObject b;

    public void Awake()
    {
        b = gameObject;
        // The listener is added in Awake, so the Button component must be on this same object.
        b.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(closeParent);
    }

    public void closeParent()
    {
        b.transform.parent.gameObject.SetActive(false);
    }
}
