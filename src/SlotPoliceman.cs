/*
 * A drop target for squad slots. A dragged tag is re-parented here only when the slot is empty,
 * and its Origin is set to the squad list in either case.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;

public class SlotPoliceman : MonoBehaviour, IDropHandler 
{
	public GameObject item
	{
		get
		{
			if(transform.childCount > 0)
			{
				return transform.GetChild(0).gameObject;
			}
			return null;
		}
	}
	
	public void OnDrop(PointerEventData eventData)
	{
		if(!item)
		{
			Singleton<DragHandeler>.instance.tagBeingDragged.transform.SetParent(transform);
		}
		if(Singleton<DragHandeler>.instance.tagBeingDragged != null)
		{
			Singleton<DragHandeler>.instance.tagBeingDragged.Origin = ManagmentManager.instance.SquadList;
		}
	}
}
