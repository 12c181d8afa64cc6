/*
 * Singleton that plays scenario background music on one shared AudioSource: playBackgroundMusic
 * loads a clip from Resources by path and starts it, looping by default, and resetMusic stops it.
 */
using Cyvilin.GameLogic;
using Cyvilin.General;
using UnityEngine;
using LocalizationEditor;
using Assets.Scripts.GameLogic;

namespace Assets.Scripts.GameLogic
{
    public class ScenarioEventBehaviour : Singleton<ScenarioEventBehaviour>
    {
        public AudioSource audioSource;

        public void playBackgroundMusic(string musicPath, bool inLoop = true)
        {
            audioSource.clip = Resources.Load<AudioClip>(musicPath);
            audioSource.loop = inLoop;
            audioSource.Play();
        }

        public void resetMusic()
        {
            audioSource.Stop();
            // Looping is cleared so a later Play of the same clip plays once unless set again.
            audioSource.loop = false;
        }
    }
}
