/*
 * Sets its RectTransform's sizeDelta to one value when enabled and to another when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelSizeComponent : MonoBehaviour
{
	public Vector2 sizeOnEnable;
	public Vector2 sizeOnDisable;

    private void OnEnable()
    {
		GetComponent<RectTransform>().sizeDelta = sizeOnEnable;
    }

    private void OnDisable()
    {
		GetComponent<RectTransform>().sizeDelta = sizeOnDisable;
    }
}
