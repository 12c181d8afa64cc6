// Plain stand-in for the Unity engine API: coroutines (Coroutine, the yield instructions, AsyncOperation) and
// the scheduler that steps them each frame as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, running;
        internal object wait;
        internal int readyFrame;
        internal float readyTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool done;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Priority is stored but never read, so it has no effect on load order.
        /// </summary>
        public int priority { get; set; }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { foreach (Coroutine c in running) c.done = true; running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Run(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner && !c.done && match(c)) Finish(c);
        }

        internal static void StopObject(GameObject go)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner.go == (object)go && !c.done) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in running.ToArray())
                if (w.wait == c && !w.done && !w.running) { w.wait = null; Run(w); }
        }

        // Resumes the coroutines whose wait is over: after Update (endOfFrame false) or at the end of the frame.
        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && !c.running && Ready(c, endOfFrame)) Run(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame && c.readyFrame <= Time.frameCount;
            if (endOfFrame || Time.frameCount < c.readyFrame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.readyTime;
            if (c.wait is Coroutine co) return co.done;
            if (c.wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // Runs a coroutine to its next yield; nested enumerators run inline.
        static void Run(Coroutine c)
        {
            c.running = true;
            try
            {
                while (!c.done)
                {
                    if (c.stack.Count == 0) { Finish(c); return; }
                    IEnumerator e = c.stack.Peek();
                    bool more;
                    try { more = e.MoveNext(); }
                    catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                    if (c.done) return;
                    if (!more) { c.stack.Pop(); continue; }
                    object y = e.Current;
                    if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                    if (y is Coroutine co && co.done) continue;
                    c.wait = y;
                    c.readyFrame = y is WaitForEndOfFrame && Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
                    if (y is WaitForSeconds w) c.readyTime = Time.time + w.seconds;
                    return;
                }
            }
            finally { c.running = false; }
        }
    }
}
