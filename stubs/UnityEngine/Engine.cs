// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle, coroutines, time, input,
// application, player prefs, scenes and debug log. The host's part (the example and the tests)
// advances frames with EngineLoop.Step or EngineLoop.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The one frame loop entry: the host's part advances frames with a fixed time step.</summary>
    public static class EngineLoop
    {
        public static float timeStep = 1f / 30f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingScene;
        /// <summary>Exceptions thrown by scripts: logged and kept, as the engine goes on after them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Empties the scene, time and input: a fresh start for the host's part.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) { g.persistent = false; DestroyNow(g); }
            roots.Clear(); live.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); errors.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.activeName = "";
            Time.time = 0; Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Application.openedURLs.Clear();
            Application.quitRequested = false;
            Application.systemLanguage = SystemLanguage.Japanese;
        }

        /// <summary>Advances the given number of frames.</summary>
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
        /// <summary>Advances frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - timeStep / 2;
            do Frame(); while (Time.time < end);
        }

        static void Frame()
        {
            Time.deltaTime = timeStep;
            Time.time += timeStep;
            Time.frameCount++;
            RunStarts();
            // FixedUpdate runs exactly once per frame here, after the queued Starts; Unity runs it
            // zero or more times per frame, once for each fixed step of Time.fixedDeltaTime that
            // fits in the elapsed time.
            foreach (Component c in live.ToList()) if (Runs(c)) Call(c, "FixedUpdate");
            foreach (Component c in live.ToList()) if (Runs(c)) Call(c, "Update");
            foreach (Component c in live.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    foreach (Coroutine co in mb.coroutines.ToList()) co.Tick();
            foreach (Component c in live.ToList()) if (Runs(c)) Call(c, "LateUpdate");
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Runs(Component c) { return !c.destroyed && c.started && c is Behaviour b && b.isActiveAndEnabled; }

        /// <summary>Starts what came alive since the last frame, as a frame does before its input: the host's part calls it before a tap.</summary>
        public static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToList();
                pendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static void EndOfFrame()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in roots.ToList()) if (!g.persistent) DestroyNow(g);
                SceneManagement.SceneManager.activeName = scene;
                SceneManagement.SceneManager.RaiseLoaded(scene);
            }
        }

        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
        internal static IEnumerable<GameObject> Roots() { return roots.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in Roots()) Walk(r.transform, all);
            return all;
        }
        static void Walk(Transform t, List<GameObject> all) { all.Add(t.gameObject); foreach (Transform c in t.children) Walk(c, all); }

        /// <summary>Awake and OnEnable for each component of an object that has come alive, then its children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList()) if (!go.destroyed && go.activeInHierarchy) Bring(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }
        internal static void Bring(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (!live.Contains(c)) live.Add(c);
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable");
                QueueStart(b);
            }
        }
        internal static void QueueStart(Behaviour b) { if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b); }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is Behaviour b && b.awoken && b.enabled) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal static void ScheduleDestroy(Object o, float delay)
        {
            if (!pendingDestroy.Any(p => ReferenceEquals(p.Key, o))) pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                live.Remove(c);
            }
            else o.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.awoken && !(c is Transform)) Call(c, "OnDestroy");
                c.destroyed = true;
                live.Remove(c);
            }
            go.destroyed = true;
        }

        /// <summary>Finds a method as Unity's messages do: the most derived declaration, of any access.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name if the component has it; exceptions are logged, as the engine does.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }
        internal static bool Message(MonoBehaviour mb, string name, object arg) { return Call(mb, name, arg); }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone starts true and nothing in this stub sets it false, so a coroutine yielding an
        /// AsyncOperation resumes in the same tick; in Unity it turns true only when the operation
        /// finishes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        bool waiting;
        int waitFrame;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        bool Ready()
        {
            if (!waiting) return true;
            switch (wait)
            {
                case null: return Time.frameCount > waitFrame;
                case WaitForSeconds _: return Time.time >= waitUntil - 0.0001f;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return Time.frameCount > waitFrame;
            }
        }

        internal void Tick()
        {
            while (!done)
            {
                if (!Ready()) return;
                waiting = false;
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                wait = y; waiting = true; waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                if (Ready() && (y is Coroutine || y is CustomYieldInstruction || y is AsyncOperation)) continue;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time, deltaTime = 1f / 30f;
        public static int frameCount;
        public static float unscaledDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Both values come from game time: unscaledDeltaTime is the fixed step and
        /// realtimeSinceStartup is Time.time, while in Unity the latter counts real wall-clock
        /// seconds since the player started.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public enum KeyCode { Escape = 27, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>Keys and touches that the host's part sets; a key press lasts one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        /// <summary>Presses and releases a key within the next frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); up.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// GetKey reads the same one-frame set as GetKeyDown, so a key counts as held only in the
        /// frame PressKey marked it; Unity's GetKey stays true on every frame while the key is held
        /// down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { EndFrame(); touches.Clear(); }
    }

    public enum RuntimePlatform { Android = 11 }
    public enum SystemLanguage { Japanese = 22, Spanish = 34 }

    /// <summary>The player application: Android, paths in a temp folder, opened URLs recorded.</summary>
    public static class Application
    {
        static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "GameStandIn");
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        static string Dir(string name) { string d = Path.Combine(dataRoot, name); Directory.CreateDirectory(d); return d; }
        /// <summary>
        /// Nothing is opened: the URL is only recorded in openedURLs and logged, where Unity hands
        /// it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets quitRequested and the frame loop keeps running, unlike Unity, whose player
        /// shuts down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>Unity 4's scene load.</summary>
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "StandIn Device";
        public static string operatingSystem = "Android OS 8.0.0 / API-26";
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Handheld
    {
        /// <summary>
        /// Empty body: no device vibrates, unlike Unity on a handheld.
        /// </summary>
        public static void Vibrate() { }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public enum LogType { Exception = 4 }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static bool isDebugBuild = false;
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void LogException(Exception e, Object context) { Write("Exception: ", e); }
        public static void Break() { }
        /// <summary>
        /// DrawLine and DrawRay draw nothing here, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        static void Write(string kind, object message) { Console.WriteLine(kind + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public enum LoadSceneMode { Single }

    /// <summary>Scenes are not written: a load destroys the objects not kept and leaves the named scene empty.</summary>
    public static class SceneManager
    {
        internal static string activeName = "";
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene { name = activeName }; }
        public static void LoadScene(string name) { EngineLoop.pendingScene = name; }
        /// <summary>Names the first scene, as the player does when it starts.</summary>
        public static void SetFirstScene(string name) { activeName = name; }
        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
    }
}

// Imported by scripts; no member is called.
namespace UnityEngine.Assertions { }
