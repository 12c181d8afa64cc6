/*
 * Drives the app's splash scene. Awake fixes the screen orientation unless rotation is allowed by
 * both the player setting and Android. Start requests storage and location permissions when
 * missing, keeps the screen awake, plays SplashScreen.mp4 full screen, then loads the Menu scene.
 * The permission callbacks have empty bodies, so the user's answer changes nothing here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]

public class VideoPlayer : MonoBehaviour {
    
    AsyncOperation async;
    /// <summary>
    /// Android permission names passed to AndroidPermissionsManager.
    /// </summary>
    private const string STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";
    private const string LOCATION_PERMISSION = "android.permission.ACCESS_FINE_LOCATION";

    void Awake() {
        if (!isAutoRotateEnabled()) {
            Screen.orientation = GameOrientationHelper.defaultScreenOrientaion;
        }
    }
    
    // Use this for initialization
    void Start () {

        // Storage and location are requested one after the other, each only when not already
        // granted.
        if (!IsPermissionGranted (STORAGE_PERMISSION)) {
            GrantPermission (STORAGE_PERMISSION);
        }

        if (!IsPermissionGranted (LOCATION_PERMISSION)) {
            GrantPermission (LOCATION_PERMISSION);
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Unity pauses while a full-screen movie plays, so the Menu load runs once the movie ends
        // or input cancels it.
        Handheld.PlayFullScreenMovie("SplashScreen.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        SceneManager.LoadScene("Menu");
    }

    bool IsPermissionGranted (string perm) {
        return AndroidPermissionsManager.IsPermissionGranted (perm);
    }

    void GrantPermission (string perm) {
        AndroidPermissionsManager.RequestPermission (
            new string[] { perm },
            new AndroidPermissionCallback (OnPermissionGranted, OnPermissionDenied, OnPermissionDeniedAndDontAskAgain)
        );
    }

    void OnPermissionGranted (string grantedPermission) { return; }

    void OnPermissionDenied (string deniedPermission) { return; }

    void OnPermissionDeniedAndDontAskAgain (string deniedPermissionAndDontAskAgain) { return; }

    IEnumerator loadMenu()
    {
        async = SceneManager.LoadSceneAsync("Menu");
        // With activation off, the Menu scene loads in the background but does not become active
        // until this flag is set true.
        async.allowSceneActivation = false;

        yield return async;
    }

	// Update is called once per frame
	void Update () {
        
    }

    private bool isAutoRotateEnabled()
    {
        // PlayerPrefs returns 1 when "lockOrientation" was never saved, so orientation stays
        // locked unless 0 or less was stored.
        if(PlayerPrefs.GetInt("lockOrientation",1) > 0)
        {
            return false;
        }

        // Reads Android's system setting "accelerometer_rotation" through JNI, using the current
        // activity's content resolver; a value of 1 means auto-rotate is on.
        using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass settings = new AndroidJavaClass("android.provider.Settings$System");
            return settings.CallStatic<int>("getInt", activity.Call<AndroidJavaObject>("getContentResolver"), "accelerometer_rotation") == 1;
        }
    }
}
