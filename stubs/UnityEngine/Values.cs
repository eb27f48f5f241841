// Stand-in for the Unity engine's value types and static services (vectors, colours, Mathf,
// Random, Time, Input, Debug, Application, AudioListener, Resources) and its asset types (Sprite,
// Texture, WebCamTexture, Material, Renderer, CanvasGroup). Input is what the host says the user
// holds; Resources.Load reads a registry the host fills; no camera device exists unless the host
// adds one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        /// <summary>
        /// Unity prints three fixed decimals, such as RGBA(1.000, 1.000, 1.000, 1.000). Here
        /// trailing zeros go, so white reads RGBA(1, 1, 1, 1).
        /// </summary>
        public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static int Abs(int v) { return Math.Abs(v); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0f, Math.Min(1f, t)); }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();
        /// <summary>
        /// System.Random.Next throws when maxExclusive is below minInclusive. Unity's Range does
        /// not throw in that case.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) { return s_random.Next(minInclusive, maxExclusive); }
    }

    public static class Time
    {
        /// <summary>The real time the last frame took, set by EngineLoop.Tick.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Return, Escape, Tab, Space, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Answers from what the host says is held; GetKeyDown is true in the frame a key goes down.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { lock (s_held) return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { lock (s_held) return s_down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An axis the host never set reads 0. Unity reports an error for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) { lock (s_held) return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }

        /// <summary>The host's hand: a key or mouse button goes down or up.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            lock (s_held)
            {
                if (held && s_held.Add(key)) s_down.Add(key);
                if (!held) s_held.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value) { lock (s_held) s_axes[axisName] = value; }

        internal static void EndFrame() { lock (s_held) s_down.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    public static class Application
    {
        /// <summary>
        /// Unity's dataPath is the game's data folder. This stub returns the application's base
        /// directory.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        /// <summary>The stand-in has no scenes to load.</summary>
        public static void LoadLevel(string name)
        {
            // Only logs. Unity's LoadLevel loads the named scene.
            Debug.Log("LoadLevel " + name + ": the stand-in has no scenes");
        }
    }

    public class AsyncOperation { }

    /// <summary>The master volume; nothing is played.</summary>
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Load returns what the host registered under the path, or null.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { s_assets[path] = asset; }
        public static Object Load(string path) { return s_assets.TryGetValue(path, out Object o) ? o : null; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name) { this.name = name; }
        public string name { get; }
    }

    /// <summary>A camera stream that shows nothing; the devices are those the host adds.</summary>
    public class WebCamTexture : Texture
    {
        private static readonly List<WebCamDevice> s_devices = new List<WebCamDevice>();
        public static WebCamDevice[] devices { get { return s_devices.ToArray(); } }
        public static void AddDevice(string name) { s_devices.Add(new WebCamDevice(name)); }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            // The requested width, height and frame rate are ignored. Unity passes them to the
            // camera as requests, and Play here only sets isPlaying without opening any device.
            name = deviceName;
        }

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
