using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// One kind of vehicle as vehicleTypes2.xml describes it: seats, speed, terrain, price and the
	/// add-on it comes with (dlc, empty for the base game). GameContent loads one per entry.
	/// </summary>
	[Serializable]
	public class PoliceVehicleType : GameLogicObject
	{
		public string id;
		public string name;
		/// <summary>
		/// The service: "police", "medical", "fire" or "army".
		/// </summary>
		public string type;
		public string description;
		public float armour;
		public int criminalsSeats;
		public int teammembersSeats;
		public int placesInjuried;
		public string icon;
		[NonSerialized, XmlIgnore]
		public Sprite iconSprite;
		[NonSerialized, XmlIgnore]
		public Sprite iconSpriteBlack;
		public int maxInTeam;
		public float maxSpeed;
		public float acceleration;
		public float speedModif;
		/// <summary>
		/// Where it can go: "road", "offroad" or "air".
		/// </summary>
		public string terrain;
		public float visibility;
		/// <summary>
		/// Whether it can be sent on patrol.
		/// </summary>
		public bool patrols;
		public string bonus;
		public string dlc;
		/// <summary>
		/// Running cost charged per duty.
		/// </summary>
		public int upkeep;

		public override string getName()
		{
			return name;
		}

		/// <summary>
		/// A bought vehicle waits in the stock, with its row on the management screen.
		/// </summary>
		public override void buyThisType()
		{
			PoliceVehicleInstance vehicle = new PoliceVehicleInstance(this);
			Cyvilin.Managers.GameManager.instance.levelData.unassignedVehicle.Add(vehicle);
			Cyvilin.Managers.ManagmentManager.instance.addVehicleLabelForTag(vehicle);
		}

		public override Sprite getSprite()
		{
			iconSprite = Resources.Load<Sprite>("Icons/Teams/" + icon);
			return iconSprite;
		}
	}
}
