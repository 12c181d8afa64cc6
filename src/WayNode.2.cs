using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Road point with local lane count, links and owning Way.
/// </summary>
public class WayNode : MapPoint
{
    public int lanesHere;
    public WayConnection[] neighbours;
    public Way belongsTo;

    public WayNode()
    {
    }
}
