/*
 * Takes a police vehicle dropped onto a squad. An owned vehicle is assigned straight away, while a
 * vehicle type is bought after confirmation and a popup. After assignment, the member grid is
 * rebuilt so that its seats match the vehicle's capacity, with empty placeholders filling the grid
 * up to four entries.
 */
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Cyvilin.GUI;
using Cyvilin.Managers;
using LocalizationEditor;

public class SlotVehicleSquad : Slot {
	public SquadPanel squadPanel;

	public override GameObject item{
		get{
			// The slot counts as occupied only when it has more than three children, and the
			// vehicle tag is taken to be child 0.
			if (transform.childCount > 3) {
				return transform.GetChild(0).gameObject;
			}
			return null;
		}
	}

	public void addEmptySlot(Transform parent){
		var gObj = PrefabsDatabase.instance.Spawn("EmptyPolicemanSlotsPanel");
		gObj.transform.SetParent (parent);
	}

	public override void OnDrop(PointerEventData eventData) {
		var drag = DragHandeler.instance.tagBeingDragged;
		if (drag && !item) {
			if (drag.gameLogicObject.GetType() == typeof(PoliceVehicleInstance)) {
				dropToSlot(drag, (PoliceVehicleInstance)drag.gameLogicObject);
			}else if(drag.gameLogicObject.GetType() == typeof(PoliceVehicleType)){
				var pvt = (PoliceVehicleType)drag.gameLogicObject;
				ManagmentManager.instance.confirmPurchase(() => {
					PopUpManager.instance.displayPopUp(
						PopUpManager.instance.replaceValues("popup.message.buyResource",pvt.name,pvt.price.ToString()),
						() => {
							buyByDrag(pvt);
						}
					);
				});
			}
		}
	}

	public override void buyByDrag(GameLogicObject glo){
		base.buyByDrag (glo);

		var policeVehicle = (PoliceVehicleType)glo;
		var policeVehicleInstance = new PoliceVehicleInstance (policeVehicle);
		var dragTag = ManagmentManager.instance.CreateTag (policeVehicleInstance);
		// The new tag is tinted with the colour for the vehicle's type.
		dragTag.GetComponent<UnityEngine.UI.Image>().color = UnitsColors.instance.getColor (policeVehicle.type);
		dropToSlot (dragTag, policeVehicleInstance);
	}

	public override void dropToSlot(DragableTag dragableTag, GameLogicObject glo){
		base.dropToSlot (dragableTag, glo);

		squadPanel.policeSquad.assignVehicle((PoliceVehicleInstance)glo);

		// The seat count comes from the vehicle type looked up by ofTypeId, not from the instance.
		addSeats (GameContent.instance.getVehicleTypeById (glo.ofTypeId).teammembersSeats);
	}

	public void addSeats(int membersSeats){
		var membersGrid = squadPanel.policemanLabels;
		var members = squadPanel.policeSquad.members.Count;

		foreach (Transform slot in membersGrid.transform) {
			// Every grid entry without a placed policeman tag at this path is destroyed, so only
			// seated members remain.
			if (!slot.Find ("PolicemanSlot_1/DragableTagPoliceman")) {
				UnityEngine.GameObject.Destroy (slot.gameObject);
			}
		}

		// For example, with 2 members and 3 seats, one member slot is spawned (i=2), then one
		// placeholder is added (i=3), making four entries. With 3 members and 2 seats, the else
		// branch adds only 4-3=1 placeholder. If there are 4 or more members, it adds none.
		if (members <= membersSeats) {

			for (int i = members; i < membersSeats; i++) {
				ManagmentManager.instance.spawnMemberSlot (membersGrid, squadPanel.policeSquad);
			}

			for (int i = membersSeats; i < 4; i++) {
				addEmptySlot (membersGrid);
			}
		} else {
			for (int i = 0; i < 4-members; i++) {
				addEmptySlot (membersGrid);
			}
		}
	}
}
