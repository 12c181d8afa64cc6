/*
 * Keeps each portrait and landscape layout pair in line with the current game orientation. At
 * Start, isAutoCheckEnabled chooses between polling every half second and reacting to
 * orientation-change events. deselectAll hides both variants of every pair.
 */
using UnityEngine;
using System.Collections;

public class LayoutsSwitchComponent : MonoBehaviour {

	public Layout[] layoutsContainer;
	public bool isAutoCheckEnabled = true;
	bool isActive = true;

	private void Start(){
		if (isAutoCheckEnabled) {
			StartCoroutine(layoutSwitchChecker());
		}
		else {
			ScreenOrientationComponent.onScreenOrientationChange += OnScreenOrientationChange;
		}
	}

	void OnScreenOrientationChange(GameOrientation.ORIENTATION_MODE orientationState){
		switchLayout();
		Debug.Log("OnScreenOrientationChange");
	}

	IEnumerator layoutSwitchChecker() {
		while (isActive) {
			switchLayout();
			yield return new WaitForSeconds (0.5f);
		}
	}

	private void OnDisable(){
		// Start runs only once per component, so once polling is stopped here it does not restart
		// when the component is enabled again.
		StopAllCoroutines();
	}
	private void OnDestroy(){
		isActive = false;
		if (!isAutoCheckEnabled) {
			ScreenOrientationComponent.onScreenOrientationChange -= OnScreenOrientationChange;
		}
	}

	private void switchLayout(){
		foreach (Layout pair in layoutsContainer) {
			// Only a pair that shows the wrong variant is swapped; a pair with both variants
			// hidden, as after deselectAll, stays hidden.
			if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.LANDSCAPE && pair.portrait.activeSelf) {
				pair.portrait.SetActive(false);
				pair.landscape.SetActive(true);
			}
			else if (GameOrientation.current == GameOrientation.ORIENTATION_MODE.PORTRAIT && pair.landscape.activeSelf) {
				pair.landscape.SetActive(false);
				pair.portrait.SetActive(true);
			}
		}
	}

	public void deselectAll() {
		foreach (Layout pair in layoutsContainer) {
			pair.portrait.SetActive(false);
			pair.landscape.SetActive(false);
		}
	}
}
