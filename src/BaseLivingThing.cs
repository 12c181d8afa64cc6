using UnityEngine;

/// <summary>
/// Base of what lives on the map: the units (PoliceBase) and the incidents' markers (ReportBase).
/// The tabs list their cards through it.
/// </summary>
public partial class BaseLivingThing : MonoBehaviour
{
	/// <summary>
	/// What moves it along the roads; null for a thing that stays put.
	/// </summary>
	public Cyvilin.Follower.GroundFollower Follower
	{
		get { return GetComponent<Cyvilin.Follower.GroundFollower>(); }
	}
}
