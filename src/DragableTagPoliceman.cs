/*
 * A draggable management-screen tag for a person, built from their appearance and type icon, that
 * moves a team member between the unassigned list, the recruit shop and squads. OnBeginDrag
 * detaches the member from wherever the tag began, then lifts the tag onto the canvas. OnDrag
 * makes it follow the pointer, and OnEndDrag handles a drop that no target claimed. Injured
 * members, and the duty summary, duty and deployment modes, block all three handlers. The checks
 * are identical, so a drag refused at its start stays refused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyvilin.Managers;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.GameLogic;

public class DragableTagPoliceman : DragableTag, IDragHandler, IBeginDragHandler, IEndDragHandler {
	[SerializeField]
	public Image personType;
	/// <summary>
	/// Set by markInjured and never cleared here, so an injured member's tag can no longer be
	/// dragged.
	/// </summary>
	bool injured = false;

	// Use this for initialization
	void Start () {
		myCanvas = Singleton<ManagmentManager>.instance.Canvas;
	}
	public void setPersonType(EventPerson e)
	{
		setPersonType ( e.getTypeSprite() );
	}
	public void setPersonType(Sprite img)
	{
		if (img != null) 
		{
			personType.gameObject.SetActive (true);
			personType.sprite = img;
		} else {
			personType.gameObject.SetActive (false);
		}
	}

	public void setAppearance (PersonDetails pd)
	{
		// With a photo, the photo is the head and the neck uses the Neck0 sprite. Loading "null"
		// fails for the other parts, so setImage hides them.
		if (pd.photo != string.Empty) 
		{
			setImage("Head", pd.photo, pd.colord);
			setImage("Neck", "Faces/"+pd.faceRoot+"Neck0", pd.colord);
			setImage("Face", "null", pd.colord);
			setImage("Hair", "null", pd.colord);
			setImage("Beard", "null", pd.colord);
			setImage("Glasses", "null", pd.colord);
		} else {
			// Only Head and Face are tinted; the other layers keep their sprite colours.
			setImage("Head", "Faces/"+pd.faceRoot+"Head_"+pd.headNo, pd.colord, true);
			setImage("Neck", "Faces/"+pd.faceRoot+"Neck", pd.colord);
			setImage("Face", "Faces/"+pd.faceRoot+"Face_"+pd.faceNo, pd.colord, true);
			setImage("Hair", "Faces/"+pd.faceRoot+"Hair_"+pd.hairNo, pd.colord);
			setImage("Beard", "Faces/"+pd.faceRoot+"Beard_"+pd.beardNo, pd.colord);
			setImage("Glasses", "Faces/"+pd.faceRoot+"Glasses_"+pd.glassesNo, pd.colord);
		}
		setImage ("Rank", "Icons/Ranks/rank_" + pd.rank + "", pd.colord);
		setImage ("Hat", "Faces/Hat_" + pd.hatNo + "", pd.colord);

	}
	/// <summary>
	/// Finds child childName and loads sprite spritePath; a sprite that fails to load hides that
	/// child, and color is only applied when setColor is true.
	/// </summary>
	void setImage(string childName, string spritePath, Color color, bool setColor = false)
	{
		Sprite s = Resources.Load<Sprite>(spritePath);
		Image im = transform.Find (childName).GetComponent<Image> ();
		if (s && im) {
			im.sprite = s;
			if(setColor)
			{
				im.color = color;
			}
		} else if (im)
			im.gameObject.SetActive (false);
	}
	
	internal void setForDetails (Transform toParent)
	{
		// Passing false keeps the local layout values, which are then reset to a 50 by 50 tag on
		// its parent's anchor.
		transform.SetParent (toParent, false);
		transform.localScale = new Vector3 (1, 1, 1);
		transform.localPosition = new Vector3 (0, 0, 0);
		(transform as RectTransform).anchoredPosition = new Vector2 (0, 0);
		(transform as RectTransform).sizeDelta = new Vector2 (50, 50);
	}

	public override void OnBeginDrag(PointerEventData eventData) {
		if (injured || Singleton<GameManager>.instance.dutySummary.gameObject.activeSelf || Singleton<GameManager>.instance.dutyMode || Singleton<GameManager>.instance.deploymentMode) {
						return;
				}
		// Leaving the layout stops the emptied list from resizing around the tag while it moves.
		GetComponent<LayoutElement> ().ignoreLayout = true;
		// Tags dragged from the unassigned panel take the member out of the pool. In portrait mode
		// they also slide the management view to page 1.
		if (Origin == Singleton<ManagmentManager>.instance.PolicemanPanel) {
						Singleton<GameManager>.instance.levelData.unassignedPoliceman.Remove (gameLogicObject as TeamMember);
						Singleton<PrefabsDatabase>.instance.Despawn (tagLabel);
						Debug.Log ("On Dragable Policeman Tag Event, Policeman Panel: Panel Change");
			
						var screen = FindObjectOfType<ScreenOrientationComponent> ();
						BasicSlidingPanelComponent sb = (BasicSlidingPanelComponent) screen.portrait.GetBehaviour (PortraitMode.ID.MANAGEMENT);
						if (sb.enabled) {
								sb.displayPage (1);
						}
				} else if (Origin == Singleton<ManagmentManager>.instance.PolicemanRec) {
						Singleton<PrefabsDatabase>.instance.Despawn (tagLabel);
			} else if (Origin == Singleton<ManagmentManager>.instance.SquadList) {
						Debug.Log("UnassingPoliceman");
						TeamMember teamMemberToRemove=gameLogicObject as TeamMember;
						// The squad is read before unassignThis, because the squad's vehicle and
						// member count are needed afterwards.
						PoliceSquad policeForPoliceman=teamMemberToRemove.assignedTo;
						int teammembersSeats=0;
						
						teamMemberToRemove.unassignThis();
			if(teamMemberToRemove.equipment1!=null){
				// The equipment icons sit as the first child of each slot on the panel two levels
				// up, and they go with the member.
				DestroyObject(transform.parent.parent.GetComponent<PolicemanPanel>().equipSlot1.transform.GetChild(0).gameObject);
			}
			if(teamMemberToRemove.equipment2!=null){
				DestroyObject(transform.parent.parent.GetComponent<PolicemanPanel>().equipSlot2.transform.GetChild(0).gameObject);
			}
			
			
				(transform.parent.parent.GetComponent<PolicemanPanel>()).policeman = null;
	
			
			//adding "empty policeman slot"-panel if vehicle doesnt have enough seats
							if(policeForPoliceman.vehicles.Count!=0){
								
								
									teammembersSeats=Singleton<GameContent>.instance.getVehicleTypeById(policeForPoliceman.vehicles[0].ofTypeId).teammembersSeats;
									// This count is taken after the removal. With 3 seats and 3
									// members left, the panel and any old empty panels are
									// destroyed, and 4 minus 3 gives 1 new empty slot panel.
									int numberOfPersosInSquad=policeForPoliceman.members.Count;
									if(numberOfPersosInSquad>=teammembersSeats){
										Destroy(transform.parent.parent.gameObject);
										foreach(Transform label in policeForPoliceman.squadLabel.policemanLabels){
											if(label.name=="EmptyPolicemanSlotsPanel"){
												Destroy(label.gameObject);
											}
										}
										for(int i=1; i<=4-numberOfPersosInSquad; i++){
											GameObject emptySlotsPanel=Singleton<PrefabsDatabase>.instance.Spawn("EmptyPolicemanSlotsPanel");
											emptySlotsPanel.transform.SetParent(transform.parent.parent.parent);
										}
									}
						
							
						
			}
						}


			Singleton<DragHandeler>.instance.tagBeingDragged = this;
			// Moving the tag onto the canvas lets it draw above every panel. The drop check in
			// OnEndDrag relies on this parent.
			transform.SetParent(myCanvas.transform);
		// Raycasts must pass through the tag so the drop target under the pointer receives the
		// drop.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	public override void OnDrag(PointerEventData eventData) {
		if (injured || Singleton<GameManager>.instance.dutySummary.gameObject.activeSelf || Singleton<GameManager>.instance.dutyMode || Singleton<GameManager>.instance.deploymentMode) {
			return;
		}
		transform.position = Input.mousePosition;
	}
	
	public override void OnEndDrag(PointerEventData eventData) {
		if (injured || Singleton<GameManager>.instance.dutySummary.gameObject.activeSelf || Singleton<GameManager>.instance.dutyMode || Singleton<GameManager>.instance.deploymentMode) {
						return;
				}
		GetComponent<LayoutElement> ().ignoreLayout = false;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		// A drop target reparents the tag, so a tag still on the canvas means nothing accepted it.
		if (transform.parent == myCanvas.transform)
		{
			
			if(Origin==Singleton<ManagmentManager>.instance.PolicemanRec)
			{
				if(!Singleton<PopUpManager>.instance.cancelButton.gameObject.activeInHierarchy){
					// A drop that asks to confirm the recruit leaves the return to the question's
					// Cancel; otherwise the recruit goes back to the shop now.
					Singleton<ManagmentManager>.instance.returnShopMember(gameLogicObject);
						}
			}
			else
			{
				if(Singleton<PopUpManager>.instance.showSaleWindow)
				{
					// While the sale window is open the tag goes to it; otherwise the member
					// returns to the unassigned pool.
					Singleton<PopUpManager>.instance.showSlot(gameObject);
				}
				else{
					Singleton<ManagmentManager>.instance.addUnassignedMember(gameLogicObject as TeamMember);
								
								
				}
				
			}
			// Whatever path the member takes back, this dragged copy is destroyed.
			Destroy(gameObject);
		}
		Singleton<DragHandeler>.instance.tagBeingDragged = null;
		
	}

	internal void markInjured (float hp)
	{
		if(!personType.gameObject.activeSelf)
			personType.gameObject.SetActive(true);
		// At 50 or more health the lighter injured icon is shown, so 50 gets it and 49.9 gets the
		// heavy one.
		if(hp>=50) //showing injured symbol
			personType.sprite = Resources.Load<Sprite>("Icons/PersonIcons/PersonIcon_Injured");
		else //showing heavy injuried symbol
			personType.sprite = Resources.Load<Sprite>("Icons/PersonIcons/PersonIcon_HeavyInjured");
		injured=true;
	}
}
