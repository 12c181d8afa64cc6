/*
 * Road graph node: map point with outgoing connections, owning way, lane count.
 */
using UnityEngine;
using System.Xml.Serialization;

public class WayNode : MapPoint
{
 	public WayConnection[] neighbours;
	public Way belongsTo = null;
	public int lanesHere = 0;

    public WayNode()
    {
    }
}
