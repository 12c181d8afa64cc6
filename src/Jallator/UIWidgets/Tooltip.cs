using UnityEngine;
using UnityEngine.UI;

namespace Jallator.UIWidgets
{
	/// <summary>
	/// The scene's one tooltip box, found by name by the TooltipTrigger that shows it: a text, an
	/// optional icon and an optional background, shown while a trigger is held.
	/// </summary>
	public class Tooltip : MonoBehaviour
	{
		public Text text;
		public Image icon;
		public GameObject background;
		/// <summary>
		/// What is shown and hidden; the Tooltip object itself stays active so that triggers can
		/// find it by name.
		/// </summary>
		public GameObject box;

		private void Start()
		{
			box.SetActive(false);
		}

		/// <summary>
		/// Shows the rich text at the given width; the icon only when there is one.
		/// </summary>
		public void Show(string richText, Sprite iconSprite, float width, bool showBackground)
		{
			text.text = richText;
			icon.sprite = iconSprite;
			icon.gameObject.SetActive(iconSprite != null);
			background.SetActive(showBackground);
			RectTransform rect = box.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
			box.SetActive(true);
		}

		public void Close()
		{
			box.SetActive(false);
		}
	}
}
