/*
 * Plain map coordinate with an id, a name and an internal way index that starts at 0.
 */
using UnityEngine;

public class MapPoint
{
    public double lat;
    public double lon;
    public int id;
    public string name;
    internal int wayidx = 0;
}
