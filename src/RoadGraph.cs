using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;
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

	/// <summary>
	/// The road node nearest to a point of the map's local space; null without nodes.
	/// </summary>
	public WayNode getNearest (Vector3 local)
	{
		GameManager gm = Singleton<GameManager>.instance;
		WayNode nearest = null;
		float best = float.MaxValue;
		foreach (WayNode wn in nodes) {
			float d = Vector3.Distance (gm.latLonToVect (wn.lat, wn.lon), local);
			if (d < best) {
				best = d;
				nearest = wn;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The cheapest way from one node to another by the connections' costs (Dijkstra), both ends
	/// included; just the start when the target cannot be reached.
	/// </summary>
	public List<WayNode> findPath (WayNode from, WayNode to)
	{
		Dictionary<WayNode, long> cost = new Dictionary<WayNode, long> ();
		Dictionary<WayNode, WayNode> previous = new Dictionary<WayNode, WayNode> ();
		PriorityQueue<WayNode, long> open = new PriorityQueue<WayNode, long> ();
		cost [from] = 0;
		open.Enqueue (from, 0);
		WayNode current;
		long c;
		while (open.TryDequeue (out current, out c)) {
			if (current == to) {
				break;
			}
			// A node queued again with a lower cost was already taken.
			if (c > cost [current]) {
				continue;
			}
			foreach (WayConnection conn in current.neighbours) {
				if (conn == null || conn.to == null) {
					continue;
				}
				long next = c + conn.cost;
				if (!cost.ContainsKey (conn.to) || next < cost [conn.to]) {
					cost [conn.to] = next;
					previous [conn.to] = current;
					open.Enqueue (conn.to, next);
				}
			}
		}
		List<WayNode> path = new List<WayNode> ();
		if (!cost.ContainsKey (to)) {
			path.Add (from);
			return path;
		}
		for (WayNode n = to; n != null; n = previous.ContainsKey (n) ? previous [n] : null) {
			path.Add (n);
		}
		path.Reverse ();
		return path;
	}
}
