// Stand-in for Unity's player loop, the part of the engine a host drives: EngineHost runs frames
// with a fixed step (Start, Update, Invoke, coroutines, engine components, deferred Destroy, scene
// switches), and holds the scene roots. Also Time, Debug, Application and coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal struct PendingInvoke { public MonoBehaviour target; public string method; public float due; public long order; }
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static long invokeOrder;
        internal static bool building;
        /// <summary>Work queued for the start of the next frame (answers from the Android side).</summary>
        internal static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>Scene builders by scene name; a builder creates the scene's objects.</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        /// <summary>Every line the engine prints (Debug.Log, sounds, Android calls) goes here.</summary>
        public static Action<string> Print = s => Console.WriteLine(s);
        /// <summary>Exceptions thrown by scripts: printed, and kept for tests to check.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string ResourcesPath = "Resources";
        /// <summary>Maps a URL the game names to the server that stands in for it (the host sets it).</summary>
        public static Func<string, string> MapUrl = u => u;
        public static string ActiveScene { get; internal set; }
        public static int FrameCount { get; private set; }

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        internal static void ReportException(Exception ex, Object where, string method)
        {
            Exceptions.Add(ex);
            Print($"[exception] {where?.name}.{method}: {ex.GetType().Name}: {ex.Message}\n{ex.StackTrace}");
        }

        public static void SetSeed(int seed) => Random.rng = new System.Random(seed);

        /// <summary>Destroys every object, as quitting the app does, and forgets invokes, loaded assets
        /// and the pointer: a fresh engine, as a new start of the player (used by tests).</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToArray()) Lifecycle.DestroyNow(r);
            roots.Clear(); destroyQueue.Clear(); invokes.Clear(); nextFrame.Clear();
            Resources.cache.Clear(); Resources.files.Clear();
            Exceptions.Clear();
            SceneManagement.SceneManager.pending = null;
            Time.time = 0; FrameCount = 0; ActiveScene = null;
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            PlayerPrefs.Reload();
        }

        /// <summary>Builds a scene: every object is created and wired first, then activated, so every
        /// Awake runs before any Start.</summary>
        public static void LoadScene(string name)
        {
            foreach (var r in roots.ToArray()) if (!r.dontDestroy) Lifecycle.DestroyNow(r);
            ActiveScene = name;
            var before = new HashSet<GameObject>(roots);
            building = true;
            try { SceneBuilders[name](); }
            finally { building = false; }
            var created = roots.Where(r => !before.Contains(r)).ToList();
            foreach (var r in created) Prefab.BindTree(r);
            foreach (var r in created) if (r.activeSelf) Lifecycle.HierarchyChanged(r, true);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            FrameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            var queued = nextFrame.ToList(); nextFrame.Clear();
            foreach (var a in queued) Guard(a, null, "callback");

            var scripts = roots.ToArray().SelectMany(r => Lifecycle.Walk(r)).Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.ToArray()).ToList();
            foreach (var c in scripts)
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            foreach (var c in scripts)
            {
                if (c.destroyed || !c.go.activeInHierarchy) continue;
                if (c is MonoBehaviour mb) { if (mb.started && mb.enabledField) Messages.Send(mb, "Update", null); }
                else Guard(() => c.EngineUpdate(dt), c, "EngineUpdate");
            }

            foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                invokes.Remove(inv);
                if (inv.target.destroyed) continue;
                if (!Messages.Send(inv.target, inv.method, null))
                    Print($"Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called.");
            }

            foreach (var co in roots.ToArray().SelectMany(r => Lifecycle.All(r)).SelectMany(g => g.components.OfType<MonoBehaviour>())
                         .SelectMany(m => m.coroutines.ToArray()).ToList())
                if (!co.done && !co.owner.destroyed) Coroutines.Step(co);

            foreach (var o in destroyQueue.ToList()) Lifecycle.DestroyNow(o);
            destroyQueue.Clear();
            SceneManagement.SceneManager.Advance();
        }

        /// <summary>Runs frames of the fixed step for the given seconds.</summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / step));
            for (int i = 0; i < n; i++) Step(step);
        }

        internal static void Guard(Action a, Object where, string what)
        {
            try { a(); } catch (Exception ex) { ReportException(ex, where, what); }
        }

        /// <summary>Sends a script message by name to every component of the object, as Unity's
        /// SendMessage (and UnityPlayer.UnitySendMessage) do.</summary>
        public static void Send(GameObject go, string method, object arg) => go.SendMessage(method, arg);

        /// <summary>The physics stand-in: one contact between two objects. Both get the collision
        /// messages, or the trigger messages when either collider is a trigger.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            bool trigger = a.GetComponent<Collider2D>()?.isTrigger == true || b.GetComponent<Collider2D>()?.isTrigger == true;
            var point = new ContactPoint2D { point = b.transform.position };
            foreach (var msg in trigger ? new[] { "OnTriggerEnter2D", "OnTriggerExit2D" } : new[] { "OnCollisionEnter2D", "OnCollisionExit2D" })
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                {
                    if (self.destroyed || other.destroyed) continue;
                    object arg = trigger ? (object)other.GetComponent<Collider2D>() : new Collision2D { gameObject = other, contacts = new[] { point } };
                    self.SendMessage(msg, arg);
                }
        }

        /// <summary>Calls a public method of a script as a Button wired to it in the inspector does.</summary>
        public static bool Call(MonoBehaviour target, string method, object arg)
        {
            if (!target.go.activeInHierarchy) return false;
            return Messages.Send(target, method, arg);
        }
    }

    static class Coroutines
    {
        internal static void Step(Coroutine co)
        {
            float now = Time.time;
            while (!co.done)
            {
                if (co.waitFor is string) { if (EngineHost.FrameCount <= co.waitFrame) return; co.waitFor = null; }
                else if (co.waitFor is float) { if (now + 1e-4f < co.waitUntil) return; co.waitFor = null; }
                else if (co.waitFor is AsyncOperation op) { if (!op.isDone) return; co.waitFor = null; }
                else if (co.waitFor is Coroutine inner) { if (!inner.done) return; co.waitFor = null; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { EngineHost.ReportException(ex, co.owner, "coroutine"); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; co.owner.coroutines.Remove(co); }
                    continue;
                }
                var y = top.Current;
                switch (y)
                {
                    case null: co.waitFor = "frame"; co.waitFrame = EngineHost.FrameCount; return;
                    case WaitForSeconds w: co.waitFor = 0f; co.waitUntil = now + w.seconds; break;
                    case AsyncOperation op: co.waitFor = op; break;
                    case Coroutine inner: co.waitFor = inner; break;
                    case IEnumerator nested: co.stack.Push(nested); break;
                    default: co.waitFor = "frame"; co.waitFrame = EngineHost.FrameCount; return;
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal float progressField;
        internal bool done;
        public float progress => progressField;
        public virtual bool isDone => done;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("[log] " + message);
        public static void LogError(object message) => EngineHost.Print("[error] " + message);
        public static void LogWarning(object message) => EngineHost.Print("[warning] " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string data;
        /// <summary>The folder where PlayerPrefs are kept; the host or a test sets it.</summary>
        public static string persistentDataPath
        {
            get => data ??= Path.Combine(Path.GetTempPath(), "unity-player-data");
            set { data = value; PlayerPrefs.Reload(); }
        }
        /// <summary>The app's package, read-only as on Android (there the .apk file): here this assembly's file, so nothing can be made under it.</summary>
        public static string dataPath => typeof(Application).Assembly.Location;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { Q }

    public static class Input
    {
        /// <summary>The pointer, set by the host (the player's `pointer X Y`).</summary>
        public static Vector3 mousePosition { get; set; } = new Vector3(540, 960, 0);
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public class GUIStyle { public int fontSize { get; set; } }
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
