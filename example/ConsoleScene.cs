// The console (ConsoleManager) as both scenes hold it: its panel, hidden until the back-quote key, with
// the input, the send button, the answer text and the exit button at the paths the script finds. Beside
// it the debug overlay (frame rate and volumes, shown by the showDebugger setting) and, in the Game
// scene, the player's location pointer.
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void BuildConsole()
        {
            var console = new GameObject("Console").AddComponent<ConsoleManager>();
            Transform canvas = Child(console.transform, "Canvas", typeof(Canvas)).transform;
            GameObject panel = Child(canvas, "ConsolePanel");
            panel.SetActive(false);
            console.consolePanel = panel.transform;
            Transform input = Child(panel.transform, "InputPanel").transform;
            Child(input, "InputField", typeof(InputField));
            Child(input, "Button", typeof(Button));
            Child(Child(Child(panel.transform, "TextField").transform, "Image").transform, "Message", typeof(Text));
            Child(panel.transform, "ExitButton", typeof(Button));

            var debug = new GameObject("Debugger").AddComponent<MobileDebuggerComponent>();
            GameObject overlay = Child(debug.transform, "Overlay");
            debug.debugger = new[] { overlay };
            var fps = overlay.AddComponent<FPSComponent>();
            fps.testText1 = Child(overlay.transform, "FPS", typeof(Text)).GetComponent<Text>();
            fps.testText2 = Child(overlay.transform, "FPS2", typeof(Text)).GetComponent<Text>();
            var volumes = overlay.AddComponent<DebuggerInfoComponent>();
            volumes.soundVolumeText = Child(overlay.transform, "Sound", typeof(Text)).GetComponent<Text>();
            volumes.musicVolumeText = Child(overlay.transform, "Music", typeof(Text)).GetComponent<Text>();
            if (Object.FindObjectOfType<GameManager>() != null)
            {
                var follow = Child(overlay.transform, "Location").AddComponent<LocalizationFollowComponent>();
                follow.pointer = Child(follow.transform, "Pointer");
                follow.pointer.SetActive(false);
                follow.latTestText = Child(follow.transform, "Lat", typeof(Text)).GetComponent<Text>();
                follow.lonTestText = Child(follow.transform, "Lon", typeof(Text)).GetComponent<Text>();
            }
        }
    }
}
