/*
 * Wires its Button so that a click passes window to changeStateWindow; if no window is assigned,
 * the parent object is used.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;
using Cyvilin.General;
using Cyvilin.Managers;

public class MenuButton : MonoBehaviour {
	public GameObject window;

	public void Awake () {
		if (!window) {
			window = transform.parent.gameObject;
		}
		gameObject.GetComponent<Button>().onClick.AddListener(() => {
			GUIMenuManager.instance.changeStateWindow(window);
		});
	}
	
}
