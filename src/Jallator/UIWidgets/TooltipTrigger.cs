/*
 * Shows a tooltip, found by name at start, while the pointer is held down on this element. It
 * closes the tooltip when the pointer is released or leaves the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Jallator.UIWidgets
{
	public class TooltipTrigger : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler 
	{
		[SerializeField]
		private string instanceName = "Tooltip";

		[TextArea]
		public string tooltip;
		public Sprite icon;
		[SerializeField]
		public float width = 300f;
		[SerializeField]
		private bool showBackground;
		[SerializeField]
		private Color color = Color.white;
		public bool displayed;

		private float timeToHide;
		private Tooltip instance;

		internal void setTooltip (string tooltipText)
		{
			this.tooltip = tooltipText;
			// New text reaches the visible tooltip only while it is displayed; otherwise
			// OnPointerDown shows the stored text the next time it opens.
			if (displayed) {
				instance.text.text = tooltipText;
			}
		}

		private void Start()
		{
			instance = UIUtility.Find<Tooltip>(instanceName);
			// If no tooltip has that name, the trigger turns itself off.
			if (enabled && instance == null) enabled = false;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			displayed = false;
			if (instance != null) instance.Close();
		}

		public void OnPointerDown(PointerEventData eventData) 
		{
			displayed = true;
			timeToHide = 0;
			// The tooltip text is coloured with the serialized colour before it is shown.
			instance.Show(UIUtility.ColorString(tooltip,color),icon,width,showBackground);
		}

		public void OnPointerUp(PointerEventData eventData) 
		{
			displayed = false;
			if (instance != null) instance.Close();
		}
	}
}
