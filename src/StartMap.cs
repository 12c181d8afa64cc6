using System;
using UnityEngine;
using Cyvilin.General;

/// <summary>
/// Starts a tiled map at a corner: finds the tile of the city's upper left corner and spawns it
/// through TileManager.
/// </summary>
public class StartMap : Singleton<StartMap>
{
	/// <summary>
	/// The tile holding the point lon, lat at TileManager's zoom, in the usual web map grid:
	/// 2^zoom columns from longitude -180 and 2^zoom rows from latitude 85 down.
	/// </summary>
	public TileMap startAt (double lon, double lat)
	{
		double n = Math.Pow (2, TileManager.instance.zoom);
		double latRad = lat * Math.PI / 180.0;
		int x = (int)Math.Floor ((lon + 180.0) / 360.0 * n);
		int y = (int)Math.Floor ((1.0 - Math.Log (Math.Tan (latRad) + 1.0 / Math.Cos (latRad)) / Math.PI) / 2.0 * n);
		return TileManager.instance.spownTile (Vector3.zero, x, y, Vector3.one, null, null, false);
	}
}
