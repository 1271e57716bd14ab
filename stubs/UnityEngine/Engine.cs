// Host-facing driver of the engine stand-in (not Unity API): scene loading, frame loop, life cycle, coroutines, errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool quitRequested;
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading, inFrame, endPhase;
        internal static int hold, frameCount;

        public static void BeginLoad() => loading = true;
        public static void EndLoad()
        {
            loading = false;
            foreach (var b in behaviours.ToArray()) Sync(b);
        }
        public static void MarkAsset(GameObject go) => go.assetFlag = true;
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        public static void PressKey(KeyCode key) => Input.pending.Add(key);

        public static void Wait(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Time.step - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>
        /// Unity's frame also runs FixedUpdate, physics and rendering, but here a frame is only
        /// Start, Update, ready coroutines, LateUpdate and end-of-frame coroutines. Queued
        /// destruction is applied after all of them, and then time advances.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            inFrame = true; endPhase = false;
            Input.BeginFrame();
            var snap = behaviours.ToArray();
            foreach (var b in snap)
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in snap)
                if (Live(b) && b.started) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c)) Step(c);
            foreach (var b in snap)
                if (Live(b) && b.started) Call(b, "LateUpdate");
            endPhase = true;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && c.eofFrame <= frameCount) Step(c);
            inFrame = false; endPhase = false;
            FlushDestroy();
            Time.Advance();
            Input.EndFrame();
        }

        public static void Reset()
        {
            loading = false; hold = 0;
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
            {
                foreach (var g in objects.ToList()) if (!g.destroyed && g.transform.m_parent == null) DestroyNow(g);
                FlushDestroy();
                objects.RemoveAll(g => g.destroyed);
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Resources.Clear();
            errors.Clear();
            quitRequested = false;
            Time.ResetTime();
            frameCount = 0;
            PlayerPrefs.Unload();
            Random.Reseed();
            Input.pending.Clear(); Input.EndFrame();
            Application.ClearHandlers();
            EventSystems.EventSystem.current = null;
        }

        internal static void Report(Exception ex)
        {
            if (ex is TargetInvocationException t && t.InnerException != null) ex = t.InnerException;
            errors.Add(ex);
            Debug.LogException(ex);
        }

        // ---- life cycle
        static bool Live(Behaviour b) => b.onEnabled && !b.destroyed && !b.go.destroyed && !b.go.isAsset;

        internal static void Refresh(GameObject go)
        {
            if (loading || hold > 0 || go.destroyed) return;
            foreach (var g in go.Walk())
                foreach (var c in g.comps.ToArray())
                    if (c is Behaviour b) Sync(b);
        }

        internal static void Sync(Behaviour b)
        {
            if (loading || hold > 0 || b.destroyed || b.go == null || b.go.destroyed || b.go.isAsset) return;
            if (!b.go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb);
            if (b.go.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool want = b.m_enabled && b.awoken && !b.destroyed && !b.go.destroyed && b.go.activeInHierarchy;
            if (want && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!want && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        internal static void Call(Behaviour b, string name)
        {
            var t = b.GetType();
            MethodInfo m;
            lock (methods)
            {
                if (!methods.TryGetValue((t, name), out m))
                {
                    for (var x = t; m == null && x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour); x = x.BaseType)
                        m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    methods[(t, name)] = m;
                }
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(b, null) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Report(ex); }
        }

        // ---- destruction
        internal static void QueueDestroy(Object o)
        {
            if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = g.Walk();
                foreach (var c in all.SelectMany(x => x.comps).ToList())
                    if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                foreach (var c in all.SelectMany(x => x.comps).ToList()) Kill(c);
                foreach (var x in all) { x.destroyed = true; objects.Remove(x); }
                g.transform.m_parent?.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                Kill(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, mb)).ToList()) Finish(c);
        }

        static bool Ready(Coroutine c)
        {
            if (frameCount <= c.waitFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.t + 1e-5 >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                // WaitForFixedUpdate, AsyncOperation, null and any other unrecognised yield land
                // here and resume on the next frame, like yield null. Unity instead resumes the
                // first after the fixed step and the second once the operation is done.
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y;
                c.waitFrame = frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.t + w.m_Seconds;
                if (y is WaitForEndOfFrame) c.eofFrame = inFrame && !endPhase ? frameCount : frameCount + 1;
                return;
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int waitFrame, eofFrame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one does not implement IEnumerator, so it cannot
    /// be iterated. The engine instead polls keepWaiting in Ready once per frame, after Update.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    /// <summary>
    /// Has none of Unity's isDone, progress or completed members, and a yielded instance never
    /// holds its coroutine past the next frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }
}
