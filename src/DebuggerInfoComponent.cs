/*
 * Every frame, copies the sound and music volume values from the PreferencesEdit instance held by
 * Singleton into two on-screen text labels.
 */
using Cyvilin.General;
using UnityEngine;
using UnityEngine.UI;

public class DebuggerInfoComponent : MonoBehaviour
{
    public Text soundVolumeText;
    public Text musicVolumeText;

    private void Update()
    {
        this.soundVolumeText.text = Singleton<PreferencesEdit>.instance.soundVolume.ToString();
        this.musicVolumeText.text = Singleton<PreferencesEdit>.instance.musicVolume.ToString();
    }
}
