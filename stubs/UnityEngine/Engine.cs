// Stand-in of the Unity engine: the player loop. Not a Unity type: the host program (example/Play) and the
// tests drive it. Each Frame advances simulated time by a fixed step, calls Start, Update, the coroutines,
// the end of frame, the delayed destroys and a pending scene load, in Unity's order; a scene loaded so gets its
// first frame at once, before the host's next input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Task> pendingRequests = new List<Task>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static int buildDepth;
        internal static bool assetMode;

        /// <summary>Builds the objects of a scene by name (what Unity reads from a scene file); false if unknown.</summary>
        public static Func<string, bool> sceneBuilder;

        /// <summary>Simulated seconds per frame.</summary>
        public static float frameTime = 1f / 30f;

        /// <summary>What the game did that a player would see or hear: scene changes, URLs, clips, requests.</summary>
        public static readonly List<string> log = new List<string>();

        public static string sceneName => activeScene;

        /// <summary>Empties the world and restarts time; settings are read again from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject g in objects.ToList()) destroyNow(g);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); pendingRequests.Clear(); log.Clear();
            activeScene = ""; pendingScene = null; buildDepth = 0; assetMode = false;
            Time.time = 0; Time.frameCount = 0;
            Input.reset();
            Application.persistentDataPath = dataPath;
            PlayerPrefs.load();
        }

        /// <summary>Objects created inside are part of a scene or clone being built: no Awake until it is complete.</summary>
        public static IDisposable building()
        {
            buildDepth++;
            return new Scope(() => buildDepth--);
        }

        /// <summary>Objects created inside are assets (prefabs): never awake, only cloned by Instantiate.</summary>
        public static IDisposable asset()
        {
            bool was = assetMode;
            assetMode = true;
            buildDepth++;
            return new Scope(() => { assetMode = was; buildDepth--; });
        }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            pendingScene = name;
            loadPendingScene();
        }

        public static void Frame()
        {
            // Each frame lasts exactly frameTime here; in Unity, deltaTime and time follow the
            // real length of each frame.
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            Time.frameCount++;
            foreach (Behaviour b in behaviours().Where(b => b.enabledCalled && !b.started).ToList())
            {
                if (b.destroyed || !b.enabledCalled) continue;
                b.started = true;
                object r = call(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            foreach (Behaviour b in behaviours().Where(b => b.started).ToList())
                if (!b.destroyed && b.enabledCalled) call(b, "Update");
            waitRequests();
            stepCoroutines(c => c.lastFrame != Time.frameCount && !(c.waitingOn is WaitForEndOfFrame));
            stepCoroutines(c => c.waitingOn is WaitForEndOfFrame);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                destroyNow(d.obj);
            }
            Input.advance();
            if (pendingScene == null) return;
            // The loaded scene's first frame (its Start) runs before input reaches it, as in Unity
            loadPendingScene();
            Frame();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - frameTime / 2;
            do Frame(); while (Time.time < end);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in behaviours().ToList()) call(b, "OnApplicationPause", paused);
        }

        #region Objects

        internal static void register(GameObject g) => objects.Add(g);

        internal static IEnumerable<GameObject> sceneObjects() => objects.Where(g => !g.isAsset && !g.destroyed);

        private static IEnumerable<Behaviour> behaviours() =>
            sceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<Behaviour>();

        internal static void activate(GameObject go)
        {
            if (buildDepth > 0 || go.isAsset || !go.activeInHierarchy) return;
            foreach (GameObject g in go.transform.selfAndDescendants().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                        wake(c);
        }

        internal static void wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || b.gameObject.isAsset) return;
            if (!b.awoken)
            {
                b.awoken = true;
                call(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy) enable(b);
        }

        internal static void enable(Behaviour b)
        {
            b.enabledCalled = true;
            call(b, "OnEnable");
        }

        internal static void disable(Behaviour b)
        {
            b.enabledCalled = false;
            call(b, "OnDisable");
        }

        internal static void deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in go.transform.selfAndDescendants().ToList())
                if (g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    {
                        if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                        if (b.enabledCalled) disable(b);
                    }
        }

        internal static void destroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                deactivate(go);
                foreach (GameObject g in go.transform.selfAndDescendants().ToList())
                {
                    foreach (Component c in g.components.ToList()) destroyComponent(c);
                    g.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { destroyNow(c.gameObject); return; }
                destroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void destroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b.enabledCalled) disable(b);
                if (b.awoken) call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        #endregion

        #region Messages

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static object call(Behaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                messages[(type, name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            c.step();
            return c;
        }

        private static void stepCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && phase(c) && c.ready())
                    c.step();
            coroutines.RemoveAll(c => c.done);
        }

        private static void waitRequests()
        {
            pendingRequests.RemoveAll(t => t.IsCompleted);
            // Blocks the frame until the pending requests finish, for at most 60 seconds; Unity
            // never waits for web requests, and its frames go on while they run.
            if (pendingRequests.Count > 0) Task.WaitAll(pendingRequests.ToArray(), TimeSpan.FromSeconds(60));
        }

        #endregion

        #region Scenes

        private static void loadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in sceneObjects().Where(g => g.transform.parent == null && !g.dontDestroy).ToList())
                destroyNow(g);
            var previous = new SceneManagement.Scene(activeScene);
            activeScene = name;
            log.Add("scene " + name);
            int first = objects.Count;
            using (building())
            {
                if (sceneBuilder == null || !sceneBuilder(name))
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
            foreach (GameObject g in objects.Skip(first).Where(g => !g.isAsset && !g.destroyed && g.transform.parent == null).ToList())
                activate(g);
            SceneManagement.SceneManager.raiseSceneChanged(previous, new SceneManagement.Scene(name));
        }

        #endregion

        private class Scope : IDisposable
        {
            private readonly Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() => end();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waitingOn;
        internal float until;
        internal bool done;
        internal int lastFrame = -1;
        private Coroutine child, parent;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds w: return Time.time >= until - 0.0001f;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void step()
        {
            lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || owner == null)
            {
                stop();
                if (parent != null && !parent.done && parent.waitingOn == this) parent.step();
                return;
            }
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) until = Time.time + w.seconds;
            else if (waitingOn is IEnumerator nested)
            {
                waitingOn = child = owner.StartCoroutine(nested);
                if (child != null) child.parent = this;
            }
        }

        internal void stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
            child?.stop();
        }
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
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>
    /// Only isDone is given, and it is true at once when no task is set; Unity's AsyncOperation
    /// also has progress, priority, allowSceneActivation and the completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Task task;
        public bool isDone => task == null || task.IsCompleted;
    }

    public static class Time
    {
        /// <summary>
        /// This stub has no timeScale, so time, deltaTime and WaitForSeconds never scale, as they
        /// do in Unity.
        /// </summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Each level goes to standard output with a bracketed tag; Unity sends these to its
        /// Console window and the player log, with stack traces.
        /// </summary>
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("[exception] " + exception);
    }
}
