// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: the engine host (frame
// loop, scene table, messages), Application, Time, Debug, Resources, TextAsset, Input, SendMessageOptions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert, numbered 1, but this enum has no such member.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    // What the host program and tests drive: the scene table, frames, input and the log.
    public static class EngineHost
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float rate;
        }

        internal const float Step = 1f / 60f;
        internal static double time, realtime;
        internal static int frameCount;
        internal static bool building, inFrame;
        internal static int defer;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), deferred = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly List<(string obj, string method, string text)> native = new List<(string, string, string)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static string dataRoot = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

        public static bool QuitRequested { get; set; }

        public static event Action<LogType, string> Log;

        public static string DataRoot
        {
            get { return string.IsNullOrEmpty(dataRoot) ? Path.Combine(Path.GetTempPath(), "game-data") : dataRoot; }
            set { dataRoot = value; }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // The prefab table: what Resources.Load of a GameObject at this path holds (the host builds it).
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; }

        // The host built this object complete: GetComponent and Find add nothing to it (not to its children).
        public static void Complete(GameObject go) { go.placeholder = false; }

        public static void UnitySendMessage(string objectName, string method, string text) { native.Add((objectName, method, text)); }

        public static void PressKey(KeyCode k) { nextKeys.Add(k); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            var messages = native.ToArray();
            native.Clear();
            foreach (var (obj, method, text) in messages)
            {
                var go = GameObject.Find(obj);
                if (go) go.SendMessage(method, text, SendMessageOptions.RequireReceiver);
                else Debug.LogError("UnitySendMessage: object " + obj + " not found");
            }
            // What a tap between frames destroyed goes as that tap's frame ends, before what it created starts.
            DestroyDue();
            foreach (var m in behaviours.ToArray())
                if (m.live && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            PhysicsWorld.Step();
            Coroutine.Resume(0);
            Broadcast("Update");
            Coroutine.Resume(1);
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.dead || i.at > time || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate;
                else invokes.Remove(i);
                Send(i.owner, i.method);
            }
            Broadcast("LateUpdate");
            Coroutine.Resume(2);
            DestroyDue();
            if (pendingScene != null)
            {
                if (pendingLoad != null && !pendingLoad.allowSceneActivation) pendingLoad.progress = 0.9f;
                else
                {
                    string name = pendingScene;
                    pendingScene = null;
                    LoadNow(name);
                    if (pendingLoad != null) { pendingLoad.progress = 1f; pendingLoad.done = true; }
                    pendingLoad = null;
                }
            }
            time += Step * Time.timeScale;
            realtime += Step;
            frameCount++;
            keys.Clear();
            inFrame = false;
        }

        static void DestroyDue()
        {
            var due = toDestroy.FindAll(d => d.at <= time);
            toDestroy.RemoveAll(d => d.at <= time);
            foreach (var d in due) DestroyNow(d.obj);
            Purge();
        }

        static void Broadcast(string message)
        {
            foreach (var m in behaviours.ToArray())
                if (m.live && m.started) Send(m, message);
        }

        // The player going to the background (true) or back (false).
        public static void Pause(bool paused)
        {
            SendAll("OnApplicationFocus", !paused);
            SendAll("OnApplicationPause", paused);
        }

        internal static void SendAll(string message, params object[] args)
        {
            foreach (var m in behaviours.ToArray())
                if (m.live && Method(m.GetType(), message, args.Length) is MethodInfo mi) Call(m, mi, args.Length == 0 ? null : args);
        }

        public static void Reset()
        {
            foreach (var go in GameObject.all)
            {
                go.dead = true;
                foreach (var c in go.components) c.dead = true;
            }
            GameObject.all.Clear();
            behaviours.Clear();
            deferred.Clear();
            invokes.Clear();
            toDestroy.Clear();
            Coroutine.running.Clear();
            Resources.cache.Clear();
            native.Clear();
            keys.Clear();
            nextKeys.Clear();
            time = realtime = 0;
            frameCount = defer = 0;
            building = inFrame = QuitRequested = false;
            Time.timeScale = 1f;
            pendingScene = null;
            pendingLoad = null;
            Application.loadedLevelName = null;
        }

        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Log != null) Log(type, text);
            else Console.WriteLine(type + ": " + text);
        }

        internal static void Load(string scene, AsyncOperation op)
        {
            if (!inFrame && op == null) LoadNow(scene);
            else
            {
                pendingScene = scene;
                pendingLoad = op;
            }
        }

        static void LoadNow(string scene)
        {
            if (!scenes.TryGetValue(scene, out var build))
            {
                Debug.LogError("Level '" + scene + "' couldn't be loaded because it is not in the scene table");
                return;
            }
            foreach (var go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.asset && !go.keep) DestroyNow(go);
            Purge();
            Application.loadedLevelName = scene;
            building = true;
            defer++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                building = false;
                EndDefer();
            }
        }

        internal static void EndDefer()
        {
            if (--defer > 0) return;
            var list = deferred.ToArray();
            deferred.Clear();
            foreach (var m in list) Sync(m);
        }

        // Brings a behaviour's messages in line with its state: Awake once its object is first active in a scene,
        // OnEnable/OnDisable as it becomes enabled and active or stops being so; deactivation stops coroutines.
        internal static void Sync(MonoBehaviour m)
        {
            if (defer > 0)
            {
                deferred.Add(m);
                return;
            }
            if (m.dead) return;
            bool active = m.gameObject.Live;
            if (active && !m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
                if (m.dead) return;
                active = m.gameObject.Live;
            }
            if (active && m.on && !m.live)
            {
                m.live = true;
                Send(m, "OnEnable");
            }
            else if ((!active || !m.on) && m.live)
            {
                m.live = false;
                Send(m, "OnDisable");
            }
            if (!active) Coroutine.Stop(m, null, null);
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var m in go.GetComponentsInChildren<MonoBehaviour>(true)) Sync(m);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj || obj is Transform) return;
            var g = obj as GameObject;
            var comps = g ? g.GetComponentsInChildren<Component>(true) : new[] { obj as Component };
            foreach (var c in comps)
                if (c is MonoBehaviour m && m.live)
                {
                    m.live = false;
                    Send(m, "OnDisable");
                }
            foreach (var c in comps)
                if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
            foreach (var c in comps)
                if (c != null)
                {
                    c.dead = true;
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour m) Coroutine.Stop(m, null, null);
                }
            obj.dead = true;
            if (g is null) return;
            foreach (var c in comps)
                if (c is Transform t) t.gameObject.dead = true;
            g.transform.parent?.children.Remove(g.transform);
        }

        internal static void Purge()
        {
            GameObject.all.RemoveAll(g => g.dead);
            behaviours.RemoveAll(m => m.dead);
            invokes.RemoveAll(i => i.owner.dead);
        }

        // A message method by name, non-public and inherited ones included, with argc parameters.
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc)
                    {
                        found = mi;
                        break;
                    }
            return methods[(type, name, argc)] = found;
        }

        // A one-argument message method whose parameter takes arg, as Unity picks among overloads.
        internal static MethodInfo Method(Type type, string name, object arg)
        {
            for (var t = type; arg != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == 1 && mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                        return mi;
            return Method(type, name, 1);
        }

        internal static object Call(MonoBehaviour m, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(m, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void Send(MonoBehaviour m, string message)
        {
            var mi = Method(m.GetType(), message, 0);
            // The result is thrown away, so a message method written as an iterator, such as
            // IEnumerator Start, never runs its body here, whereas Unity runs a Start declared
            // that way as a coroutine.
            if (mi != null) Call(m, mi, null);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)EngineHost.time; } }

        /// <summary>
        /// Always one 1/60 s step scaled by timeScale, not the measured length of the last frame as
        /// in Unity.
        /// </summary>
        public static float deltaTime { get { return EngineHost.Step * timeScale; } }

        /// <summary>
        /// Fixed at 1/60 s, where Unity measures the real length of the last frame.
        /// </summary>
        public static float unscaledDeltaTime { get { return EngineHost.Step; } }

        /// <summary>
        /// Advances by 1/60 s per simulated frame and stays put between frames, instead of
        /// following the wall clock as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(LogType.Log, message); }

        public static void LogWarning(object message) { EngineHost.Write(LogType.Warning, message); }

        public static void LogError(object message) { EngineHost.Write(LogType.Error, message); }

        public static void LogException(Exception exception) { EngineHost.Write(LogType.Exception, exception); }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }

        /// <summary>
        /// Reads the same set as GetKeyDown, so a key pressed through EngineHost.PressKey counts as
        /// both down and up in one frame, unlike Unity, where GetKeyUp is true only on the frame
        /// the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keys.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// Only stored: frames advance when the host calls EngineHost.Frame, each by a fixed 1/60
        /// s, while in Unity this value caps the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; }

        // The game is an Android game: AppInfo keeps its files under persistentDataPath, and OnAndroidBack
        // hands Escape (the back key) to the platform plug-in.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// Always false here, while Unity gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static string loadedLevelName { get; internal set; }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// A Persistent folder under EngineHost.DataRoot, created if absent on each read, rather
        /// than Unity's per-app platform folder.
        /// </summary>
        public static string persistentDataPath { get { return Folder("Persistent"); } }

        public static string temporaryCachePath { get { return Folder("Cache"); } }

        static string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(EngineHost.DataRoot, name)).FullName;
        }

        public static void LoadLevel(string name) { EngineHost.Load(name, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineHost.Load(name, op);
            return op;
        }

        /// <summary>
        /// Does not end the process as Unity does: it sets EngineHost.QuitRequested and sends
        /// OnApplicationQuit to live behaviours, and further calls do nothing while that flag stays
        /// set.
        /// </summary>
        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.SendAll("OnApplicationQuit");
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
    }

    // Text assets come from Resources/ next to the binaries; anything else is a blank placeholder.
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Loads at once and returns a request that is already finished, where Unity's
            // completes asynchronously.
            return new ResourceRequest { asset = Load(path, typeof(T)), progress = 1f, done = true };
        }

        /// <summary>
        /// Unloads nothing and keeps the Resources cache, and the returned operation is already
        /// done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f, done = true }; }

        static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (var ext in new[] { "", ".bytes", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (!o && File.Exists(file)) o = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
                }
            if (!o && (type == typeof(Object) || type == typeof(GameObject)) && EngineHost.prefabs.TryGetValue(path, out var make))
            {
                var go = (GameObject)Object.Blank(typeof(GameObject), name, null);
                bool was = EngineHost.building;
                EngineHost.building = true;
                try { make(go); }
                finally { EngineHost.building = was; }
                o = go;
            }
            // A path with neither a file nor a prefab still gives a blank object of the asked
            // type, where Unity's Resources.Load returns null.
            if (!o) o = type == typeof(TextAsset) ? new TextAsset { name = name, bytes = new byte[0] } : Object.Blank(type, name, null);
            return cache[(path, type)] = o;
        }
    }
}
