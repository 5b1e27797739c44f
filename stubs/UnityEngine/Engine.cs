/*
 * Stands in for Unity's player loop: the frame loop (Engine.Tick and friends, driven by the host),
 * the life cycle calls (Awake, Start, FixedUpdate, Update, OnApplicationQuit), coroutines and their
 * yield instructions, Time, and the main thread's SynchronizationContext.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>The frame loop the host drives on its main thread.</summary>
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static MainThreadContext context;
        internal static int frame;
        internal static double time;

        /// <summary>The scene's root objects, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (var go in objects)
                    if (!go.destroyed && go.transform.parent == null) roots.Add(go);
                return roots;
            }
        }

        /// <summary>One frame: posted callbacks, pending Starts, FixedUpdate, Update, coroutines, destroys.</summary>
        public static void Tick(float deltaTime)
        {
            if (context == null) context = new MainThreadContext();
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
            context.threadId = Environment.CurrentManagedThreadId;

            frame++;
            time += deltaTime;
            Time.time = (float)time;
            Time.deltaTime = deltaTime;

            context.RunPosted();

            foreach (var c in Components())
            {
                if (c is MonoBehaviour m && m.awoken && !m.started && Live(m))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            // FixedUpdate runs exactly once per Tick in this stub, unlike Unity, which runs it on
            // its own fixed timestep and so zero or more times per frame depending on the time
            // that has passed.
            foreach (var c in Components())
            {
                if (c is MonoBehaviour m && m.started && Live(m)) Call(m, "FixedUpdate");
            }
            // No LateUpdate follows this loop in this stub, unlike Unity, which calls LateUpdate
            // on enabled behaviours after every Update of the frame.
            foreach (var c in Components())
            {
                if (c is MonoBehaviour m && m.started && Live(m)) Call(m, "Update");
                else if (c is Animator a && Live(a)) a.normalizedTime += deltaTime;
            }

            foreach (var co in coroutines.ToArray())
                if (co.Ready()) co.Step();
            coroutines.RemoveAll(co => co.done);

            ProcessDestroys();
        }

        /// <summary>Runs frames of 0.02 s until the given game time has passed, sleeping a little each frame.</summary>
        public static void Wait(float seconds)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-6)
            {
                Tick(0.02f);
                elapsed += 0.02;
                Thread.Sleep(2);
            }
        }

        /// <summary>Runs frames as Wait does until the condition holds or the timeout (game seconds) passes.</summary>
        public static bool WaitUntil(Func<bool> condition, float timeoutSeconds = 10)
        {
            double elapsed = 0;
            bool value = condition();
            while (!value && elapsed < timeoutSeconds - 1e-6)
            {
                Tick(0.02f);
                elapsed += 0.02;
                Thread.Sleep(2);
                value = condition();
            }
            return value;
        }

        /// <summary>Calls OnApplicationQuit on every component and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            foreach (var c in Components(true))
                if (c is MonoBehaviour m && !m.destroyed) Call(m, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object at once, clears queues, coroutines and time, reloads PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            if (context != null) context.Clear();
            frame = 0;
            time = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            PlayerPrefs.Reload();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        private static bool Live(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Every component of live objects in hierarchy order (active objects only unless asked).</summary>
        private static List<Component> Components(bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var root in Roots)
                Collect(root, list, includeInactive);
            return list;
        }

        private static void Collect(GameObject go, List<Component> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeSelf) return;
            list.AddRange(go.components);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, list, includeInactive);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go);
            else coroutines.ForEach(co => { if (!co.owner.gameObject.activeInHierarchy) co.done = true; });
        }

        // Awake in hierarchy order: the object's components in the order added, then its children.
        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is Animator a) a.normalizedTime = 0;
                RunAwake(c);
            }
            foreach (var child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        /// <summary>
        /// Only Awake is sent here; this stub never calls OnEnable after it, unlike Unity, which
        /// calls OnEnable right after Awake on an enabled behaviour.
        /// </summary>
        internal static void RunAwake(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
        }

        private static void Call(MonoBehaviour m, string name)
        {
            var type = m.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                var result = method.Invoke(m, null);
                if (result is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, m);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in coroutines)
                if (co.owner == owner && match(co)) co.done = true;
        }

        private static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            var list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var obj in list)
            {
                if (obj.destroyed) continue;
                // A Destroy on a Transform matches none of these branches and is silently dropped
                // in this stub, while Unity refuses it and logs an error.
                if (obj is GameObject go)
                {
                    var parent = go.transform.parent;
                    if (parent != null) parent.children.Remove(go.transform);
                    go.transform._parent = null;
                    MarkDestroyed(go);
                }
                else if (obj is Component c && !(obj is Transform))
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else if (!(obj is Component))
                {
                    obj.destroyed = true;
                }
            }
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>
        /// Destroyed objects and their components are only flagged in this stub, and no OnDisable
        /// or OnDestroy is called, unlike Unity, which sends these messages to active scripts being
        /// destroyed.
        /// </summary>
        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();
            internal int threadId;

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Environment.CurrentManagedThreadId == threadId)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            internal void RunPosted()
            {
                int count = queue.Count;
                for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
                {
                    try
                    {
                        item.Key(item.Value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            internal void Clear()
            {
                while (queue.TryDequeue(out _)) { }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time.time and Time.deltaTime are public writable fields here, set by Engine.Tick and
        /// Engine.Reset, whereas in Unity they are read-only properties.
        /// </summary>
        public static float time;
        public static float deltaTime;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;

        public bool isDone
        {
            get { return done; }
        }
    }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private double resumeAt;
        private int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            Root = routine;
            MethodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
        }

        internal bool Ready()
        {
            if (done) return false;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return false;
            }
            if (lastFrame == Engine.frame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _:
                    return Engine.time >= resumeAt - 1e-5;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine co:
                    return co.done;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            lastFrame = Engine.frame;
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                var value = top.Current;
                if (value is IEnumerator nested && !(value is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = value;
                if (value is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
                return;
            }
        }
    }
}
