using UnityEngine;


 
	



/// <summary>
/// A road junction, where belongsTo is the last way read that passes through it.
/// </summary>
public class WayNode : MapPoint
{
	public int id;      
 	public WayConnection[] neighbours;
	public Way belongsTo = null;
	public int lanesHere = 0;
	 
 
    
}
