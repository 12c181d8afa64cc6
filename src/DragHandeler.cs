/*
 * Singleton that holds a reference to the draggable tag being dragged, which starts as null.
 */
using UnityEngine;
using Cyvilin.General;
using UnityEngine.Events;
using Cyvilin.Managers;
using Cyvilin;
using Cyvilin.GameLogic;

public class DragHandeler : Singleton<DragHandeler>
{
	public DragableTag tagBeingDragged = null;

	public DragHandeler ()
	{
	}

	private void StartTagDrag(DragableTag tag) {
		return;
	}
}
