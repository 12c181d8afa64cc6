/*
 * Handles drops onto the resources area. A dragged vehicle type or equipment type, or a team
 * member dragged from the recruitment origin, first goes through purchase confirmation. It then
 * gets a popup with its name and price, and accepting that popup buys it. Declining a recruit
 * returns the member to the shop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvilin.General;
using Cyvilin.Map;
using Cyvilin.Managers;

using Cyvilin.GameLogic;

public class AllResources :MonoBehaviour, IDropHandler

	{
	
	public void OnDrop(PointerEventData eventData)
	{	
		if(Singleton<DragHandeler>.instance.tagBeingDragged)
		{
			GameLogicObject gameLogicObject = Singleton<DragHandeler>.instance.tagBeingDragged.gameLogicObject;
			
			// Exact type checks, so subclasses of these two types fall through to the team-member
			// branch test.
			if(gameLogicObject.GetType()==typeof(PoliceVehicleType) || gameLogicObject.GetType() == typeof(EquipmentType))		
			{
			    	
				Singleton<ManagmentManager>.instance.confirmPurchase(()=> { Singleton<PopUpManager>.instance.displayPopUp(Singleton<PopUpManager>.instance.replaceValues("popup.message.buyResource",gameLogicObject.getName(),gameLogicObject.price.ToString()), ()=> {Singleton<ManagmentManager>.instance.buyByDragToResources(gameLogicObject);}, null);});
			}
			else if(gameLogicObject.GetType().IsSubclassOf(typeof(TeamMember)) && Singleton<DragHandeler>.instance.tagBeingDragged.Origin == Singleton<ManagmentManager>.instance.PolicemanRec)
			{
				Singleton<ManagmentManager>.instance.confirmPurchase(()=> { Singleton<PopUpManager>.instance.displayPopUp(Singleton<PopUpManager>.instance.replaceValues("popup.message.recruit",gameLogicObject.getName(),gameLogicObject.price.ToString()), ()=> {Singleton<ManagmentManager>.instance.buyByDragToResources(gameLogicObject);},()=>{	Singleton<ManagmentManager>.instance.returnShopMember(gameLogicObject);});});
				// The dragged tag is destroyed as soon as confirmPurchase returns, without waiting
				// for the popup's answer.
				Destroy(Singleton<DragHandeler>.instance.tagBeingDragged.gameObject);
			}
		}
	}
}
