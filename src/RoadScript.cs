using UnityEngine;

/// <summary>
/// A drawn road or path: a line through the way's nodes, in the map's local space.
/// </summary>
public class RoadScript : MonoBehaviour
{
	public LineRenderer line;

	/// <summary>
	/// Makes room for that many points, one for each node of the way.
	/// </summary>
	public virtual void setRoadSize (int size)
	{
		line.positionCount = size;
	}
}
