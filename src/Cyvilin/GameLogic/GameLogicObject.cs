/*
 * Base for buyable or sellable game objects. Its name, tooltip, sprite and buy hooks return null
 * or do nothing unless overridden, and price is left out of XML serialization.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Cyvilin.GameLogic
{
	
	[Serializable]
	public class GameLogicObject
	{
		[XmlIgnore] internal int price;

		public string ofTypeId = string.Empty;
		
		
		public virtual void buyThisType()
		{
		}

		public virtual string getName(){ return null;}

		public virtual string getTooltip(){ return null;}
		
		public virtual Sprite getSprite()
		{
			Debug.Log("DEFAULT getSprite");
			return null;
		}
		
		public bool canSell()
		{
			// Only strict subclasses of TeamMember count, so a plain TeamMember returns false.
			return GetType() == typeof(PoliceVehicleInstance) || GetType() == typeof(EquipmentInstance) || GetType().IsSubclassOf(typeof(TeamMember));
		}
	}
}
