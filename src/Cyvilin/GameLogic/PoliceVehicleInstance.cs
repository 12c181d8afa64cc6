/*
 * Represents one owned police vehicle of a given type, which may be assigned to a squad. Only the
 * type id is serialized, and the type object is looked up again by that id when the sprite is
 * requested. When the vehicle is assigned, the tooltip adds speed, crew, capacity and maintenance
 * lines.
 */
using UnityEngine;
using Cyvilin.Managers;
using Cyvilin.General;
using System.Xml.Serialization;
using LocalizationEditor;

namespace Cyvilin.GameLogic {
[System.Serializable]
public class PoliceVehicleInstance : GameLogicObject	{

	[System.NonSerialized, XmlIgnore]
	public PoliceVehicleType ofType;
	[System.NonSerialized, XmlIgnore]
	public PoliceSquad assignedTo;

	public PoliceVehicleInstance() {

	}

	public PoliceVehicleInstance(PoliceVehicleType type) {
		this.ofType = type;
		this.ofTypeId = type.id;
	}

	override public Sprite getSprite() {
		if (ofType == null) {
			this.ofType = GameContent.instance.getVehicleTypeById(ofTypeId);
		}
		// The sprite is reloaded on every call and stored on the type object.
		ofType.iconSprite = Resources.Load<Sprite>("Icons/Teams/" + ofType.icon);
		return ofType.iconSprite;
	}

	public void unassignThis() {
		// The squad is told first, then the link is cleared; an assigned squad is required.
		assignedTo.unassignVehicle(this);
		assignedTo = null;
	}

	override public string getTooltip() {
		if (assignedTo != null) {
			int places;
			// Medical vehicles report places for the injured; every other type reports criminal
			// seats.
			if (this.ofType.type == "medical") {
				places = this.ofType.placesInjuried;
			}
			else {
				places = this.ofType.criminalsSeats;
			}
			string tooltip = this.ofType.name;
			// Speed comes from the assigned squad, not from the vehicle type, and is cut to a
			// whole number; {1} in each localized string is replaced with the value.
			tooltip = tooltip + "\n\n" + LocalizationEditor.LEManager.Get("management.vehiclelabel.speed").Replace("{1}", ((int)assignedTo.getMaxSpeed()).ToString());
			tooltip = tooltip + "\n" + LocalizationEditor.LEManager.Get("management.vehiclelabel.crew").Replace("{1}", this.ofType.teammembersSeats.ToString());
			tooltip = tooltip + "\n" + LocalizationEditor.LEManager.Get("management.vehiclelabel.places").Replace("{1}", places.ToString());
			tooltip = tooltip + "\n" + LocalizationEditor.LEManager.Get("management.vehiclelabel.maintenance").Replace("{1}", getMaintenance().ToString());
			return tooltip + "\n\n" + this.ofType.getTooltip();
		}
		else {
			return this.ofType.getTooltip();
		}
	}

	internal int getMaintenance() {
		// Integer division: a price of 250 gives a maintenance of 2, and any price under 100 gives
		// 0.
		return ofType.price/100;
	}
}
}
