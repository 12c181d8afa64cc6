/*
 * Fires a UnityEvent after a set number of pointer clicks, each within maxClickDeltaTime of the
 * previous one. With numOfClicks 3 and 0.3 seconds, clicks at 0, 0.2 and 0.4 fire it; a gap over
 * 0.3 restarts the count at 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MultipleClickInput : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
    public float maxClickDeltaTime;
    public int numOfClicks;
    public UnityEvent action;
    private int count;
    private float lastClickTime;

    public void OnPointerClick(PointerEventData eventData)
    {
        if ((this.count == 0) || ((eventData.clickTime - this.lastClickTime) <= this.maxClickDeltaTime))
        {
            this.count++;
        }
        else
        {
            this.count = 1;
        }
        if (this.count >= this.numOfClicks)
        {
            if (this.action != null)
            {
                this.action.Invoke();
            }
            // Resets after firing so the next click starts a new sequence.
            this.count = 0;
        }
        this.lastClickTime = eventData.clickTime;
    }
}
