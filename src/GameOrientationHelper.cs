/*
 * Translates device orientation readings into screen and game orientation modes, decides whether
 * the screen may auto-rotate, and classifies the device as tablet or phone by its physical
 * diagonal. Both lookup tables turn the face-up, face-down and unknown readings into an unknown
 * result. The default screen orientation is fixed once, when the class is first used, from the
 * tablet check, which relies on the diagonal calculation. Auto-rotation is refused when the lock
 * preference is set, and otherwise comes from the Android system setting read through JNI.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOrientationHelper
{
	/// <summary>
	/// All seven DeviceOrientation values appear as keys, so a lookup with any device reading finds
	/// an entry.
	/// </summary>
	public static Dictionary<DeviceOrientation, ScreenOrientation> deviceToScreenOrientation = 
		new Dictionary<DeviceOrientation, ScreenOrientation> 
		{
			{ DeviceOrientation.LandscapeLeft, ScreenOrientation.LandscapeLeft},
			{ DeviceOrientation.LandscapeRight, ScreenOrientation.LandscapeRight},
			
			{ DeviceOrientation.Portrait, ScreenOrientation.Portrait},
			{ DeviceOrientation.PortraitUpsideDown, ScreenOrientation.PortraitUpsideDown},
			
			{ DeviceOrientation.Unknown, ScreenOrientation.Unknown},
			{ DeviceOrientation.FaceUp, ScreenOrientation.Unknown },
			{ DeviceOrientation.FaceDown, ScreenOrientation.Unknown  }
		};
	
	/// <summary>
	/// Both landscape sides give LANDSCAPE and both portrait sides give PORTRAIT, so the game sees
	/// only three modes.
	/// </summary>
	public static Dictionary<DeviceOrientation, GameOrientation.ORIENTATION_MODE> deviceToGameOrientation = 
		new Dictionary<DeviceOrientation, GameOrientation.ORIENTATION_MODE> 
		{
			{ DeviceOrientation.LandscapeLeft, GameOrientation.ORIENTATION_MODE.LANDSCAPE },
			{ DeviceOrientation.LandscapeRight, GameOrientation.ORIENTATION_MODE.LANDSCAPE },

			{ DeviceOrientation.PortraitUpsideDown, GameOrientation.ORIENTATION_MODE.PORTRAIT },
			{ DeviceOrientation.Portrait, GameOrientation.ORIENTATION_MODE.PORTRAIT },

			{ DeviceOrientation.Unknown, GameOrientation.ORIENTATION_MODE.UNKNOWN},
			{ DeviceOrientation.FaceUp, GameOrientation.ORIENTATION_MODE.UNKNOWN },
			{ DeviceOrientation.FaceDown, GameOrientation.ORIENTATION_MODE.UNKNOWN}
		};

	/// <summary>
	/// Set by the static initializer from Screen values at first class access; a 9-inch tablet
	/// starts in LandscapeLeft, a phone in Portrait.
	/// </summary>
	public static ScreenOrientation defaultScreenOrientaion = IsTablet() ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;

	public static bool IsAutoRotateEnabled()
	{
		// The lock preference takes priority over the system setting and avoids the Android calls
		// entirely.
		if (Preferences.lockOrientation)
			return false;

		// Each using block disposes its Java reference once the setting has been read.
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			using AndroidJavaClass settingsClass = new AndroidJavaClass("android.provider.Settings$System");
			using AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			// The setting is 1 with auto-rotate on and 0 with it off; any other value counts as
			// disabled.
			int isAutoRotateInSettings= settingsClass.CallStatic<int>("getInt", contentResolver, "accelerometer_rotation");
			return isAutoRotateInSettings == 1;
		}
	}

	/// <summary>
	/// Anything over 6.75 inches counts as a tablet. For example, a 1080x1920 screen at 400 dpi is
	/// 2.7 by 4.8 inches, about 5.5 inches diagonal, so it is a phone. A screen whose dpi the
	/// platform does not know (0) counts as a phone.
	/// </summary>
	public static bool IsTablet()
	{
		// The dpi check runs first, and && short-circuits, so the diagonal is never computed from
		// a zero dpi.
		return Screen.dpi > 0 && DeviceDiagonalSizeInInches() > 6.75f;
	}	

	public static float DeviceDiagonalSizeInInches()
	{
		// Pixels divided by dots per inch give inches: a 1600x2560 screen at 320 dpi is 5 by 8
		// inches, so the diagonal is sqrt(25 + 64), about 9.4 inches.
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
		
		Debug.Log("Getting device inches: " + diagonalInches);
		
		return diagonalInches;
	}
}
