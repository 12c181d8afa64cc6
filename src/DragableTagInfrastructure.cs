/*
 * An infrastructure drag tag that draws its icon into the Image on its own GameObject and, through
 * changeUI, hides the management window and shows the assignment window.
 */
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;
using UnityEngine.EventSystems;

public class DragableTagInfrastructure: DragableTag{
	public GameObject UIRootManagement;
	public Transform UIRootAssignment;

    public GameObject cityData;

    private void Start(){
		// Found by exact GameObject name; if no object has that name this stays null and changeUI
		// cannot hide the management window.
		UIRootManagement = GameObject.Find ("UIRoot (Management)");  
		UIRootAssignment = ManagmentManager.instance.UIRootAssignment;
	}

	public void changeUI(){
        ManagmentManager.instance.UIRootAssignment.GetComponent<AssignmentManager>().Show ();
		UIRootManagement.GetComponent<ManagmentManager>().Hide ();
	}

	public override void SetIconSprite (Sprite sprite){		
		this.GetComponent<Image> ().sprite = sprite;
	}
}
