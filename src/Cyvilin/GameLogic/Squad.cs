using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// A crew and its vehicles.
	/// </summary>
	[Serializable]
	public class Squad
	{
		/// <summary>
		/// The number shown on the squad's unit and card.
		/// </summary>
		public int squadNo;
		/// <summary>
		/// The squad's call sign shown after its number on its card; empty for none.
		/// </summary>
		public string code = string.Empty;
		public List<TeamMember> members = new List<TeamMember> ();
		public List<PoliceVehicleInstance> vehicles = new List<PoliceVehicleInstance> ();
		/// <summary>
		/// The squad's unit on the map.
		/// </summary>
		[XmlIgnore, NonSerialized]
		public Cyvilin.Police.PoliceBase uiElement;
		/// <summary>
		/// The squad's badge on the on-site panel of the incident it works.
		/// </summary>
		[XmlIgnore, NonSerialized]
		public OnSiteVehicle onSiteUi;
	}
}
