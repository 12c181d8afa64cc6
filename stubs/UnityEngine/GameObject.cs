// Plain stand-in for the Unity engine API: GameObject, Component, Behaviour and MonoBehaviour (components,
// activation, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Engine.Register(this);
            if (components != null)
                foreach (Type c in components)
                    if (c != typeof(Transform) && c != typeof(RectTransform)) AddComponent(c);
        }
        internal GameObject(Transform t) { t.go = this; components.Add(t); }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string can be set or compared as a tag here, unlike Unity, which rejects a tag that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) { return this.tag == tag; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.go.active) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(transform);
        }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
        public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false)); }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> l = Collect(type, true, includeInactive);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, true, includeInactive).ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(Collect(typeof(T), true, includeInactive)); }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>(bool includeInactive = false) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

        List<Component> Collect(Type type, bool children, bool includeInactive)
        {
            var l = new List<Component>();
            if (children && !includeInactive && !activeInHierarchy) return l;
            foreach (Component c in components) if (type.IsInstanceOfType(c)) l.Add(c);
            if (children)
                foreach (Transform t in transform.children)
                    if (includeInactive || t.go.active) l.AddRange(t.go.Collect(type, true, includeInactive));
            return l;
        }
        static T[] Cast<T>(List<Component> l)
        {
            var a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        // A name, or a path "a/b" from a root object; active objects only.
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name != path[0] || !go.activeInHierarchy) continue;
                if (path.Length == 1) return go;
                Transform t = go.transform.Find(path[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return go.GetComponentInChildren(type, includeInactive); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, onEnabled, started, queued;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, c => c.root == routine); }
        public void StopAllCoroutines() { Scheduler.Stop(this, c => true); }
    }
}
