using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GameLogic;
using LocalizationEditor;

/// <summary>
/// The address line of a report window. While the caller is being traced the slider shows how
/// far the trace has gone and the coordinates are rough; once located it shows the street.
/// </summary>
public class AddressPanel : MonoBehaviour
{
	public Slider slider;
	public Text lonlat;
	public Text address;

	/// <summary>
	/// The trace starts: the slider at its start, the street not known yet.
	/// </summary>
	public void setLocalizer ()
	{
		slider.gameObject.SetActive (true);
		slider.value = 0;
		address.text = LEManager.Get ("addressPanel.localizing");
	}

	public void setAddress (ReportInstance ri)
	{
		if (ri.conversation != null && ri.conversation.timeLeftToLocalize > 0) {
			return;
		}
		slider.gameObject.SetActive (false);
		address.text = ri.address;
		lonlat.text = "lat: " + ri.lat.ToString ("F6") + " lon: " + ri.lon.ToString ("F6");
	}
}
