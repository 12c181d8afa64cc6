/*
 * Acts as a drop target for the vehicle drag handler. It accepts a dragged tag only when the slot
 * has no child yet and the tag's game logic object is a police vehicle instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvilin.GameLogic;

public class SlotVehicle : MonoBehaviour, IDropHandler
{
    public GameObject item {
        get {
            // The first child is treated as the item, so any child at all marks the slot as
            // occupied.
            if (transform.childCount > 0) {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    #region IDropHandler implementation

    public void OnDrop (PointerEventData eventData)
    {

        if (!item)
        {
            GameLogicObject glo = VehicleDragHandeler.itemBeingDragged.GetComponent<DragableTag>().gameLogicObject;
            // Exact type comparison, so subclasses of PoliceVehicleInstance are turned away.
            if (glo.GetType() == typeof(PoliceVehicleInstance))
            {
                // Reparenting here is what tells OnEndDrag that the drop succeeded.
                VehicleDragHandeler.itemBeingDragged.transform.SetParent(transform);
            }
        }
    }
    #endregion

}
