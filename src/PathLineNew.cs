using UnityEngine;
using Vectrosity;

/// <summary>
/// A unit's route drawn with a Vectrosity line instead of a LineRenderer.
/// </summary>
public class PathLineNew : RoadScript
{
	public VectorObject2D newline;

	/// <summary>
	/// The route's points; there is no LineRenderer to size.
	/// </summary>
	public Vector3[] points = new Vector3[0];

	public override void setRoadSize (int size)
	{
		points = new Vector3[size];
	}
}
