using UnityEngine;

/// <summary>
/// Views of the pins on the map: a unit's pin seen from the front (driving, standing) or from the
/// back (at work, turned to the incident).
/// </summary>
public static class VisualUtils
{
	public enum VISUAL_TYPES
	{
		FRONT,
		BACK
	}

	public enum OBJECT_TYPES
	{
		POLICE,
		REPORT
	}

	/// <summary>
	/// Shows the pin's child named after the view ("FRONT" or "BACK") and hides the other; a
	/// unit's pin seen from the back goes behind the incident's marker.
	/// </summary>
	public static void setVisual(Transform pin, VISUAL_TYPES visualType, OBJECT_TYPES objectType)
	{
		foreach (VISUAL_TYPES type in System.Enum.GetValues(typeof(VISUAL_TYPES)))
		{
			Transform view = pin.Find(type.ToString());
			if (view != null)
			{
				view.gameObject.SetActive(type == visualType);
			}
		}
		if (objectType == OBJECT_TYPES.POLICE)
		{
			Vector3 position = pin.localPosition;
			position.z = visualType == VISUAL_TYPES.BACK ? 1f : 0f;
			pin.localPosition = position;
		}
	}
}
