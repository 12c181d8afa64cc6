using UnityEngine;

namespace Jallator.UIWidgets
{
	/// <summary>
	/// Helpers of the UI widgets.
	/// </summary>
	public static class UIUtility
	{
		/// <summary>
		/// The component T on the active scene object of that name, or null when there is none.
		/// </summary>
		public static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			return go != null ? go.GetComponent<T>() : null;
		}

		private static string hex(float channel)
		{
			return ((int)Mathf.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
		}

		/// <summary>
		/// The text wrapped in a rich-text colour tag, e.g. "&lt;color=#FF0000FF&gt;text&lt;/color&gt;".
		/// </summary>
		public static string ColorString(string text, Color color)
		{
			return "<color=#" + hex(color.r) + hex(color.g) + hex(color.b) + hex(color.a) + ">" + text + "</color>";
		}
	}
}
