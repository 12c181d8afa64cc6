// Plain stand-in for the Unity engine API: UnityEngine.Audio (mixer, groups, snapshots), inert.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new[] { new AudioMixerGroup { name = subPath, audioMixer = this } }; }
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name, audioMixer = this }; }
        /// <summary>
        /// Nothing is stored and any name gives true here, unlike Unity, which gives false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { return true; }
    }

    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; internal set; } }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { }
    }
}
