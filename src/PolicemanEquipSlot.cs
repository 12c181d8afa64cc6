/*
 * A drop slot for one piece of equipment on a policeman panel. An already owned EquipmentInstance
 * is placed directly. A dragged EquipmentType goes through purchase confirmation and a price popup
 * before buyByDrag creates an instance and a tag for it. Every placement ends in dropToSlot, which
 * hands the equipment to the panel. Hovering over the empty slot with equipment highlights the
 * dragged tag's frame, and leaving the slot clears the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;

using LocalizationEditor;

public class PolicemanEquipSlot:Slot, IPointerEnterHandler, IPointerExitHandler{
	public PolicemanPanel policemanPanel;
	private DragableTag draggableTag;
	public override GameObject item{
		get{
			// The slot counts as filled only when it has more than one child, because dropToSlot
			// moves the placed tag to index 0.
			if (transform.childCount > 1) {
				return transform.GetChild(0).gameObject;
			}
			return null;
		}
	}

	public override void OnDrop(PointerEventData eventData) {
		var drag = DragHandeler.instance.tagBeingDragged;
		if (drag && !item) {
			if(drag.interactableFrame)
				drag.interactableFrame.SetActive(false);

			// checkType runs only after the runtime type matches, and on a mismatch it shows its
			// own error popup.
			if (drag.gameLogicObject.GetType() == typeof(EquipmentInstance) && checkType(GameContent.instance.getEquipmentTypeById(
				drag.gameLogicObject.ofTypeId).type)) {
				
				var equipmentInstance = (EquipmentInstance)drag.gameLogicObject;

				dropToSlot (drag, equipmentInstance);
				Debug.Log ("OnDrop= EquipmentInstance");
			} else if (drag.gameLogicObject.GetType() == typeof(EquipmentType) 
				&& checkType(((EquipmentType)drag.gameLogicObject).type)) {
				var equipType = (EquipmentType)drag.gameLogicObject;

				// buyByDrag runs only from the popup's callback, and that popup is opened from
				// confirmPurchase's callback.
				ManagmentManager.instance.confirmPurchase(() => {
					PopUpManager.instance.displayPopUp(
						PopUpManager.instance.replaceValues("popup.message.buyResource",equipType.name.ToLower(),equipType.price.ToString()),
						() => {
							buyByDrag(equipType);
						}
					);
				});
				Debug.Log ("OnDrop= EquipmentType");
			}
		}
	}

	public override void dropToSlot(DragableTag dragableTag, GameLogicObject glo){
		base.dropToSlot (dragableTag,glo);
		// This keeps the equipped tag at child 0, where the item getter reads it.
		dragableTag.transform.SetAsFirstSibling ();
		policemanPanel.assignEquip ((EquipmentInstance)glo, this);
	}

	public override void buyByDrag(GameLogicObject glo){
		base.buyByDrag (glo);
		// A fresh instance is built from the type and gets a new tag. It is then placed exactly
		// like a dragged instance.
		var equipment = new EquipmentInstance ((EquipmentType)glo);
		var dragableTag = ManagmentManager.instance.CreateTag (equipment);
		dropToSlot (dragableTag, equipment);
	}

	public bool checkType(string equipType){
		if (policemanPanel.policeman != null) {
			// An empty equipment type fits any policeman. With no policeman assigned, every drop
			// is refused and the popup is shown.
			if (equipType == policemanPanel.policeman.type || equipType == string.Empty) {
				return true;
			}
		}
		PopUpManager.instance.displayPopUp (LEManager.Get("popup.message.incorrectType"), null, true);

		return false;
	}

	public void OnPointerEnter(PointerEventData eventData){

		if (DragHandeler.instance.tagBeingDragged && !item) {
			if (policemanPanel.policeman != null) {
				if (DragHandeler.instance.tagBeingDragged.gameLogicObject.GetType () == typeof(EquipmentInstance) || 
					DragHandeler.instance.tagBeingDragged.gameLogicObject.GetType () == typeof(EquipmentType)) {
					// The frame is lit only when the slot is empty and a policeman is set.
					// OnPointerExit and OnDrop switch it off again.
					DragHandeler.instance.tagBeingDragged.interactableFrame.SetActive (true);
				}
			}
		}

	}

	public void OnPointerExit(PointerEventData eventData){
		if (DragHandeler.instance.tagBeingDragged && DragHandeler.instance.tagBeingDragged.interactableFrame) {
			DragHandeler.instance.tagBeingDragged.interactableFrame.SetActive (false);
		}
	}
}
