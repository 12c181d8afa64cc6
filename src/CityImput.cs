/*
 * Turns mouse and touch gestures over the city object into camera and game actions. A pinch steps
 * the camera zoom, a pan drags the camera, a double click sends the clicked map point to
 * GameManager, and a press places any pending infrastructure. Start subscribes to the press,
 * release and scale gestures on this GameObject and adds its own PanGesture. PanStart and Panned
 * share the panning flag and startPosition. OnMouseOver keeps previousClickTime to detect double
 * clicks.
 */
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin;
using Cyvilin.GUI;
using UnityEngine.EventSystems;
using TouchScript.Gestures;
using TouchScript.Hit;
using System;

public class CityImput : MonoBehaviour, IInitializable
{
    /// <summary>
    /// Two left clicks closer than this many seconds form a double click; clicks at 3.0 s and 3.4 s
    /// differ by 0.4 and qualify.
    /// </summary>
    const float MAX_DOUBLE_CLICK_TIME = 0.5f;
    bool panning;
    float previousClickTime;
    Vector3 startPosition;
    /// <summary>
    /// Static, so it is shared by all instances; it grows by one on each double click while the
    /// reinforce handler check returns true.
    /// </summary>
    public static int rightClickNum = 0;

    public void Initialize()
    {

    }

    private void Start()
    {
        // The press, release and scale gestures must already be on this GameObject; only the pan
        // gesture is created here.
        GetComponent<PressGesture>().Pressed += Tapped;
        GetComponent<ReleaseGesture>().Released += Released;
        GetComponent<ScaleGesture>().Scaled += OnScaleGesture;

        var panGesture = this.gameObject.AddComponent<PanGesture>();
        panGesture.PanStarted += PanStart;
        panGesture.Panned += Panned;
        panGesture.PanCompleted += PanComplete;
    }

    void OnScaleGesture(object sender, System.EventArgs e)
    {
        ScaleGesture g = sender as ScaleGesture;
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            // A delta of 1.1 calls ZoomDecrease and 0.9 calls ZoomIncrease; exactly 1 does
            // nothing, and input over UI is ignored.
            if (g.LocalDeltaScale > 1f)
            {
                Camera.main.GetComponent<CameraZoomComponent>().ZoomDecrease(); 
            }
            else if (g.LocalDeltaScale < 1f)
            {
                Camera.main.GetComponent<CameraZoomComponent>().ZoomIncrease();
            }
        }
        Debug.Log("Scaled: " + g.LocalDeltaScale);
    }

    void Update()
    {

    }

    void OnMouseOver()
    {
        // Clicks over UI or with a selected UI object do not reach the city; with the reinforce
        // handler active the click time is still stored, so a city click within 0.5 s counts as a
        // double click.
        if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.currentSelectedGameObject != null)
        {
            if (UnitsTab.instance.checkReinforceHandler())
                previousClickTime = Time.time;

            return;
        }

        //  Stop automatic move on new click or drag (needed only on pc)
        if (Input.GetMouseButton(0))
        {
            CameraWork.instance.gotoTarget = false;
        }

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            Debug.Log("City Input!");
            // Only the second click of a pair acts; the time is stored after every click, so three
            // quick clicks give two selections.
            if (Time.time - previousClickTime < MAX_DOUBLE_CLICK_TIME)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    Debug.Log("CITY INPUT Hit point: " + hit.point + " " + hit.collider.tag + " " + hit.collider.gameObject.name);
                }
              
                Debug.Log("City Tapped at: " + hit.point);

                if(UnitsTab.instance.checkReinforceHandler())
                    rightClickNum += 1;

                GameManager.instance.mapPointSelected(hit.point);
                
            }

            previousClickTime = Time.time;
        }
    }

    void PanStart(object sender, System.EventArgs eventArgs)
    {

        if (EventSystem.current.IsPointerOverGameObject())
        {
            panning = false;
            return;
        }
        // Set before reading the touch so that a failed read in the catch can turn panning back
        // off for this gesture.
        panning = true;

        try
        {
            startPosition = this.getTouch(sender).Point;
        }
        catch
        {
            Debug.LogWarning("CityImput PanStart: unable to get touch position");
            panning = false;
            return;
        }
        Debug.Log("CityImput PanStart");
    }

    void PanComplete(object sender, System.EventArgs eventArgs)
    {
    }

    void Panned(object sender, System.EventArgs eventArgs)
    {
        if (!panning) return;
        if (this.getTouch(sender) == null)
        {
            return;
        }
        Vector3 pos = this.getTouch(sender).Point;
        // startPosition is not updated after PanStart, so each Panned event applies the offset
        // from the pan's first point; start (10,0,5) and current (8,0,5) move the camera by
        // (2,0,0).
        Vector3 offset = startPosition - pos;

        CameraWork.instance.transform.position += offset;
    }

    /// <summary>
    /// Gives the gesture's target hit as a 3D hit, or null when the hit is not 3D; sender is
    /// expected to be a Gesture.
    /// </summary>
    public ITouchHit3D getTouch(object sender)
    {
        Gesture g = sender as Gesture;

        ITouchHit hit;

        g.GetTargetHitResult(out hit);

        return hit as ITouchHit3D;
    }

    public void Released(object sender, System.EventArgs eventArgs)
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;
        getTouch(sender);
    }

    private void Tapped(object sender, System.EventArgs eventArgs)
    {
        ITouchHit3D touchhit = this.getTouch(sender);
        // New infrastructure placement
        if (ManagmentManager.instance.getInfra != null)
        {
            Debug.Log("put it at: " + touchhit.Point);
            ManagmentManager.instance.putInfrastructureAt(touchhit.Point);
        }
    }
}
