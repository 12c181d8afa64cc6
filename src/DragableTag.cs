using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;

/// <summary>
/// A tag on the management screen that stands for one game object (a vehicle, a piece of
/// equipment, a shop offer) and can be dragged onto the slots, the stock lists and the market.
/// A tag taken from the stock or from a squad leaves it when the drag begins; dropped on nothing
/// it goes back to the stock. A shop offer stays in its shop and goes back to its row.
/// </summary>
public class DragableTag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public GameLogicObject gameLogicObject;
	/// <summary>
	/// The list the tag was taken from: a ManagmentManager container (SquadList, PolicemanPanel,
	/// PolicemanRec, the stock grids or the shops).
	/// </summary>
	public Transform Origin;
	/// <summary>
	/// The frame lit while the tag is over a slot that would take it.
	/// </summary>
	public GameObject interactableFrame;
	public Image icon;
	public Text label;
	/// <summary>
	/// The list row that holds the tag, if any.
	/// </summary>
	public GameObject tagLabel;

	protected GameObject myCanvas;
	private Transform shopSlot;

	void Start ()
	{
		myCanvas = Singleton<ManagmentManager>.instance.Canvas;
	}

	public virtual void SetIconSprite (Sprite sprite)
	{
		icon.sprite = sprite;
	}

	public virtual void OnBeginDrag (PointerEventData eventData)
	{
		if (Singleton<GameManager>.instance.dutyMode || Singleton<GameManager>.instance.deploymentMode) {
			return;
		}
		myCanvas = Singleton<ManagmentManager>.instance.Canvas;
		shopSlot = null;
		if (!gameLogicObject.canSell ()) {
			// A shop offer: the row keeps it and it goes back there when the drag ends.
			shopSlot = transform.parent;
		} else if (Origin == Singleton<ManagmentManager>.instance.SquadList) {
			if (gameLogicObject is PoliceVehicleInstance) {
				(gameLogicObject as PoliceVehicleInstance).unassignThis ();
			} else if (gameLogicObject is EquipmentInstance && (gameLogicObject as EquipmentInstance).assignedToPoliceman != null) {
				(gameLogicObject as EquipmentInstance).assignedToPoliceman.unassingEquipmentFromPoliceman (gameLogicObject as EquipmentInstance);
			}
		} else {
			gameLogicObject = Singleton<ManagmentManager>.instance.takeFromResources (this);
		}
		GetComponent<LayoutElement> ().ignoreLayout = true;
		Singleton<DragHandeler>.instance.tagBeingDragged = this;
		transform.SetParent (myCanvas.transform);
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	public virtual void OnDrag (PointerEventData eventData)
	{
		if (Singleton<DragHandeler>.instance.tagBeingDragged != this) {
			return;
		}
		transform.position = Input.mousePosition;
	}

	public virtual void OnEndDrag (PointerEventData eventData)
	{
		if (Singleton<DragHandeler>.instance.tagBeingDragged != this) {
			return;
		}
		GetComponent<LayoutElement> ().ignoreLayout = false;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		if (shopSlot != null) {
			transform.SetParent (shopSlot, false);
		} else if (transform.parent == myCanvas.transform) {
			// Taken by no slot: back to the stock, or shown in the sale question the market asks.
			if (Singleton<PopUpManager>.instance.showSaleWindow) {
				Singleton<PopUpManager>.instance.showSlot (gameObject);
			} else {
				Singleton<ManagmentManager>.instance.returnToResources (gameLogicObject);
			}
			Destroy (gameObject);
		}
		Singleton<DragHandeler>.instance.tagBeingDragged = null;
	}
}
