// The engine's part: finds objects by hierarchy path and passes typed input to them, as a player's
// touches would reach them. Used by Program (standard input) and by the tests.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TouchScript.Gestures;

namespace Example
{
    public static class Host
    {
        /// <summary>The game's folder: Application.dataPath (src/).</summary>
        public static string SourceFolder()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "src", "Assembly-CSharp.csproj")))
                    return Path.Combine(dir.FullName, "src");
            throw new DirectoryNotFoundException("src/Assembly-CSharp.csproj not found above " + AppContext.BaseDirectory);
        }

        /// <summary>A fresh world on the given save folder, with the scenes registered and Splash loaded.</summary>
        public static void Start(string persistentDataPath, int seed = 1)
        {
            Directory.CreateDirectory(persistentDataPath);
            EngineHost.Reset(SourceFolder(), persistentDataPath);
            Scenes.Register();
            UnityEngine.Random.InitState(seed);
            SceneManager.LoadScene("Splash");
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// The active object at a hierarchy path ("Canvas/Menu/Career"), or null. A step "Name[i]"
        /// picks the i-th (from 0) of the children with that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root == null || root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : FindBelow(root.transform, parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        static Transform FindBelow(Transform t, string path)
        {
            foreach (string step in path.Split('/'))
            {
                int open = step.LastIndexOf('[');
                if (t == null || open < 0 || !step.EndsWith("]")) { t = t?.Find(step); continue; }
                string name = step.Substring(0, open);
                int index = int.Parse(step.Substring(open + 1, step.Length - open - 2));
                Transform found = null;
                for (int i = 0; i < t.childCount && found == null; i++)
                    if (t.GetChild(i).name == name && index-- == 0) found = t.GetChild(i);
                t = found;
            }
            return t;
        }

        static GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("no active object at " + path);
            return go;
        }

        static PointerEventData Pointer(GameObject target)
        {
            return new PointerEventData(EventSystem.current) { pointerPress = target, pointerDrag = target, clickTime = Time.unscaledTime };
        }

        public static void Click(string path)
        {
            GameObject go = Require(path);
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable && button.enabled) button.onClick.Invoke();
            }
            else
            {
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
                var ev = Pointer(go);
                foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(ev);
                foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(ev);
                foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(ev);
            }
            EngineHost.Frame();
        }

        /// <summary>A tap that enters the object: pointer-enter handlers while pressed, then the release.</summary>
        public static void Hover(string path)
        {
            GameObject go = Require(path);
            EngineHost.SetMouse(Vector3.zero, true);
            foreach (var h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(Pointer(go));
            EngineHost.Frame();
            EngineHost.SetMouse(Vector3.zero, false);
            EngineHost.Frame();
        }

        /// <summary>
        /// A tap on the map at a world point: the press and release gestures of the map's input
        /// object (the one with a PressGesture) with the mouse over that point.
        /// </summary>
        public static void Map(float x, float y)
        {
            var point = new Vector3(x, y, 0f);
            PressGesture press = UnityEngine.Object.FindObjectOfType<PressGesture>();
            if (press == null) throw new ArgumentException("no map input in this scene");
            // The mouse's position is on the screen's plane (z 0): a ray from it meets the nearest hit box.
            Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(point) : point;
            screen.z = 0f;
            EngineHost.SetMouse(screen, true);
            press.RaisePressed(point);
            EngineHost.Frame();
            EngineHost.SetMouse(screen, false);
            ReleaseGesture release = press.GetComponent<ReleaseGesture>();
            if (release != null) release.RaiseReleased(point);
            EngineHost.Frame();
        }

        /// <summary>A drag on the map from one world point to another: the map's pan gesture.</summary>
        public static void Pan(float x1, float y1, float x2, float y2)
        {
            PanGesture pan = UnityEngine.Object.FindObjectOfType<PanGesture>();
            if (pan == null) throw new ArgumentException("no map input in this scene");
            pan.RaisePanStarted(new Vector3(x1, y1, 0f));
            pan.RaisePanned(new Vector3(x2, y2, 0f));
            pan.RaisePanCompleted(new Vector3(x2, y2, 0f));
            EngineHost.Frame();
        }

        /// <summary>A pinch on the map: its scale gesture by the factor (above 1 spreads, below 1 pinches).</summary>
        public static void Zoom(float factor)
        {
            ScaleGesture scale = UnityEngine.Object.FindObjectOfType<ScaleGesture>();
            if (scale == null) throw new ArgumentException("no map input in this scene");
            scale.RaiseScaled(factor);
            EngineHost.Frame();
        }

        public static void Type(string path, string text)
        {
            InputField field = Require(path).GetComponent<InputField>();
            if (field == null) throw new ArgumentException("no InputField at " + path);
            field.text = text;
            field.DeactivateInputField();
            field.onEndEdit.Invoke(text);
            EngineHost.Frame();
        }

        public static void Key(string key)
        {
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
            EngineHost.Frame();
            EngineHost.Frame();
        }

        public static void Drag(string fromPath, string toPath)
        {
            GameObject from = Require(fromPath), to = Require(toPath);
            var ev = Pointer(from);
            foreach (var h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(ev);
            foreach (var h in from.GetComponents<IDragHandler>()) h.OnDrag(ev);
            ev.pointerEnter = to;
            foreach (var h in to.GetComponents<IDropHandler>()) h.OnDrop(ev);
            foreach (var h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(ev);
            EngineHost.Frame();
        }

        public static void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        /// <summary>The active hierarchy below a path (or the whole scene), one object a line with its text.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    if (root != null && root.activeSelf) Show(root.transform, 0, sb);
            }
            else Show(Require(path).transform, 0, sb);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            // Things drawn on the map (units, incidents) and the camera show where they are, for the map command.
            if ((t.GetComponent<SpriteRenderer>() != null || t.GetComponent<Camera>() != null) && t.parent != null)
                sb.Append(" @ ").Append(Coordinate(t.position.x)).Append(' ').Append(Coordinate(t.position.y));
            Text text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(": \"").Append(text.text).Append('"');
            InputField field = t.GetComponent<InputField>();
            if (field != null) sb.Append(" [").Append(field.text).Append(']');
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1, sb);
        }

        static string Coordinate(float v)
        {
            return (Math.Abs(v) < 0.05f ? 0f : v).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
        }

        static float[] Numbers(string words)
        {
            return words.Split(' ').Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Command(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "quit": return false;
                case "click": Click(rest); break;
                case "hover": Hover(rest); break;
                case "map": float[] xy = Numbers(rest); Map(xy[0], xy[1]); break;
                case "pan": float[] p = Numbers(rest); Pan(p[0], p[1], p[2], p[3]); break;
                case "zoom": Zoom(Numbers(rest)[0]); break;
                case "key": Key(rest); break;
                case "wait": Wait(Numbers(rest)[0]); break;
                case "show": output.Write(Show(rest)); break;
                case "type":
                    string[] pt = rest.Split(new[] { ' ' }, 2);
                    Type(pt[0], pt.Length > 1 ? pt[1] : ""); break;
                case "drag":
                    // Paths with spaces are given in double quotes.
                    string[] pp = rest.Contains("\"") ? rest.Split('"').Where((p, i) => i % 2 == 1).ToArray() : rest.Split(' ');
                    Drag(pp[0], pp[1]); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            return !EngineHost.QuitRequested;
        }
    }
}
