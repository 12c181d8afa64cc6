/*
 * Toggles a time control panel between shown and hidden on each click by playing the matching
 * animator state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TimeControlPanelComponent : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
    public Animator timeControlPanelAnimator;
    /// <summary>
    /// Starts hidden, so the first click plays "Time Control Pannel Down".
    /// </summary>
    public bool isHidden = true;

    public void hide()
    {
        this.timeControlPanelAnimator.Play("Time Control Pannel Up");
        // The flag changes at once, before the animation finishes.
        this.isHidden = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.isHidden)
        {
            this.show();
        }
        else
        {
            this.hide();
        }
    }

    public void show()
    {
        this.timeControlPanelAnimator.Play("Time Control Pannel Down");
        this.isHidden = false;
    }
}
