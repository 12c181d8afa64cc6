using UnityEngine;

/// <summary>
/// One map tile: its column x and row y in the tile grid of its zoom level.
/// </summary>
public class TileMap : MonoBehaviour
{
	public int x;
	public int y;
	public float zoom;
}
