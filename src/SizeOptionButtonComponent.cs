/*
 * Button handler that sets GUIMenuManager's scale mode to the value configured on this component.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent()]
public class SizeOptionButtonComponent : MonoBehaviour
{
    public ScaleHelper.SCALE scaleMode;

    private void OnClick()
    {
        Singleton<GUIMenuManager>.instance.setScaleMode(this.scaleMode);
    }

    private void Start()
    {
        // The listener is added in Start, so clicks before Start do nothing.
        base.GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnClick));
    }
}
