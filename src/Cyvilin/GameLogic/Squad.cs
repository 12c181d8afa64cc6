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
	}
}
