using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Managers;

/// <summary>
/// The duty clock of the top panel: the duty's time left as minutes and seconds, shown while on
/// duty.
/// </summary>
public class TimeLeft : MonoBehaviour
{
	Text text;

	void Awake ()
	{
		text = GetComponentInChildren<Text> ();
	}

	void Update ()
	{
		if (GameManager.instance != null && GameManager.instance.dutyMode) {
			// 125.7 s shows as 02:05.
			int seconds = Mathf.Max (0, (int)GameManager.instance.timeLeft);
			text.text = (seconds / 60).ToString ("00") + ":" + (seconds % 60).ToString ("00");
		}
	}

	/// <summary>
	/// Empties the clock between duties.
	/// </summary>
	public void clear ()
	{
		text.text = string.Empty;
	}
}
