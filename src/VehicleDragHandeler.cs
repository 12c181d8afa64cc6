/*
 * Drags a vehicle tag across the UI. The tag is reparented to the canvas while it moves and
 * published through a static field so that drop targets can read it. If no slot takes it, it snaps
 * back to where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvilin.General;
using Cyvilin.Assets;
using Cyvilin.Managers;
using Cyvilin.GameLogic;

public class VehicleDragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public static GameObject itemBeingDragged;
    private Vector3 startPosition;
    private Transform startParent;
    private GameObject myCanvas;
    public GameObject myVehiclePanel;

    void Start()
    {
        myCanvas = GameObject.Find("Canvas");
        // The grandparent is taken as the panel that owns this tag.
        myVehiclePanel = transform.parent.parent.gameObject;
    }

	#region IBeginDragHandler implementation


	public void OnBeginDrag (PointerEventData eventData)
	{
        itemBeingDragged = gameObject;
        startPosition = transform.position;
        startParent = transform.parent;
        // Parenting to the canvas lets the tag move freely and keeps it from being clipped by its
        // old container.
        itemBeingDragged.transform.SetParent(myCanvas.transform);
		// Turning off raycasts lets the pointer reach the slot under the tag, so that slot
		// receives OnDrop.
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
        if (myVehiclePanel)
        {
            // The owning panel is despawned as soon as the drag begins.
            PrefabsDatabase.instance.Despawn(myVehiclePanel);
        }
	}
	#endregion
	#region IDragHandler implementation
	public void OnDrag (PointerEventData eventData)
	{
		transform.position = Input.mousePosition;
	}
	#endregion
	#region IEndDragHandler implementation
	public void OnEndDrag (PointerEventData eventData)
	{
        itemBeingDragged = null;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;

        // If the tag is still under the canvas, no slot reparented it, so its start position and
        // parent are restored.
        if(transform.parent == myCanvas.transform)
        {
            transform.position = startPosition;
            transform.SetParent(startParent);
        }
	}

	#endregion
}
