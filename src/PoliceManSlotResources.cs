/*
 * Drop slot in the resources area. An empty slot takes the dragged tag as its child.
 */
using UnityEngine;
using Cyvilin.Managers;
using Cyvilin.General;
using Cyvilin.GameLogic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PolicemanSlotResources : MonoBehaviour, IEventSystemHandler, IDropHandler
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
        if (!item && Singleton<DragHandeler>.instance.tagBeingDragged != null)
        {
            Singleton<DragHandeler>.instance.tagBeingDragged.transform.SetParent(this.transform);
        }
        // Origin is set to the squad list even when the slot was already filled and the tag was
        // not reparented, so the tag's next drop target treats it as coming from the squad list.
        if(Singleton<DragHandeler>.instance.tagBeingDragged != null)
        {
            Singleton<DragHandeler>.instance.tagBeingDragged.Origin = Singleton<ManagmentManager>.instance.SquadList;
        }
    }


}
