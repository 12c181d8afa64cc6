/*
 * Describes a kind of equipment with its stats, price, localized name and description, and an icon
 * that falls back to a default sprite. Buying it creates an EquipmentInstance, adds it to the
 * level's unassigned equipment and has the management manager add a label for it. The tooltip adds
 * a category note for empty, fire or medical types.
 */
using UnityEngine;
using Cyvilin.Managers;
using Cyvilin.General;
using LocalizationEditor;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic {
[System.Serializable]
public class EquipmentType : GameLogicObject	{
	
	// Fields.
	public string id;
	public string name;
	public string description;
	public string type;
	/// <summary>
	/// The icon is not serialized, so a deserialized object has no icon until getSprite loads one
	/// by id.
	/// </summary>
	[System.NonSerialized, XmlIgnore]
	public Sprite icon;
	public int damage;
	public float fireSpeed;
	public string bonus = "none";

	// Constructors.
	public EquipmentType() {

	}

	public EquipmentType(string id, string type, int price, string bonus = "none", int damage = 0, float fireSpeed = 1.0f) {
		this.id = id;
		this.damage = damage;
		this.fireSpeed = fireSpeed;
		this.price = price;
		this.type = type;
		this.bonus = bonus;
		// The name and description are looked up only here, from keys built from the id; the
		// parameterless constructor sets neither.
		this.name = LocalizationEditor.LEManager.Get("management.equipment.name." + id);
		this.description = LocalizationEditor.LEManager.Get("management.equipment.description." + id);
        this.icon = Resources.Load<Sprite>("Icons/Equipment/" + id);
		if (this.icon == null) {
			this.icon = Resources.Load<Sprite>("Icons/Equipment/default");
		}
	}

	// Functions.
	override public void buyThisType() {
		EquipmentInstance itemInstance = new EquipmentInstance(this);
        GameManager.instance.levelData.unassignedEquipent.Add(itemInstance);
        ManagmentManager.instance.addEquipmentLabelForTag(itemInstance);
    }

	override public Sprite getSprite() {
        // Without a sprite named after the id the icon it has (the default) stays.
        this.icon = Resources.Load<Sprite>("Icons/Equipment/" + id) ?? this.icon;
        return this.icon;
    }
	override public string getName() {
        return name;
    }
	override public string getTooltip() {
		// An empty type marks universal equipment; any type other than empty, fire or medical gets
		// only the upper-cased description.
		if (type == string.Empty) {
			return description.ToUpper() + "\n" + LocalizationEditor.LEManager.Get("management.equipment.description.universalEquipment");
		}
		if (type == "fire") {
			return description.ToUpper() + "\n" + LocalizationEditor.LEManager.Get("management.fire.equipment.description");
		}
		if (type == "medical") {
			return description.ToUpper() + "\n" + LocalizationEditor.LEManager.Get("management.med.equipment.description");
		}
		return description.ToUpper();
    }
}
}
