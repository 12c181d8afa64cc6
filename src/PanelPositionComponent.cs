/*
 * Moves its RectTransform to one anchored position when enabled and to another when disabled.
 * anchoredPosition is two-dimensional, so the z of each Vector3 is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPositionComponent : MonoBehaviour
{
	public Vector3 positionOnEnable;
    public Vector3 positionOnDisable;

    private void OnEnable()
    {
        GetComponent<RectTransform>().anchoredPosition = positionOnEnable;        
    }

    private void OnDisable()
    {
        GetComponent<RectTransform>().anchoredPosition = positionOnDisable;
    }
}
