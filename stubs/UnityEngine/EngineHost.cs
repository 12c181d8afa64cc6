// Plain stand-in for the Unity engine API: the host side that a real engine would be. The example program and
// the tests use it to reset the world, register scene builders, run frames and pass input.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Drops every object (no messages), stops coroutines, resets the clock and input, clears pending loads and
        // destroys, sets the Application paths (reachability back to the LAN) and reloads PlayerPrefs from the new
        // path. Registered scenes stay.
        public static void Reset(string dataPath, string persistentDataPath)
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.platform = RuntimePlatform.LinuxPlayer;
            PlayerPrefs.Reload();
            Resources.Clear();
            EventSystems.EventSystem.current = null;
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) { Engine.RegisterScene(name, build); }

        // One frame: clock, Start, Update, coroutines, LateUpdate, end of frame (WaitForEndOfFrame, Destroy, scene load).
        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            Engine.RunFrame();
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Frame(dt);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void SetMouse(Vector3 position, bool buttonDown) { Input.SetMouse(position, buttonDown); }
        public static bool QuitRequested { get; internal set; }
    }
}
