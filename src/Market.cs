/*
 * Drop target that sells dragged items. Team members get a dismissal popup, and other objects a
 * sale popup at half their type's price. Confirming dismissal strips the member's equipment, and
 * cancelling puts the member back as unassigned. Confirming a sale adds the cash and refreshes the
 * cash button, and cancelling returns the dragged object to the resources.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvilin.Managers;
using LocalizationEditor;
using UnityEngine.Events;
using Cyvilin.GameLogic;
using Cyvilin.General;
using UnityEngine.UI;

public class Market : MonoBehaviour, IEventSystemHandler, IDropHandler// required interface when using the OnDrop method.
{
    public void OnDrop(PointerEventData eventData)
    {
        // If there is a sellable tag being dragged that does not come from the recruitment panel
        if (Singleton<DragHandeler>.instance.tagBeingDragged != null && Singleton<DragHandeler>.instance.tagBeingDragged.gameLogicObject.canSell() && Singleton<DragHandeler>.instance.tagBeingDragged.Origin != Singleton<ManagmentManager>.instance.PolicemanRec)
        {
            //update dragableTag and gameLogicObject account for buy or sell
            sell(Singleton<DragHandeler>.instance.tagBeingDragged.gameLogicObject);

        }
    }

    private void sell(GameLogicObject objectToSell)
    {
        // IsSubclassOf is false for TeamMember itself, so only derived member types take the
        // dismissal path.
        if (objectToSell.GetType().IsSubclassOf(typeof(TeamMember)))
        {
            //dismissMember
            Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.dismissMember").Replace("{1}", objectToSell.getName()), 
                () => { Singleton<ManagmentManager>.instance.removeEquipmentsFromMember(objectToSell as TeamMember); }, 
                () => { Singleton<ManagmentManager>.instance.addUnassignedMember(objectToSell as TeamMember); });
        }
        else
        {
            // The dragged instance is kept so the cancel action can return that same object, while
            // objectToSell may be replaced by its type below.
            GameLogicObject dragged = objectToSell;
            if(objectToSell.GetType() == typeof(PoliceVehicleInstance))
            {
                // Vehicle and equipment instances are priced and named by their type from
                // GameContent, for example a type priced 300 sells for 150.
                objectToSell = Singleton<GameContent>.instance.getVehicleTypeById(objectToSell.ofTypeId);
            }
            else if (objectToSell.GetType() == typeof(EquipmentInstance))
            {
                objectToSell = Singleton<GameContent>.instance.getEquipmentTypeById(objectToSell.ofTypeId);
            }
            int price = GetPrice(objectToSell);
            Singleton<PopUpManager>.instance.displayPopUp(Singleton<PopUpManager>.instance.replaceValues("popup.message.sellResource", objectToSell.getName(), price.ToString()),
                () => { AddCash(price); },
                () => { Singleton<ManagmentManager>.instance.returnToResources(dragged); });
        }
        // Set in both branches, right after the popup is requested.
        Singleton<PopUpManager>.instance.showSaleWindow = true;
    }


    public int GetPrice(GameLogicObject objectToSell)
    {
        // Integer division, so an odd price of 25 yields 12.
        return objectToSell.price / 2;
    }
    public void AddCash(int cash)
    {
        Singleton<GameManager>.instance.levelData.cash += cash;
        Singleton<ManagmentManager>.instance.setCashButton(Singleton<GameManager>.instance.levelData.cash);
    }
}
