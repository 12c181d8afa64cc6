// The console (ConsoleManager) as both scenes hold it: its panel, hidden until the back-quote key, with
// the input, the send button, the answer text and the exit button at the paths the script finds.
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
        }
    }
}
