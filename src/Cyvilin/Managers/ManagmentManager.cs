using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;
using LocalizationEditor;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The management screen between duties: the squads with their vehicle, crew and gear, the free
	/// officers, the vehicles and gear in stock (one row a type, with a count), the shops of the
	/// level's buyable lists, the buildings and the cash. The tags, slots, shop and market rows call
	/// back here to buy, return and relabel what they move; the lists of LevelData change with them.
	/// </summary>
	public class ManagmentManager : Singleton<ManagmentManager>
	{
		/// <summary>
		/// The root canvas a tag is moved to while it is dragged.
		/// </summary>
		public GameObject Canvas;
		/// <summary>
		/// The drag origins: squads, free officers and the recruit shop.
		/// </summary>
		public Transform SquadList;
		public Transform PolicemanPanel;
		public Transform PolicemanRec;
		/// <summary>
		/// The lists the type filter goes through.
		/// </summary>
		public Transform SquadsGrid;
		public Transform VehiclesGrid;
		public Transform VehicleShop;
		public Transform PolicemanGrid;
		public Transform PolicemanShop;
		public Transform EquipmentGrid;
		public Transform EquipmentShop;
		public Transform InfraShop;
		public Transform InfraGrid;
		/// <summary>
		/// The map screen on which a bought building is placed.
		/// </summary>
		public Transform UIRootAssignment;
		public Text cashButton;

		private InfrastructureInst infraToBuy;

		/// <summary>
		/// The building bought and waiting for its place on the map; null when none is.
		/// </summary>
		public InfrastructureInst getInfra {
			get { return infraToBuy; }
		}

		private IEnumerator Start ()
		{
			while (!Singleton<GameManager>.instance.isLoaded) {
				yield return null;
			}
			foreach (InfrastructureInst infra in Singleton<GameManager>.instance.levelData.infrastructure) {
				showBuilding (infra);
			}
			refresh ();
		}

		/// <summary>
		/// Shows the screen with its lists built again from the level.
		/// </summary>
		public void Show ()
		{
			gameObject.SetActive (true);
			if (Singleton<GameManager>.instance.isLoaded) {
				refresh ();
			}
		}

		public void Hide ()
		{
			gameObject.SetActive (false);
		}

		public void ChangeState ()
		{
			if (gameObject.activeSelf) {
				Hide ();
			} else {
				Show ();
			}
		}

		/// <summary>
		/// Builds every list again from the level.
		/// </summary>
		public void refresh ()
		{
			LevelData level = Singleton<GameManager>.instance.levelData;
			foreach (Transform list in new Transform[] { SquadsGrid, VehiclesGrid, VehicleShop, PolicemanGrid, PolicemanShop, EquipmentGrid, EquipmentShop, InfraShop, InfraGrid }) {
				foreach (Transform row in list) {
					// Out of the list at once, so the rows built below are the only ones found.
					row.SetParent (null);
					Destroy (row.gameObject);
				}
			}
			foreach (PoliceSquad squad in level.squads) {
				addSquadPanel (squad);
			}
			foreach (TeamMember member in level.unassignedPoliceman) {
				addMemberLabel (member);
			}
			foreach (TeamMember member in level.recruitablePoliceman) {
				returnShopMember (member);
			}
			foreach (PoliceVehicleInstance vehicle in level.unassignedVehicle) {
				addVehicleLabelForTag (vehicle);
			}
			foreach (EquipmentInstance equipment in level.unassignedEquipent) {
				addEquipmentLabelForTag (equipment);
			}
			foreach (string id in Singleton<GameContent>.instance.getUnlockedVehicles ()) {
				addShopLabel (VehicleShop, CreateTag (Singleton<GameContent>.instance.getVehicleTypeById (id)));
			}
			foreach (string id in Singleton<GameContent>.instance.getUnlockedEquipment ()) {
				addShopLabel (EquipmentShop, CreateTag (Singleton<GameContent>.instance.getEquipmentTypeById (id)));
			}
			foreach (InfrastructureType type in Singleton<GameContent>.instance.allTypeInfrastructure.Values) {
				addShopLabel (InfraShop, CreateInfraTag (type));
			}
			foreach (InfrastructureInst infra in level.infrastructure) {
				addInfraLabelForTag (CreateInfraTag (infra));
			}
			setCashButton (level.cash);
		}

		public void setCashButton (int cash)
		{
			cashButton.text = "$" + cash;
			Cyvilin.GUI.UnitsTab.instance.canAffordForReinforcements ();
		}

		public bool canBuy (GameLogicObject glo)
		{
			if (Singleton<GameManager>.instance.levelData.cash >= glo.price) {
				return true;
			}
			Singleton<PopUpManager>.instance.displayPopUp (LEManager.Get ("popup.message.noCash"), null, true);
			return false;
		}

		public void subtractAmount (int amount)
		{
			Singleton<GameManager>.instance.levelData.addCash (-amount);
			setCashButton (Singleton<GameManager>.instance.levelData.cash);
		}

		/// <summary>
		/// Asks for a purchase by drag (the dragged shop offer) only when the cash covers it.
		/// </summary>
		public void confirmPurchase (UnityAction purchaseQuestion)
		{
			if (canBuy (Singleton<DragHandeler>.instance.tagBeingDragged.gameLogicObject)) {
				purchaseQuestion ();
			}
		}

		/// <summary>
		/// A shop offer dropped on the stock: paid and added to it.
		/// </summary>
		public void buyByDragToResources (GameLogicObject glo)
		{
			subtractAmount (glo.price);
			glo.buyThisType ();
		}

		#region TAGS

		/// <summary>
		/// A tag for a vehicle or a piece of equipment, owned or offered.
		/// </summary>
		public DragableTag CreateTag (GameLogicObject glo)
		{
			DragableTag tag = Singleton<PrefabsDatabase>.instance.Spawn ("DragableTag").GetComponent<DragableTag> ();
			tag.gameLogicObject = glo;
			tag.label.text = nameOf (glo);
			tag.SetIconSprite (glo.getSprite ());
			string unitType = null;
			if (glo is PoliceVehicleType) {
				unitType = (glo as PoliceVehicleType).type;
			} else if (glo is PoliceVehicleInstance) {
				unitType = Singleton<GameContent>.instance.getVehicleTypeById (glo.ofTypeId).type;
			}
			if (unitType != null) {
				tag.GetComponent<Image> ().color = UnitsColors.instance.getColor (unitType);
			}
			return tag;
		}

		public DragableTagPoliceman createTeamMemberTag (TeamMember member)
		{
			DragableTagPoliceman tag = Singleton<PrefabsDatabase>.instance.Spawn ("DragableTagPoliceman").GetComponent<DragableTagPoliceman> ();
			tag.gameLogicObject = member;
			tag.label.text = member.getName ();
			tag.setAppearance (member.appearance);
			return tag;
		}

		public DragableTagInfrastructure CreateInfraTag (GameLogicObject infrastructure)
		{
			DragableTagInfrastructure tag = Singleton<PrefabsDatabase>.instance.Spawn ("DragableTagInfrastructure").GetComponent<DragableTagInfrastructure> ();
			tag.gameLogicObject = infrastructure;
			tag.SetIconSprite (infrastructure.getSprite ());
			tag.label.text = nameOf (infrastructure);
			return tag;
		}

		/// <summary>
		/// The name shown for an object: an owned vehicle or piece of equipment by its type.
		/// </summary>
		private string nameOf (GameLogicObject glo)
		{
			if (glo is PoliceVehicleInstance) {
				return Singleton<GameContent>.instance.getVehicleTypeById (glo.ofTypeId).getName ();
			}
			if (glo is EquipmentInstance) {
				return Singleton<GameContent>.instance.getEquipmentTypeById (glo.ofTypeId).getName ();
			}
			if (glo is InfrastructureInst) {
				return Singleton<GameContent>.instance.getInfastructureTypeById (glo.ofTypeId).name;
			}
			if (glo is InfrastructureType) {
				return (glo as InfrastructureType).name;
			}
			return glo.getName ();
		}

		#endregion

		#region LISTS

		/// <summary>
		/// A squad's card: its vehicle, a row a member with the member's gear, the free seats and
		/// blank rows up to four.
		/// </summary>
		private void addSquadPanel (PoliceSquad squad)
		{
			SquadPanel panel = Singleton<PrefabsDatabase>.instance.Spawn ("SquadPanel").GetComponent<SquadPanel> ();
			panel.transform.SetParent (SquadsGrid, false);
			panel.policeSquad = squad;
			panel.squadNo.text = squad.squadNo.ToString ();
			squad.squadLabel = panel;
			int seats = 0;
			if (squad.vehicles.Count > 0) {
				putTag (CreateTag (squad.vehicles [0]), panel.vehicleSlot.transform, SquadList);
				seats = Singleton<GameContent>.instance.getVehicleTypeById (squad.vehicles [0].ofTypeId).teammembersSeats;
			}
			foreach (TeamMember member in squad.members) {
				global::PolicemanPanel row = spawnMemberSlot (panel.policemanLabels, squad);
				putTag (createTeamMemberTag (member), row.memberSlot.transform, SquadList);
				row.policeman = member;
				if (member.equipment1 != null) {
					row.equipSlot1.dropToSlot (CreateTag (member.equipment1), member.equipment1);
				}
				if (member.equipment2 != null) {
					row.equipSlot2.dropToSlot (CreateTag (member.equipment2), member.equipment2);
				}
			}
			panel.vehicleSlot.addSeats (seats);
		}

		private void putTag (DragableTag tag, Transform slot, Transform origin)
		{
			tag.transform.SetParent (slot, false);
			tag.Origin = origin;
		}

		/// <summary>
		/// A free seat row of a squad.
		/// </summary>
		public global::PolicemanPanel spawnMemberSlot (Transform grid, PoliceSquad squad)
		{
			global::PolicemanPanel row = Singleton<PrefabsDatabase>.instance.Spawn ("PolicemanPanel").GetComponent<global::PolicemanPanel> ();
			row.transform.SetParent (grid, false);
			row.memberSlot.squad = squad;
			return row;
		}

		/// <summary>
		/// A row of a list with the tag in its slot.
		/// </summary>
		private GameObject addLabel (string prefab, Transform list, DragableTag tag)
		{
			GameObject row = Singleton<PrefabsDatabase>.instance.Spawn (prefab);
			row.transform.SetParent (list, false);
			row.transform.Find ("Name").GetComponent<Text> ().text = nameOf (tag.gameLogicObject);
			putTag (tag, row.transform.Find ("Slot"), list);
			tag.tagLabel = row;
			return row;
		}

		private void addShopLabel (Transform shop, DragableTag tag)
		{
			GameObject row = addLabel ("ShopLabel", shop, tag);
			row.transform.Find ("Price").GetComponent<Text> ().text = "$" + tag.gameLogicObject.price;
		}

		private void addMemberLabel (TeamMember member)
		{
			addLabel ("ResourcesLabel", PolicemanPanel, createTeamMemberTag (member));
		}

		/// <summary>
		/// An officer back among the free ones.
		/// </summary>
		public void addUnassignedMember (TeamMember member)
		{
			Singleton<GameManager>.instance.levelData.unassignedPoliceman.Add (member);
			addMemberLabel (member);
		}

		/// <summary>
		/// A recruit offered in the shop again (once).
		/// </summary>
		public void returnShopMember (GameLogicObject member)
		{
			foreach (DragableTag offered in PolicemanRec.GetComponentsInChildren<DragableTag> ()) {
				if (offered.gameLogicObject == member) {
					return;
				}
			}
			addShopLabel (PolicemanRec, createTeamMemberTag (member as TeamMember));
		}

		/// <summary>
		/// A dismissed officer's gear goes back to the stock.
		/// </summary>
		public void removeEquipmentsFromMember (TeamMember member)
		{
			foreach (EquipmentInstance equipment in new EquipmentInstance[] { member.equipment1, member.equipment2 }) {
				if (equipment != null) {
					member.unassingEquipmentFromPoliceman (equipment);
					equipment.assignedTo = null;
					returnToResources (equipment);
				}
			}
		}

		public void addVehicleLabelForTag (PoliceVehicleInstance vehicle)
		{
			addStockLabel (VehiclesGrid, vehicle);
		}

		public void addEquipmentLabelForTag (EquipmentInstance equipment)
		{
			addStockLabel (EquipmentGrid, equipment);
		}

		/// <summary>
		/// One row a type: the first of the type gets the row, the next ones raise its count.
		/// </summary>
		private void addStockLabel (Transform list, GameLogicObject glo)
		{
			int count = stockOf (glo).FindAll (x => x.ofTypeId == glo.ofTypeId).Count;
			GameObject row = findStockLabel (list, glo.ofTypeId);
			if (row == null) {
				row = addLabel ("ResourcesLabel", list, CreateTag (glo));
			}
			Slot slot = row.transform.Find ("Slot").GetComponent<Slot> ();
			slot.counter.SetActive (count > 1);
			slot.counter.GetComponent<Text> ().text = "X" + count;
		}

		private GameObject findStockLabel (Transform list, string ofTypeId)
		{
			foreach (Transform row in list) {
				Transform slot = row.Find ("Slot");
				if (slot.childCount > 0 && slot.GetChild (0).GetComponent<DragableTag> ().gameLogicObject.ofTypeId == ofTypeId) {
					return row.gameObject;
				}
			}
			return null;
		}

		private List<GameLogicObject> stockOf (GameLogicObject glo)
		{
			LevelData level = Singleton<GameManager>.instance.levelData;
			if (glo is PoliceVehicleInstance) {
				return level.unassignedVehicle.ConvertAll (x => (GameLogicObject)x);
			}
			return level.unassignedEquipent.ConvertAll (x => (GameLogicObject)x);
		}

		/// <summary>
		/// A vehicle or piece of equipment taken out of the stock by its row's tag: one of the type
		/// leaves the level's list; the row shows the next one or goes when none is left.
		/// </summary>
		public GameLogicObject takeFromResources (DragableTag tag)
		{
			LevelData level = Singleton<GameManager>.instance.levelData;
			Slot slot = tag.transform.parent.GetComponent<Slot> ();
			slot.updateCounter (stockOf (tag.gameLogicObject).FindAll (x => x.ofTypeId == tag.gameLogicObject.ofTypeId).Count);
			GameLogicObject taken;
			if (tag.gameLogicObject is PoliceVehicleInstance) {
				taken = level.unassignedVehicle.Find (x => x.ofTypeId == tag.gameLogicObject.ofTypeId);
				level.unassignedVehicle.Remove (taken as PoliceVehicleInstance);
			} else {
				taken = level.unassignedEquipent.Find (x => x.ofTypeId == tag.gameLogicObject.ofTypeId);
				level.unassignedEquipent.Remove (taken as EquipmentInstance);
			}
			GameLogicObject next = stockOf (tag.gameLogicObject).Find (x => x.ofTypeId == tag.gameLogicObject.ofTypeId);
			if (next == null) {
				Singleton<PrefabsDatabase>.instance.Despawn (tag.tagLabel);
			} else {
				DragableTag nextTag = CreateTag (next);
				putTag (nextTag, slot.transform, tag.Origin);
				nextTag.tagLabel = tag.tagLabel;
			}
			return taken;
		}

		/// <summary>
		/// A vehicle or piece of equipment back in the stock.
		/// </summary>
		public void returnToResources (GameLogicObject glo)
		{
			if (glo is PoliceVehicleInstance) {
				Singleton<GameManager>.instance.levelData.unassignedVehicle.Add (glo as PoliceVehicleInstance);
				addVehicleLabelForTag (glo as PoliceVehicleInstance);
			} else if (glo is EquipmentInstance) {
				Singleton<GameManager>.instance.levelData.unassignedEquipent.Add (glo as EquipmentInstance);
				addEquipmentLabelForTag (glo as EquipmentInstance);
			}
		}

		#endregion

		#region INFRASTRUCTURE

		public void setInfrastructureToBuy (InfrastructureInst infrastructure)
		{
			infraToBuy = infrastructure;
		}

		public void addInfraLabelForTag (DragableTagInfrastructure tag)
		{
			addLabel ("InfraLabel", InfraGrid, tag);
		}

		/// <summary>
		/// The building waiting for its place is put at a map point, and the management screen
		/// comes back.
		/// </summary>
		public void putInfrastructureAt (Vector3 point)
		{
			infraToBuy.position = point;
			Vector2 lonLat = Singleton<GameManager>.instance.VectToLatLon (point.x, point.y);
			infraToBuy.lon = lonLat.x;
			infraToBuy.lat = lonLat.y;
			showBuilding (infraToBuy);
			infraToBuy = null;
			UIRootAssignment.GetComponent<AssignmentManager> ().Hide ();
			Show ();
		}

		/// <summary>
		/// A placed building's icon on the map, at its lat/lon as the units are.
		/// </summary>
		private void showBuilding (InfrastructureInst infra)
		{
			ObjectBase building = Singleton<PrefabsDatabase>.instance.Spawn ("ObjectBase").GetComponent<ObjectBase> ();
			building.infrastructure = infra;
			building.transform.SetParent (Singleton<GameManager>.instance.cityData.map.transform, false);
			building.transform.localPosition = Singleton<GameManager>.instance.latLonToVect (infra.lat, infra.lon);
			building.setSprite ();
		}

		#endregion
	}
}
