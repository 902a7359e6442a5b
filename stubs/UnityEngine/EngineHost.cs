// Stand-in for the Unity engine: the host's entry (not a Unity API) and the frame loop, lifecycle and task scheduler behind it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        public static Action<int> SceneLoader;
        public static bool Internet = true;
        public static bool PointerOverUI;
        public static TaskScheduler Scheduler { get { return Engine.scheduler; } }
        public static IEnumerable<GameObject> Roots { get { return Engine.objects.Where(g => !g.destroyed && g.tr.parentT is null).ToArray(); } }

        public static void Reset(string persistentDataPath, string dataPath = null)
        {
            foreach (var g in Engine.objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.toStart.Clear();
            Engine.pending.Clear(); Engine.delayed.Clear(); Engine.invokes.Clear(); Engine.sceneLoads.Clear();
            Coroutines.running.Clear(); Physics2D.Clear();
            while (Engine.scheduler.queue.TryDequeue(out _)) { }
            Time.Reset(); Input.Reset(); Engine.fixedAcc = 0;
            EventSystem.current = null;
            Internet = true; PointerOverUI = false;
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = dataPath ?? AppContext.BaseDirectory;
            PlayerPrefs.Load();
        }

        public static void Frame() { Engine.RunOnLoop(Engine.RunFrame, true); }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        public static void Tap(float x, float y) { Input.taps.Enqueue(new Vector2(x, y)); }
        public static void PressKey(KeyCode key) { Input.keysNext.Add(key); }
    }

    // Runs queued tasks on the frame loop's thread: between frames, or inline when started there.
    sealed class LoopScheduler : TaskScheduler
    {
        internal readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
        internal int thread = -1;
        protected override void QueueTask(Task task) { queue.Enqueue(task); }
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Environment.CurrentManagedThreadId == thread && TryExecuteTask(task);
        }
        protected override IEnumerable<Task> GetScheduledTasks() { return queue.ToArray(); }
        internal void Drain()
        {
            while (queue.TryDequeue(out var t))
            {
                TryExecuteTask(t);
                if (t.IsFaulted) Engine.Log(t.Exception.InnerException);
            }
        }
    }

    static class Engine
    {
        internal static readonly LoopScheduler scheduler = new LoopScheduler();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), toStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<int, AsyncOperation>> sceneLoads = new List<KeyValuePair<int, AsyncOperation>>();
        static readonly Dictionary<(Type, string), (MethodInfo m, int n)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        internal static double fixedAcc;

        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float rate; }

        internal static void Log(Exception e) { Console.Error.WriteLine("Exception: " + e); }

        internal static void RunOnLoop(Action work, bool drain)
        {
            scheduler.thread = Environment.CurrentManagedThreadId;
            if (drain) scheduler.Drain();
            if (TaskScheduler.Current == scheduler) { work(); return; }
            var t = new Task(work);
            t.RunSynchronously(scheduler);
            if (t.IsFaulted) Log(t.Exception.InnerException);
        }

        // Messages: found by name on the most derived type first, private ones included.
        internal static MethodInfo FindMethod(Type type, string name) { return Lookup(type, name).m; }
        static (MethodInfo m, int n) Lookup(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var r)) return r;
            MethodInfo m = null;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = (m, m == null ? 0 : m.GetParameters().Length);
        }
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var (m, n) = Lookup(b.GetType(), name);
            if (m != null && n <= 1 && (n == 1) == (arg != null)) Invoke(m, b, n == 0 ? null : new[] { arg });
        }
        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
            catch (Exception e) { Log(e); }
        }

        // ---- Lifecycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) && !(go.tr is RectTransform) ? ToRect(go) : go.tr;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Added(c);
            if (go.activeInHierarchy) Awaken(c);
            return c;
        }
        internal static void Added(Component c)
        {
            Fields.Defaults(c);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
        }
        static RectTransform ToRect(GameObject go)
        {
            var old = go.tr;
            var rt = new RectTransform { go = go, parentT = old.parentT };
            rt.CopyFrom(old);
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            go.components[0] = go.tr = rt;
            old.destroyed = true;
            return rt;
        }

        static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.awakened)
            {
                b.awakened = true;
                Fields.Placeholders(b);
                behaviours.Add(b);
                toStart.Add(b);
                Send(b, "Awake");
            }
            if (!b.destroyed && b.on && !b.enabledCalled && b.go.activeInHierarchy)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.destroyed || was == go.activeInHierarchy) return;
            if (was) { Deactivate(go); return; }
            foreach (var g in go.Tree(false).ToList())
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && g.activeInHierarchy) Awaken(c);
        }

        static IEnumerable<GameObject> WasActive(GameObject go)
        {
            yield return go;
            foreach (var t in go.tr.children.ToArray())
                if (t.go.active) foreach (var g in WasActive(t.go)) yield return g;
        }
        static void Deactivate(GameObject go)
        {
            foreach (var g in WasActive(go).ToList())
                foreach (var c in g.components.ToArray()) { if (c is MonoBehaviour b) Coroutines.Stop(b); Disable(c); }
        }
        static void Disable(Component c)
        {
            if (c is Collider2D col) Physics2D.Leave(col);
            if (!(c is MonoBehaviour b)) return;
            if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.on) { Disable(b); return; }
            if (b is MonoBehaviour m && m.awakened && !m.enabledCalled && m.go.activeInHierarchy)
            {
                m.enabledCalled = true;
                Send(m, "OnEnable");
            }
        }

        // ---- Destruction ----
        internal static void DestroyLater(Object o, float t)
        {
            if (t > 0f) delayed.Add(new KeyValuePair<Object, double>(o, Time.t + t));
            else if (!pending.Contains(o)) pending.Add(o);
        }
        /// <summary>
        /// A Transform passed here is left in place with no message, where Unity refuses to destroy
        /// a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var all = go.Tree(true).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour b) { Coroutines.Stop(b); invokes.RemoveAll(i => ReferenceEquals(i.owner, b)); if (b.awakened && !b.destroyed) Send(b, "OnDestroy"); }
                go.tr.parentT?.children.Remove(go.tr);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (o is Transform) return;
            else if (o is Component c)
            {
                Disable(c);
                if (c is MonoBehaviour m)
                {
                    Coroutines.Stop(m);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
                    if (m.awakened) Send(m, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.t + time, rate = rate });
        }

        internal static void LoadScene(int index)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.tr.parentT is null && !g.dontDestroy) DestroyNow(g);
            // The new scene's objects come only from the host's SceneLoader callback; with none
            // set, loading a scene just destroys the old root objects that were not kept.
            EngineHost.SceneLoader?.Invoke(index);
        }

        // ---- One frame ----
        static void CallAll(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.on && !b.destroyed && b.go.activeInHierarchy) Send(b, message);
        }
        static void RunStarts()
        {
            while (true)
            {
                toStart.RemoveAll(b => b.destroyed || b.started);
                var ready = toStart.Where(b => b.on && b.go.activeInHierarchy).ToList();
                if (ready.Count == 0) return;
                foreach (var b in ready)
                    if (!b.started && !b.destroyed && b.on && b.go.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            }
        }

        internal static void RunFrame()
        {
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            Time.BeginFrame();
            foreach (var l in sceneLoads.ToArray()) { sceneLoads.Remove(l); LoadScene(l.Key); l.Value.isDone = true; }
            Input.Apply();
            RunStarts();
            CallAll("Update");
            Coroutines.Resume(false);
            fixedAcc += Time.deltaTime;
            int steps = 0;
            // Fixed steps run here, after Update and the first coroutine pass, whereas Unity runs
            // FixedUpdate and its physics step before Update in each frame, so code comparing
            // values set in Update and FixedUpdate within one frame sees the opposite order.
            while (Time.timeScale > 0f && fixedAcc >= Time.fixedDeltaTime - 1e-5)
            {
                fixedAcc -= Time.fixedDeltaTime;
                steps++;
                Time.inFixed = true;
                RunStarts();
                CallAll("FixedUpdate");
                Physics2D.Step();
                Time.inFixed = false;
            }
            Input.FixedSteps(steps);
            RunStarts();
            CallAll("LateUpdate");
            Coroutines.Resume(true);
            while (pending.Count > 0)
            {
                var list = pending.ToArray();
                pending.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            foreach (var d in delayed.ToArray())
                if (d.Value <= Time.t) { delayed.Remove(d); DestroyNow(d.Key); }
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.t || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m != null) Invoke(m, i.owner, null);
            }
        }
    }
}
