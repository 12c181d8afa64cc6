/*
 * Finds an audio clip by name, looking first for an mp3 and then an ogg file in the sounds
 * subfolder of a given folder, then in the loaded asset bundle, then among DLC assets. Dialog
 * option clips are named from the call and option ids. When the path is "dlc",
 * LoadDialogOptionFrom skips the file lookup and checks only the bundle and the DLC manager.
 */
using Cyvilin.General;
using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    class ResourcesLoader
    {
        internal static AudioClip LoadDialogOptionFrom(string loadedFromPath, string callid, string optid)
        {
            AudioClip ac = new AudioClip();

            // Example: callid "12" and optid "3" give "c12_3".
            string soundName = "c" + callid + "_" + optid;

            // Any path other than "dlc" goes through getAudioClip, which tries files and then both
            // asset stores itself.
            if (loadedFromPath != "dlc")
            {
                ac = getAudioClip(soundName, loadedFromPath);
            }
           else if (ac == null && AssetBundleManager.instance.assetBundle && AssetBundleManager.instance.assetBundle.Contains(soundName))
            {

                ac = AssetBundleManager.instance.assetBundle.LoadAsset<AudioClip>(soundName);
            }               
            else if (ac == null && AssetDLCManager.instance && AssetDLCManager.instance.isAssetExist(soundName))
            {

                ac = AssetDLCManager.instance.getAsset<AudioClip>(soundName);
            }

            return ac;
        }

        internal static AudioClip getAudioClip(string filename, string loadedFromPath)
        {

            // With both sound and music volume at -80 no clip is loaded, and callers get null.
            if (Singleton<PreferencesEdit>.instance.soundVolume == -80 && Singleton<PreferencesEdit>.instance.musicVolume == -80)
            {
                Debug.LogWarning("Conversation sounds won't be loaded!");
                return null;
            }
            


            float time = Time.realtimeSinceStartup;
            // Example: folder "data/" and name "c12_3" give "data/sounds/c12_3", with the
            // extension added below.
            String filePath = loadedFromPath + "sounds/" + filename;
            AudioClip sound = null;
            
            String sfilePath = filePath + ".mp3";
            
            if (File.Exists(sfilePath))
            {
                // mp3 files are decoded only in Windows and macOS standalone players; on other
                // platforms the code goes on to the ogg file.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    try
                    {
                        sound = NAudioPlayer.FromMp3Data(File.ReadAllBytes(sfilePath));
                    }
                    catch (Exception ex)
                    {
                        // A decoding error is logged and sound stays null, so the ogg file is
                        // tried next.
                        Debug.LogError("sound loading error: " +ex);
                    }
                    
                    
                }
            }

            if (sound == null)
            {
                sfilePath = filePath + ".ogg";
                if (File.Exists(sfilePath))
                {
                    // A file is asked for by its file:// address; the request is released when the clip is taken.
                    using WWW w = new WWW("file://" + sfilePath);
                    while (!w.isDone) { }
                    sound = w.audioClip;
                }
            }
            if (sound == null)
            {
                // The asset bundle is checked first; the DLC manager is asked only when the bundle
                // lacks the name.
                if (AssetBundleManager.instance && AssetBundleManager.instance.isLoaded && AssetBundleManager.instance.assetBundle.Contains(filename))
                {
                    sound = AssetBundleManager.instance.assetBundle.LoadAsset<AudioClip>(filename);
                }
                else if (sound == null && AssetDLCManager.instance && AssetDLCManager.instance.isAssetExist(filename))
                {

                    sound = AssetDLCManager.instance.getAsset<AudioClip>(filename);
                }
            }

            return sound;

        }
    }
}
