// Stand-in for the A* Pathfinding Project (global AstarPath, Pathfinding.AstarData / NavGraph): graphs are really
// created and kept, and Scan hands each graph to its own ScanInternal; no path search is done here.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	/// <summary>The last AstarPath that woke up.</summary>
	public static AstarPath active;
	public AstarData data = new AstarData();

	void Awake() { active = this; }

	public void Scan(NavGraph graph) { graph.active = this; graph.ScanInternal(); }
}

namespace Pathfinding
{
	public class AstarData
	{
		public List<NavGraph> graphs = new List<NavGraph>();

		/// <summary>Creates a graph of the given NavGraph type and keeps it.</summary>
		public NavGraph AddGraph(Type type)
		{
			var graph = (NavGraph)Activator.CreateInstance(type);
			graph.graphIndex = (uint)graphs.Count;
			graphs.Add(graph);
			return graph;
		}
	}

	/// <summary>Base of the game's graphs (RoadGraph).</summary>
	public abstract class NavGraph
	{
		public AstarPath active;
		public uint graphIndex;
		/// <summary>Builds the graph's nodes; called by AstarPath.Scan.</summary>
		public virtual void ScanInternal() { }
	}
}
