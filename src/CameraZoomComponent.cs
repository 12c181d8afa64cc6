/*
 * Keeps the main orthographic camera's size within per-orientation limits and tracks it as
 * zoomLevel, a 0-to-1 fraction of the current range. The zoom buttons step the size by five and
 * ask CameraWork to rescale objects. An orientation change maps the stored fraction onto the new
 * range, so the relative zoom survives rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;


public class CameraZoomComponent : MonoBehaviour {
	private const float ZOOM_DELTA = 5f;
	
	/// <summary>
	/// Orthographic size limits per orientation; both dictionaries need an entry for every mode
	/// used, or lookups throw.
	/// </summary>
	private readonly Dictionary <GameOrientation.ORIENTATION_MODE, float> MAX_ZOOM = new Dictionary <GameOrientation.ORIENTATION_MODE, float> () {
		{ GameOrientation.ORIENTATION_MODE.LANDSCAPE, 80f},
		{ GameOrientation.ORIENTATION_MODE.PORTRAIT,  140f}
	};
	
	private readonly Dictionary <GameOrientation.ORIENTATION_MODE, float> MIN_ZOOM = new Dictionary<GameOrientation.ORIENTATION_MODE, float> () {
		{ GameOrientation.ORIENTATION_MODE.LANDSCAPE, 20f},
		{ GameOrientation.ORIENTATION_MODE.PORTRAIT,  40f}
	};
	
	public float zoomLevel;
	public Text testText; 
	
	void Start() {
		setZoomLevel();
		
		ScreenOrientationComponent.onScreenOrientationChange += OnScreenOrientationChange;
	}
	
	void OnDestroy() {
		ScreenOrientationComponent.onScreenOrientationChange -= OnScreenOrientationChange;
	}

	void OnScreenOrientationChange(GameOrientation.ORIENTATION_MODE orientationState) {
		// The fraction from the old range is applied to the new one: 0.5 in landscape (size 50)
		// becomes (140-40)*0.5+40 = 90 in portrait.
		Camera.main.orthographicSize = (MAX_ZOOM[orientationState] - MIN_ZOOM[orientationState]) * zoomLevel + MIN_ZOOM[orientationState];
		setZoomLevel();
	}
		
	public void ZoomIncrease() {
		if (Camera.main.orthographicSize < MAX_ZOOM[GameOrientation.current]) {
			// A step stops at the limit, for example 78+5 gives 80, before the objects are rescaled.
			Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize + ZOOM_DELTA, MAX_ZOOM[GameOrientation.current]);				
			CameraWork.instance.changeAllObjectsScale();
		}
		// A size that is already above the limit on entry is set back to it here, without
		// rescaling objects.
		if (Camera.main.orthographicSize > MAX_ZOOM[GameOrientation.current]) {
			Camera.main.orthographicSize = MAX_ZOOM[GameOrientation.current];
		}
		
		setZoomLevel();
	}
	
	public void ZoomDecrease() {
		if (Camera.main.orthographicSize > MIN_ZOOM[GameOrientation.current]) {
			Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize - ZOOM_DELTA, MIN_ZOOM[GameOrientation.current]);
			CameraWork.instance.changeAllObjectsScale();
		}
		if (Camera.main.orthographicSize < MIN_ZOOM[GameOrientation.current]) {
			Camera.main.orthographicSize = MIN_ZOOM[GameOrientation.current];
		}
		
		setZoomLevel();
	}

	void setZoomLevel() {						
		// Size 35 in landscape gives (35-20)/(80-20) = 0.25.
		zoomLevel = (Camera.main.orthographicSize - MIN_ZOOM[GameOrientation.current]) / (MAX_ZOOM[GameOrientation.current] - MIN_ZOOM[GameOrientation.current]);
		
		testText.text = "Zoom= " + zoomLevel;
	}
}
