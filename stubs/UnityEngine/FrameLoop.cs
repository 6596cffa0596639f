// Stand-in for Unity's player loop. The start program and the tests call FrameLoop.Frame (or Run)
// to advance simulated time by 1/60 s a frame: Start, FixedUpdate, trigger checks, Update, due
// Invoke calls and coroutines, LateUpdate, then pending destroys. Also Time and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameLength = 1f / 60f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// The step is fixed at 1/60 s in this stub, unlike Unity, where deltaTime is the measured
        /// length of the last frame and varies from frame to frame.
        /// </summary>
        public static float deltaTime { get { return frameLength; } }
        public static float time { get { return frameCount * frameLength; } }
        /// <summary>
        /// This gives simulated time, frameCount times 1/60 s, unlike Unity, where
        /// realtimeSinceStartup is wall-clock time that keeps running while the game is paused or
        /// slow.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class FrameLoop
    {
        class Pending { public Object target; public float due; }
        class Invocation { public MonoBehaviour target; public string method; public float due; }

        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Behaviour[] all = behaviours.ToArray();
            foreach (Behaviour b in all)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null, false);
                }
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times a frame to keep a fixed timestep apart from the frame rate.
            Call(all, "FixedUpdate");
            Collider.StepTriggers();
            Call(all, "Update");
            RunInvokes();
            RunCoroutines();
            Call(all, "LateUpdate");
            RunDestroys();
        }

        /// <summary>Runs as many frames as the given seconds of simulated time hold.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.frameLength);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Sends a message to every behaviour of every active object, as Unity does with
        /// OnApplicationFocus and OnApplicationQuit.</summary>
        public static void Broadcast(string message, object value = null)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, message, value, value != null);
            }
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Call(Behaviour[] all, string message)
        {
            foreach (Behaviour b in all)
            {
                if (b.started && Runs(b)) Messages.Send(b, message, null, false);
            }
        }

        /// <summary>Brings the components of an object tree in line with its active state: Awake
        /// and OnEnable where it is active, OnDisable where it no longer is.</summary>
        internal static void Sync(GameObject go)
        {
            if (!go.inScene || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is Collider col) col.Register();
                if (!(c is Behaviour b)) continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    behaviours.Add(b);
                    Messages.Send(b, "Awake", null, false);
                }
                bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (on && !b.enableSent)
                {
                    b.enableSent = true;
                    Messages.Send(b, "OnEnable", null, false);
                }
                else if (!on && b.enableSent)
                {
                    b.enableSent = false;
                    Messages.Send(b, "OnDisable", null, false);
                }
            }
            Transform t = go.transform;
            var children = new List<Transform>();
            for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i));
            foreach (Transform child in children) Sync(child.gameObject);
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            destroys.Add(new Pending { target = target, due = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (Pending p in destroys.ToArray())
            {
                if (p.due > Time.time + 1e-4f) continue;
                destroys.Remove(p);
                DestroyNow(p.target);
            }
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                Transform t = go.transform;
                while (t.childCount > 0)
                {
                    Transform child = t.GetChild(t.childCount - 1);
                    DestroyNow(child.gameObject);
                    t.RemoveChild(child);
                }
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (t.parent != null) t.parent.RemoveChild(t);
            }
            else if (target is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Messages.Send(b, "OnDisable", null, false);
                }
                if (b.awoken) Messages.Send(b, "OnDestroy", null, false);
                behaviours.Remove(b);
                if (b is MonoBehaviour m) CancelInvoke(m, null);
            }
            c.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => ReferenceEquals(i.target, target) && i.method == method);
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= Time.time + 1e-4f);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation i in due)
            {
                if (!invokes.Remove(i) || i.target.destroyed) continue;
                Messages.Send(i.target, i.method, null, false);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !Step(co)) coroutines.Remove(co);
            }
        }

        static bool Step(Coroutine co)
        {
            try
            {
                // The yielded value is never looked at, so every yield waits exactly one frame. In
                // Unity, a yielded WaitForSeconds, nested Coroutine or similar object makes the
                // routine wait until that condition is met.
                return co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }
        }
    }

    /// <summary>Finds a message method by name on a component's type or its base types, private
    /// ones too; the most derived one wins.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) zero = m;
                    else if (n == 1) one = m;
                }
                found = hasArg ? (one ?? zero) : (zero ?? one);
            }
            cache[key] = found;
            return found;
        }

        internal static void Send(Component target, string name, object value, bool hasArg)
        {
            MethodInfo m = Find(target.GetType(), name, hasArg);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? value : m.GetParameters()[0].DefaultValue };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void SendToObject(GameObject go, string name, object value, bool hasArg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Send(c, name, value, hasArg);
            }
        }
    }
}
