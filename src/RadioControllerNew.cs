using UnityEngine;
using Cyvilin.General;

/// <summary>
/// The units' radio chatter heard over the map; muted while the player is on a call.
/// </summary>
public class RadioControllerNew : Singleton<RadioControllerNew>
{
	public AudioSource radio;

	public bool muted;

	public void mute ()
	{
		muted = true;
		if (radio) {
			radio.mute = true;
		}
	}

	public void play ()
	{
		muted = false;
		if (radio) {
			radio.mute = false;
		}
	}

	/// <summary>
	/// Plays a unit's radio line: the clip Audio/&lt;prefix&gt;&lt;voice&gt; (e.g. "rvoice_choose_2");
	/// nothing while muted.
	/// </summary>
	public void playSound (string clipPrefix, int voiceId)
	{
		if (muted || !radio) {
			return;
		}
		radio.clip = Resources.Load<AudioClip> ("Audio/" + clipPrefix + voiceId);
		radio.Play ();
	}
}
