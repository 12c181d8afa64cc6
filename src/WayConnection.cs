/*
 * Directed edge to a neighbouring way node, with its route cost.
 */
using UnityEngine;

public class WayConnection
{
	public WayNode to;
	public uint cost;
}
