using UnityEngine;

public partial class BaseLivingThing
{
	/// <summary>
	/// What drives it on the map: a unit's PoliceBehaviourComponent; null for a thing without one.
	/// </summary>
	public Behaviour Behaviour
	{
		get { return GetComponent<Cyvilin.Behaviour.PoliceBehaviourComponent>(); }
	}
}
