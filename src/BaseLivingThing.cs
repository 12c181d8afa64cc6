using UnityEngine;

/// <summary>
/// Base of what lives on the map: the units (PoliceBase) and the incidents' markers (ReportBase).
/// The tabs list their cards through it.
/// </summary>
public class BaseLivingThing : MonoBehaviour
{
	/// <summary>
	/// What drives it on the map: a unit's PoliceBehaviourComponent; null for a thing without one.
	/// </summary>
	public Behaviour Behaviour
	{
		get { return GetComponent<Cyvilin.Behaviour.PoliceBehaviourComponent>(); }
	}

	/// <summary>
	/// What moves it along the roads; null for a thing that stays put.
	/// </summary>
	public Cyvilin.Follower.GroundFollower Follower
	{
		get { return GetComponent<Cyvilin.Follower.GroundFollower>(); }
	}
}
