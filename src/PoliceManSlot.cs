/*
 * Single-item drop slot whose item is its first child, if any. A dragged tag dropped on an empty
 * slot is reparented into the slot and its scale reset to 1, and on a filled slot nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cyvilin.General;
using Cyvilin.GameLogic;

public class PolicemanSlot : MonoBehaviour, IEventSystemHandler, IDropHandler
{
    public GameObject item
    {
        get
        {
            if (transform.childCount > 0)
                return transform.GetChild(0).gameObject;
            return null;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!item)
        {
            Singleton<DragHandeler>.instance.tagBeingDragged.transform.SetParent(this.transform);
            // Reparenting under a scaled parent can change the tag's local scale, so it is set
            // back to one.
            Singleton<DragHandeler>.instance.tagBeingDragged.transform.localScale = Vector3.one;
        }
    }
}
