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
		public List<TeamMember> members = new List<TeamMember> ();
		public List<PoliceVehicleInstance> vehicles = new List<PoliceVehicleInstance> ();
		/// <summary>
		/// The squad's call sign shown after its number on its card; empty for none.
		/// </summary>
		public string code = string.Empty;

		/// <summary>
		/// The squad's unit on the map while on duty.
		/// </summary>
		[XmlIgnore, NonSerialized]
		public Cyvilin.Police.PoliceBase uiElement;
		/// <summary>
		/// The squad's badge in an incident's on-site panel while it is there.
		/// </summary>
		[XmlIgnore, NonSerialized]
		public OnSiteVehicle onSiteUi;
	}
}
