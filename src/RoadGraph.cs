using System.Collections.Generic;
using Pathfinding;

/// <summary>
/// The pathfinding graph over the city's roads: one node for each way node, linked as the map
/// file links them. Scanning reads the nodes from cityData, so the map must be loaded first.
/// </summary>
public class RoadGraph : NavGraph
{
	public CityData cityData;

	/// <summary>
	/// The way nodes that belong to a road, the nodes units can drive through.
	/// </summary>
	public List<WayNode> nodes = new List<WayNode> ();

	public override void ScanInternal ()
	{
		nodes.Clear ();
		foreach (WayNode wn in cityData.wayNodes) {
			if (wn != null && wn.belongsTo != null) {
				nodes.Add (wn);
			}
		}
	}
}
