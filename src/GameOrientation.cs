/*
 * Holds a static orientation mode, which starts as landscape on tablets and portrait on other
 * devices.
 */
using UnityEngine;


public class GameOrientation {

	public static ORIENTATION_MODE current = GameOrientationHelper.IsTablet() ? ORIENTATION_MODE.LANDSCAPE : ORIENTATION_MODE.PORTRAIT;

	public enum ORIENTATION_MODE : int
	{
		LANDSCAPE,
		PORTRAIT,
		UNKNOWN
	};  
}
