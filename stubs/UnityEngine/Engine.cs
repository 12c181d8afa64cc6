// Plain stand-in for the Unity engine API: the engine's own bookkeeping (object registry, life-cycle messages,
// the frame loop, destruction, cloning and scene loading). Internal; the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Behaviour> held = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static int hold;
        static string pendingLoad;
        internal static bool inFrame;
        internal static string activeScene = "";

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); held.Clear(); doomed.Clear(); asyncLoads.Clear();
            hold = 0; pendingLoad = null; inFrame = false; activeScene = "";
            Scheduler.Clear();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static GameObject[] Objects() { objects.RemoveAll(o => o.destroyed); return objects.ToArray(); }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static List<GameObject> Roots()
        {
            var l = new List<GameObject>();
            foreach (GameObject go in Objects()) if (go.transform.parent == null && !go.dontDestroy) l.Add(go);
            return l;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
            return methods[key] = m;
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed || !(b is MonoBehaviour mb)) return;
            if (hold > 0) { if (!b.queued) { b.queued = true; held.Add(b); } return; }
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(mb, "Awake"); if (b.destroyed) return; active = b.go.activeInHierarchy; }
            bool on = active && b.enabled;
            if (on && !b.onEnabled) { b.onEnabled = true; Call(mb, "OnEnable"); }
            else if (!on && b.onEnabled) { b.onEnabled = false; Call(mb, "OnDisable"); }
        }

        internal static void ActivationChanged(Transform t)
        {
            GameObject go = t.go;
            if (!go.activeInHierarchy) Scheduler.StopObject(go);
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (Transform ch in t.children.ToArray()) if (ch.go.active) ActivationChanged(ch);
        }

        internal static void Hold() { hold++; }
        internal static void Release()
        {
            if (--hold > 0) return;
            Behaviour[] list = held.ToArray();
            held.Clear();
            foreach (Behaviour b in list) { b.queued = false; Refresh(b); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) return null;
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return MakeRect(go);
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + type + " is not a component type");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) { behaviours.Add(mb); Refresh(mb); }
            return c;
        }

        static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform rt) return rt;
            var r = new RectTransform { go = go, _parent = old._parent, children = old.children, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            foreach (Transform c in r.children) c._parent = r;
            if (r._parent != null) r._parent.children[r._parent.children.IndexOf(old)] = r;
            go.components[0] = r;
            old.destroyed = true;
            return r;
        }

        // ---- frame ----
        internal static void RunFrame()
        {
            // This loop sends Start, Update and LateUpdate but never FixedUpdate, unlike Unity.
            inFrame = true;
            try
            {
                behaviours.RemoveAll(b => b.destroyed);
                MonoBehaviour[] snap = behaviours.ToArray();
                foreach (MonoBehaviour b in snap)
                    if (!b.destroyed && b.onEnabled && !b.started) { b.started = true; Call(b, "Start"); }
                MouseOver();
                foreach (MonoBehaviour b in snap)
                    if (!b.destroyed && b.onEnabled && b.started) Call(b, "Update");
                Scheduler.Step(false);
                foreach (MonoBehaviour b in snap)
                    if (!b.destroyed && b.onEnabled && b.started) Call(b, "LateUpdate");
                Scheduler.Step(true);
                EndOfFrame();
            }
            finally { inFrame = false; }
        }

        static Collider mouseOver;

        // OnMouseEnter/Over/Exit for the collider under the mouse, as the main camera sees it.
        static void MouseOver()
        {
            // Only OnMouseEnter, OnMouseOver and OnMouseExit are sent. OnMouseDown, OnMouseUp and
            // OnMouseDrag never are, unlike Unity.
            RaycastHit hit = default(RaycastHit);
            if (Camera.main != null) Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
            if (mouseOver != hit.collider && mouseOver != null) Send(mouseOver, "OnMouseExit");
            if (hit.collider != null && mouseOver != hit.collider) Send(hit.collider, "OnMouseEnter");
            mouseOver = hit.collider;
            if (mouseOver != null) Send(mouseOver, "OnMouseOver");
        }

        static void Send(Collider c, string message)
        {
            foreach (MonoBehaviour b in c.GetComponents<MonoBehaviour>())
                if (!b.destroyed && b.onEnabled) Call(b, message);
        }

        static void EndOfFrame()
        {
            for (bool again = true; again;)
            {
                again = false;
                for (int i = 0; i < doomed.Count; i++)
                    if (doomed[i].Value <= Time.time)
                    {
                        Object o = doomed[i].Key;
                        doomed.RemoveAt(i);
                        DestroyNow(o);
                        again = true;
                        break;
                    }
            }
            foreach (AsyncOperation op in asyncLoads.ToArray())
            {
                // An async load finishes at the end of the first frame in which activation is
                // allowed, jumping straight to progress 1, where Unity loads over several frames.
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                asyncLoads.Remove(op);
                Load(op.scene);
                op.progress = 1f; op.done = true;
            }
            if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; Load(n); }
        }

        // ---- destruction ----
        internal static void DestroyLater(Object o, float delay)
        {
            if (Object.IsNull(o)) return;
            doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go) DestroyObject(go);
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Scheduler.Stop(mb, r => true);
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyObject(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root.transform, all);
            foreach (GameObject g in all) Scheduler.StopObject(g);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.onEnabled && !mb.destroyed) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            root.transform._parent?.children.Remove(root.transform);
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            if (t.go.destroyed) return;
            into.Add(t.go);
            foreach (Transform c in t.children) Collect(c, into);
        }

        // ---- scenes ----
        internal static void RegisterScene(string name, Action build) { scenes[name] = build; }
        internal static bool CheckScene(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
        internal static void RequestLoad(string name)
        {
            if (!CheckScene(name)) return;
            if (inFrame) pendingLoad = name; else Load(name);
        }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            if (CheckScene(name)) asyncLoads.Add(op); else op.done = true;
            return op;
        }
        static void Load(string name)
        {
            foreach (GameObject go in Roots()) DestroyObject(go);
            activeScene = name;
            Hold();
            try { scenes[name](); }
            finally { Release(); }
        }

        // ---- cloning ----
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // Objects that are neither GameObjects nor components get a shallow member-wise
                // copy. Their reference fields, such as lists, stay shared with the original,
                // unlike Unity's serialization-based copy.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Hold();
            try
            {
                GameObject clone = CloneTree(src, map);
                foreach (object o in new List<object>(map.Values))
                    if (o is Component c && !(o is Transform)) Remap(c, map);
                clone.name = src.name + "(Clone)";
                Transform t = clone.transform;
                t._parent = null;
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
                if (parent != null)
                {
                    if (!worldStays) t.localPosition = src.transform.localPosition;
                    t.SetParent(parent, worldStays);
                }
                Enqueue(t);
            }
            finally { Release(); }
            return (Object)map[original];
        }

        static void Enqueue(Transform t)
        {
            foreach (Component c in t.go.components) if (c is Behaviour b) Refresh(b);
            foreach (Transform ch in t.children) Enqueue(ch);
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var t = (Transform)src.transform.ShallowCopy();
            t.children = new List<Transform>();
            var g = new GameObject(t) { name = src.name, tag = src.tag, active = src.active };
            map[src] = g; map[src.transform] = t;
            Register(g);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // Every field is copied, private and non-serialized ones included. Unity resets
                // non-serialized fields to their defaults on Instantiate.
                var copy = (Component)c.ShallowCopy();
                copy.go = g;
                if (copy is Behaviour b) b.awoken = b.onEnabled = b.started = b.queued = false;
                g.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (Transform ch in src.transform.children)
            {
                Transform ct = CloneTree(ch.go, map).transform;
                ct._parent = t;
                t.children.Add(ct);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            Type type = c.GetType();
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var l = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum) l.Add(f);
                fieldCache[type] = fields = l.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(c), nv = RemapValue(v, map);
                if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
            }
        }

        internal static object RemapValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Object) return v;
            if (v is Delegate d)
                return d.Target != null && map.TryGetValue(d.Target, out object target) && !d.Method.IsStatic
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method, false) ?? d : d;
            if (v is Events.UnityEventBase e) return e.Copy(map);
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type, v);
                if (!type.GetGenericArguments()[0].IsValueType)
                    for (int i = 0; i < list.Count; i++) list[i] = RemapValue(list[i], map);
                return list;
            }
            // Any other reference value, such as an instance of a serializable class, stays shared
            // between the original and the clone, whereas Unity copies serialized class fields.
            return v;
        }
    }
}
