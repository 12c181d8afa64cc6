/*
 * Plays this object's AudioSource each time a pointer is released on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectableSlider : MonoBehaviour , IPointerUpHandler{
	
	
	public void OnPointerUp(PointerEventData eventData)
	{
		GetComponent<AudioSource>().Play();
	} // OnPointerUp
}
