using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;

/// <summary>
/// Script attached to every item in squad inventory item preset and it handles selling thos resources
/// </summary>
public class ResourcesLabel : MonoBehaviour 
{
	/// <summary>
	/// Set from the DragableTag under the "Slot" child in Start; any value assigned in the
	/// inspector is replaced there.
	/// </summary>
	public GameLogicObject gameLogicObject;

	private Market market;
	private Slot slot;
	
	/// <summary>
	/// Getting components and attaching text, image and selling
	/// </summary>
	void Start () 
	{
		// The Sell button is only wired when a Market exists, because prices and cash both come
		// from it.
		market = FindObjectOfType<Market>();

		if(market)
		{
			transform.Find("Sell").GetComponent<Button>().onClick.AddListener(sellThis);
		}
		else
		{
			Debug.LogError("Can't find 'Market' component. 'Market' is necessary for this object.");
		}

		slot = transform.Find("Slot").GetComponent<Slot>();

		if(slot)
		{
			// The hierarchy must be Slot with the DragableTag on its first child; GetChild throws
			// if Slot has no children.
			DragableTag dragableTag = slot.transform.GetChild(0).GetComponent<DragableTag>();

			if(dragableTag)
			{
				gameLogicObject = dragableTag.gameLogicObject;
			}
			else
			{
				Debug.LogError("Wrong hierarchy of the 'ResourcesLabel' objects. Can't find 'DragableTag'");
			}
		}
		else
		{
			Debug.LogError("Wrong hierarchy of the 'ResourcesLabel' objects. Can't find 'Slot' object");
		}
	}

	private int checkPrice(GameLogicObject logicObject)
	{
		// Exact type checks: instances are priced by their type object, looked up by ofTypeId, so
		// every copy of a type sells for the same price.
		if(logicObject.GetType() == typeof(PoliceVehicleInstance))
		{
			logicObject = Singleton<GameContent>.instance.getVehicleTypeById(logicObject.ofTypeId);
		}
		else if(logicObject.GetType() == typeof(EquipmentInstance))
		{
			logicObject = Singleton<GameContent>.instance.getEquipmentTypeById(logicObject.ofTypeId);
		}

		return market.GetPrice(logicObject);
	}

	// Open confirmation window -> calls sell functions if necessary
	// If 'gameLogicObject' has TeamMember confirmation window reads different data
	private void sellThis()
	{
		if(gameLogicObject.canSell())
		{
			// Team members go through the dismiss popup with the member's name in place of "{1}";
			// all other objects get a price quote.
			if(gameLogicObject.GetType().IsSubclassOf(typeof(TeamMember)))
			{
				Singleton<PopUpManager>.instance.displayPopUp(LEManager.Get("popup.message.dismissMember").Replace("{1}", gameLogicObject.getName()), 
				() => {

					dismissTeamMember();
				}, 
				() => {

				}
				);
			}
			else
			{
				Singleton<PopUpManager>.instance.displayPopUp(Singleton<PopUpManager>.instance.replaceValues("popup.message.sellResource", gameLogicObject.getName(), checkPrice(gameLogicObject).ToString()), 
				() => {

					sellResource();
				}, 
				() => {

				}
				);
			}

			// Set on every sale attempt that passes canSell, before the player answers the popup.
			Singleton<PopUpManager>.instance.showSaleWindow = true;
		}
	}

	private void sellResource()
	{
		// Cash is added before removal, so the price is read while the object is still in the
		// lists.
		market.AddCash(checkPrice(gameLogicObject));
		// If this item has only one resource ( no 'counter' object in the 'slot' object) -> deleste this resource completly
		if(slot.counter == null || !slot.counter.activeSelf)
		{
			removeResource();
			Object.Destroy(this.gameObject);
			Debug.Log("On sell and destroy!");
		}
		// Just delete one resource from the stack and update the stacks counter
		else if(slot.counter.activeSelf)
		{
			removeResource();
			Debug.Log("On sell and delete one from the stack!");
		}
	}

	// Removes resource from InventoryDatabase
	private void removeResource()
	{
		if(gameLogicObject.GetType() == typeof(PoliceVehicleInstance))
		{
			// The counter is updated with the count taken before the removal below.
			slot.updateCounter(GameManager.instance.levelData.unassignedVehicle.FindAll(x => x.ofTypeId == gameLogicObject.ofTypeId).Count);
			
			// Only the first instance with a matching ofTypeId is removed, never all copies of
			// that type.
			for(int i = 0; i < GameManager.instance.levelData.unassignedVehicle.Count; i++)
			{
				if(GameManager.instance.levelData.unassignedVehicle[i].ofTypeId == gameLogicObject.ofTypeId)
				{
					GameManager.instance.levelData.unassignedVehicle.RemoveAt(i);
					break;
				}
			}
		}
		else if(gameLogicObject.GetType() == typeof(EquipmentInstance))
		{
			slot.updateCounter(GameManager.instance.levelData.unassignedEquipent.FindAll(x => x.ofTypeId == gameLogicObject.ofTypeId).Count);
			
			for(int i = 0; i < GameManager.instance.levelData.unassignedEquipent.Count; i++)
			{
				if(GameManager.instance.levelData.unassignedEquipent[i].ofTypeId == gameLogicObject.ofTypeId)
				{
					GameManager.instance.levelData.unassignedEquipent.RemoveAt(i);
					break;
				}
			}
		}
	}
	
	private void dismissTeamMember()
	{
		// Equipment is taken off the member before the member leaves the unassigned list.
		ManagmentManager.instance.removeEquipmentsFromMember(gameLogicObject as TeamMember);
		removeTeamMember();
		Destroy(this.gameObject);
	}

	private void removeTeamMember()
	{
		// This row's member, not another of the same type.
		GameManager.instance.levelData.unassignedPoliceman.Remove(gameLogicObject as TeamMember);
	}
}
