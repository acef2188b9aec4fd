// Stand-in for the Unity engine's host side (UnityEngine): the frame loop (Host, stand-in only),
// Time, Input and Screen as the host sets them, Application, Debug, JsonUtility, Resources and the
// Inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Stand-in only: what Unity's player does around the game's scripts.</summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;
        /// <summary>Exceptions the scripts threw in engine calls (Unity logs them and goes on).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        /// <summary>Destroys every object and prefab, clears time, input, the services and sceneLoaded, and names the active scene.</summary>
        public static void Reset(string sceneName = "Main")
        {
            foreach (GameObject go in World.objects.ToArray()) if (go.transform.parent == null) World.DestroyNow(go);
            World.objects.Clear();
            World.pendingDestroy.Clear();
            World.coroutines.Clear();
            resources.Clear();
            exceptions.Clear();
            Physics2D.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset(sceneName);
            Advertisements.Advertisement.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        /// <summary>A prefab: a GameObject kept out of the scene (no messages) until it is instantiated.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { asset = true };
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Registers an asset that Resources.Load returns for the path.</summary>
        public static void AddResource(string path, Object asset) => resources[path] = asset;
        internal static Object Resource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        /// <summary>Runs whole frames for the given game time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate and the physics step (not while time stands still),
        /// Update, coroutines, LateUpdate, then destroys and a scene load that was asked for.
        /// </summary>
        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics2D.Step();
                RunStarts();
            }
            Call("Update");
            foreach (Coroutine co in World.coroutines.ToArray())
                if (co.Ready && co.steppedFrame != Time.frameCount) co.Step();
            World.coroutines.RemoveAll(c => c.done);
            Call("LateUpdate");
            foreach (Object o in World.pendingDestroy.ToArray())
                if (o.destroyAt <= Time.time + 1e-4f) World.DestroyNow(o);
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            World.objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; World.Send(mb, "Start"); }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.live && mb.started && !mb.destroyed) World.Send(mb, message);
        }

        /// <summary>Sends a message to every script on the object, disabled ones too, as the engine does for collisions.</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken && !mb.destroyed && go.Live) World.Send(mb, message, arg);
        }
    }

    public static class Time
    {
        static double now;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime => Host.FrameTime * timeScale;
        public static float unscaledDeltaTime => Host.FrameTime;
        public static float time => (float)now;
        public static double timeAsDouble => now;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = Host.FrameTime * timeScale;
            now += deltaTime;
        }
        internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; deltaTime = 0; }
    }

    public enum KeyCode { None, Space, A, D, E, H, L, Q, S, U, W, Alpha1, Alpha2, Alpha3 }

    /// <summary>Holds what the host presses: keys, buttons, axes, the mouse. Down/up last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => down.Contains("key:" + key);
        public static bool GetButtonDown(string name) => down.Contains("button:" + name);
        public static bool GetButtonUp(string name) => up.Contains("button:" + name);
        public static bool GetMouseButton(int button) => held.Contains("mouse:" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse:" + button);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;

        /// <summary>Stand-in only: the host presses or releases.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Set("key:" + key, pressed);
        public static void SetButton(string name, bool pressed) => Set("button:" + name, pressed);
        public static void SetMouseButton(int button, bool pressed) => Set("mouse:" + button, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;

        static void Set(string id, bool pressed)
        {
            if (pressed && held.Add(id)) down.Add(id);
            else if (!pressed && held.Remove(id)) up.Add(id);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>A folder the host may set; a temporary one otherwise.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) { dataPath = Path.Combine(Path.GetTempPath(), "game-data"); Directory.CreateDirectory(dataPath); }
                return dataPath;
            }
            set { dataPath = value; Directory.CreateDirectory(value); }
        }
        /// <summary>Stand-in only: how often the game asked to quit.</summary>
        public static int quitCalls;
        public static void Quit() => quitCalls++;
    }

    public static class Debug
    {
        /// <summary>Stand-in only: whether lines go to the console.</summary>
        public static bool toConsole = true;
        public static void Log(object message) { if (toConsole) Console.WriteLine(message); }
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
    }

    /// <summary>Fields as JSON, enums as numbers, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Text assets from Resources/ beside the game's assembly; prefabs the host registered.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset = Host.Resource(path);
            if (asset != null) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
