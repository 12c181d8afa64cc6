/*
 * A named road with a lane count and an array of WayNode nodes.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Way
{
    public string name;
    public int lanes;
    public WayNode[] nodes;
    
    public Way()
    {
    }
}
