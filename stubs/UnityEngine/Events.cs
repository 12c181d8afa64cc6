// Plain stand-in for the Unity engine API: UnityEngine.Events (UnityAction delegates and UnityEvent listener
// lists; Invoke calls the listeners present when it starts).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { calls.Remove(d); }
        protected Delegate[] Listeners() { return calls.ToArray(); }
        public void RemoveAllListeners() { calls.Clear(); }
        public int GetPersistentEventCount() { return 0; }

        // A copy for an instantiated object, its listeners pointed at the copies of the objects they were on.
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = new List<Delegate>();
            foreach (Delegate d in calls) e.calls.Add((Delegate)Engine.RemapValue(d, map));
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Listeners()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Listeners()) ((UnityAction<T0>)d)(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Listeners()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
