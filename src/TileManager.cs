using UnityEngine;
using Cyvilin.General;
using Cyvilin.Assets;

/// <summary>
/// Places map tiles (prefab "Tile") under its object, used when the map is built from tiles
/// instead of the city's background pictures.
/// </summary>
public class TileManager : Singleton<TileManager>
{
	/// <summary>
	/// The zoom level of the first tiles.
	/// </summary>
	public float zoom = 11f;

	/// <summary>
	/// Spawns the tile at column x, row y of the current zoom (one level deeper for a half tile),
	/// with the given picture when there is one.
	/// </summary>
	public TileMap spownTile (Vector3 localPos, int x, int y, Vector3 scale, Sprite sprite, TileMap parent, bool half)
	{
		GameObject go = Singleton<PrefabsDatabase>.instance.Spawn ("Tile");
		go.transform.SetParent (transform, false);
		go.transform.localPosition = localPos;
		go.transform.localScale = scale;
		TileMap tile = go.GetComponent<TileMap> ();
		tile.x = x;
		tile.y = y;
		tile.zoom = parent != null ? parent.zoom : zoom;
		if (half) {
			tile.zoom += 1f;
		}
		if (sprite != null) {
			go.GetComponent<SpriteRenderer> ().sprite = sprite;
		}
		return tile;
	}
}
