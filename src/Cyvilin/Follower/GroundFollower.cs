using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;

namespace Cyvilin.Follower
{
	/// <summary>
	/// Moves its object (a child of the city, in the map's local space) along the city's roads:
	/// from the road node nearest to it, through the road graph, to the node nearest to the target
	/// and then to the target itself, at maxSpeed and the game's speed.
	/// </summary>
	public class GroundFollower : MonoBehaviour
	{
		/// <summary>
		/// Map units travelled per game second at a speed of 1 (a police car's).
		/// </summary>
		public const float UNITS_PER_SECOND = 10f;

		/// <summary>
		/// The speed: a vehicle's maxSpeed, or a moving incident's.
		/// </summary>
		public float maxSpeed = 1f;

		/// <summary>
		/// The road node the object stands at or starts from.
		/// </summary>
		public WayNode attachedTo;

		private List<Vector3> path = new List<Vector3> ();
		private Action onArrive;

		/// <summary>
		/// Called after the object was put somewhere new: it starts its next drive from the road
		/// node nearest to that place, and any drive under way ends.
		/// </summary>
		public void setAttached ()
		{
			stop ();
			attachedTo = getRoadGraph ().getNearest (transform.localPosition);
		}

		public void stop ()
		{
			path.Clear ();
			onArrive = null;
		}

		public bool isMoving ()
		{
			return path.Count > 0;
		}

		/// <summary>
		/// Drives to the target (local space) by the roads; onArrive is called on arrival.
		/// </summary>
		public void goTo (Vector3 target, Action onArrive)
		{
			RoadGraph graph = getRoadGraph ();
			GameManager gm = Singleton<GameManager>.instance;
			path.Clear ();
			WayNode from = graph.getNearest (transform.localPosition);
			WayNode to = graph.getNearest (target);
			if (from != null && to != null) {
				foreach (WayNode node in graph.findPath (from, to)) {
					path.Add (gm.latLonToVect (node.lat, node.lon));
				}
			}
			path.Add (target);
			this.onArrive = onArrive;
		}

		/// <summary>
		/// A road node's place chosen at random.
		/// </summary>
		public Vector3 getRandomRoadPoint ()
		{
			RoadGraph graph = getRoadGraph ();
			if (graph.nodes.Count == 0) {
				return transform.localPosition;
			}
			WayNode node = graph.nodes [UnityEngine.Random.Range (0, graph.nodes.Count)];
			return Singleton<GameManager>.instance.latLonToVect (node.lat, node.lon);
		}

		void Update ()
		{
			if (path.Count == 0 && onArrive == null) {
				return;
			}
			float step = maxSpeed * UNITS_PER_SECOND * Singleton<GameManager>.instance.getGameTimeDelta ();
			while (path.Count > 0 && step > 0) {
				Vector3 position = transform.localPosition;
				float distance = Vector3.Distance (position, path [0]);
				if (distance <= step) {
					transform.localPosition = path [0];
					path.RemoveAt (0);
					step -= distance;
				} else {
					transform.localPosition = Vector3.MoveTowards (position, path [0], step);
					step = 0;
				}
			}
			if (path.Count == 0 && onArrive != null) {
				attachedTo = getRoadGraph ().getNearest (transform.localPosition);
				Action arrived = onArrive;
				onArrive = null;
				arrived ();
			}
		}

		/// <summary>
		/// The city's road graph (the one its AstarPath holds).
		/// </summary>
		public static RoadGraph getRoadGraph ()
		{
			CityData city = Singleton<GameManager>.instance.cityData;
			if (city.roadGraph == null) {
				foreach (Pathfinding.NavGraph graph in city.GetComponent<AstarPath> ().data.graphs) {
					if (graph is RoadGraph) {
						city.roadGraph = graph as RoadGraph;
					}
				}
			}
			return city.roadGraph;
		}
	}
}
