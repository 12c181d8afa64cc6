/*
 * Keeps the screen orientation, the game's orientation mode and the active UI layouts in step.
 * Start applies the current screen orientation, then a coroutine polls the device every half
 * second. When device and screen disagree, or auto-rotate is off and the screen has left its
 * default, the coroutine rotates the screen, updates GameOrientation.current and swaps the
 * portrait and landscape layouts. It then raises a static event. A manual button toggles between
 * the two modes through the same steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LocalizationEditor;

public class ScreenOrientationComponent : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy; both switchLayout and the polling loop check it.
    /// </summary>
    private bool isActive = true;


    public Layout[] layoutsContainer;
    public PortraitMode portrait;
    public Text infoText;


    /// <summary>
    /// Used only by the manual toggle, starting landscape on tablets and portrait on other devices.
    /// It is not kept in step with the real screen orientation.
    /// </summary>
    private DeviceOrientation previousOrientation = GameOrientationHelper.IsTablet() ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
    private const float DELAY = 0.5f;

    /// <summary>
    /// The layout must follow the camera update, because switchLayout reads the mode that
    /// switchCameraOrientation sets.
    /// </summary>
    private void Start()
    {
        switchCameraOrientation(Screen.orientation);
        switchLayout();
        StartCoroutine(checkScreenOrientationChange());
    }

    private IEnumerator checkScreenOrientationChange()
    {
        while(true)
        {
            yield return new WaitForSeconds(DELAY);

            bool autoRotate = GameOrientationHelper.IsAutoRotateEnabled();

            // Rotates in two cases: the screen or game mode disagrees with a device orientation
            // that maps to a known mode, or auto-rotate is off and the screen is not at the
            // default. Face-up or unknown device readings never trigger the first case.
            if(((Screen.orientation != GameOrientationHelper.deviceToScreenOrientation[Input.deviceOrientation]
                || GameOrientation.current != GameOrientationHelper.deviceToGameOrientation[Input.deviceOrientation])
                && GameOrientationHelper.deviceToGameOrientation[Input.deviceOrientation] != GameOrientation.ORIENTATION_MODE.UNKNOWN)
                || (!autoRotate && Screen.orientation != GameOrientationHelper.defaultScreenOrientaion))
            {

                if(autoRotate)
                {
                    // Upside-down portrait is shown as normal portrait.
                    if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                    }
                    else
                    {
                        Screen.orientation = GameOrientationHelper.deviceToScreenOrientation[Input.deviceOrientation];
                    }
                }
                else if(!autoRotate && Screen.orientation != GameOrientationHelper.defaultScreenOrientaion)
                {
                    Screen.orientation = GameOrientationHelper.defaultScreenOrientaion;
                }
                else
                {
                    // Reached only when auto-rotate is off and the screen is already at the
                    // default. Nothing is rotated or announced, and the isActive check below is
                    // skipped for this pass.
                    continue;
                }

                switchCameraOrientation(Screen.orientation);
                this.switchLayout();


                if(onScreenOrientationChange != null)
                {
                    onScreenOrientationChange(GameOrientation.current);
                }
            }


            if(!isActive)
            {
                break;
            }
        }
    }

    /// <summary>
    /// A layout pair is flipped only when its visible half mismatches the mode. If both halves are
    /// hidden, the pair stays hidden.
    /// </summary>
    private void switchLayout()
    {
        if(isActive)
        {
            foreach(Layout lay in layoutsContainer)
            {
                if(lay.portrait.activeSelf && GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
                {
                    lay.portrait.SetActive(false);
                    lay.landscape.SetActive(true);
                    
                }

                if(lay.landscape.activeSelf && GameOrientation.current == GameOrientation.ORIENTATION_MODE.PORTRAIT)
                {
                    lay.landscape.SetActive(false);
                    lay.portrait.SetActive(true);
                }
            }

            if(GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE)
            {
                portrait.SetDisabled();
            }

            if(GameOrientation.current == GameOrientation.ORIENTATION_MODE.PORTRAIT)
            {
                portrait.SetEnabled();
            }

            // Shows the mode name, such as "LANDSCAPE", on screen.
            this.infoText.text = GameOrientation.current.ToString();
        }
    }

    /// <summary>
    /// This overload and the one below map their orientations to one of two modes. Values such as
    /// FaceUp or Unknown leave GameOrientation.current unchanged.
    /// </summary>
    private void switchCameraOrientation(DeviceOrientation orientation)
    {
        switch(orientation)
        {
            case DeviceOrientation.LandscapeLeft:
            case DeviceOrientation.LandscapeRight:
                GameOrientation.current = GameOrientation.ORIENTATION_MODE.LANDSCAPE;
                break;
            case DeviceOrientation.Portrait:
            case DeviceOrientation.PortraitUpsideDown:
                GameOrientation.current = GameOrientation.ORIENTATION_MODE.PORTRAIT;
                break;
        }
    }

    private void switchCameraOrientation(ScreenOrientation orientation)
    {
        switch(orientation)
        {
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                GameOrientation.current = GameOrientation.ORIENTATION_MODE.LANDSCAPE;
                break;
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                GameOrientation.current = GameOrientation.ORIENTATION_MODE.PORTRAIT;
                break;
        }
    }

    private void OnDestroy()
    {
        isActive = false;
    }

    public delegate void ScreenOrientationEvent(GameOrientation.ORIENTATION_MODE orientationState);

    /// <summary>
    /// Static, so subscribers are called by any instance, and they get the mode after each
    /// automatic or manual switch.
    /// </summary>
    public static event ScreenOrientationEvent onScreenOrientationChange;

    #region AUX

    /// <summary>
    /// Toggles between Portrait and LandscapeLeft: from the tablet default, the first click gives
    /// PORTRAIT, and from Portrait it gives LANDSCAPE. This changes the game mode and layouts but
    /// not Screen.orientation.
    /// </summary>
    public void orientationCamera_Click()
    {
        if(previousOrientation == DeviceOrientation.Portrait)
        {
            previousOrientation = DeviceOrientation.LandscapeLeft;
        }
        else
        {
            previousOrientation = DeviceOrientation.Portrait;
        }

        switchCameraOrientation(previousOrientation);
        this.switchLayout();

        if(onScreenOrientationChange != null)
        {
            onScreenOrientationChange(GameOrientation.current);
        }

    }
    #endregion
}
