/*
 * Replaces a map tile with four half-scale tiles one zoom level deeper by asking TileManager to
 * spawn each quadrant. Children get tile coordinates (2x,2y), (2x+1,2y), (2x,2y+1) and
 * (2x+1,2y+1), placed right and down from this tile's position. Start must run before
 * spownHalfTiles because the TileMap reference is read there.
 */
using UnityEngine;



public class SpownHalf : MonoBehaviour {

	float cwiart;
	TileMap cTileMap;
	Vector3 halftScale;
	void Start (){
		cTileMap = GetComponent<TileMap> ();
	}

	public void spownHalfTiles(){
		halftScale = transform.localScale;
		halftScale.x /= 2f;
		halftScale.y /= 2f;


		cwiart = 2.56f / (cTileMap.zoom - 11f) / 4f;
		// Child offset halves with each zoom level above 11: zoom 12 gives 2.56/2 = 1.28.
		var childWidth = 2.56f / Mathf.Pow(2f, cTileMap.zoom - 11f);
		
		TileManager.instance.spownTile (new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y, 0), cTileMap.x * 2, cTileMap.y * 2, halftScale, null, null, true);
		TileManager.instance.spownTile (new Vector3 (this.transform.localPosition.x + childWidth, this.transform.localPosition.y, 0), cTileMap.x * 2 + 1, cTileMap.y * 2, halftScale, null, null, true);
		
		// The lower row is placed at negative y, so y grows downward in tile coordinates.
		TileManager.instance.spownTile (new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - childWidth, 0), cTileMap.x * 2, cTileMap.y * 2 + 1, halftScale, null, null, true);
		TileManager.instance.spownTile (new Vector3(this.transform.localPosition.x + childWidth , this.transform.localPosition.y - childWidth, 0), cTileMap.x * 2 + 1, cTileMap.y * 2 + 1, halftScale, null, null, true);
	}

}
