// Stand-in for the Unity engine's value types and services: math, time, logging, resources,
// PlayerPrefs, physics components (no simulation), camera, audio (no sound) and touch input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).x * (a - b).x + (a - b).y * (a - b).y + (a - b).z * (a - b).z < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>Keeps its Euler angles: nothing here rotates anything.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        /// <summary>
        /// For a negative t the remainder stays negative and so does the result: PingPong(-1, 2)
        /// gives -1 here, while Unity first wraps t into 0 to 2·length and gives 1.
        /// </summary>
        public static float PingPong(float t, float length)
        {
            float m = t % (length * 2);
            return length - Math.Abs(m - length);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception e) => Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
    }

    /// <summary>Named by LoadingScript's using alias; nothing draws from it.</summary>
    public static class Random { }

    /// <summary>Reads assets from the Resources folder shipped next to the program.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Only checks that a file of that name exists, and the asset is a new empty T carrying the
        /// name; the file's contents are never read, where Unity loads the asset data.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (loaded.TryGetValue(path, out var asset)) return asset as T;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)(loaded[path] = new T { name = Path.GetFileName(path) });
        }
    }

    /// <summary>Kept in a JSON file (PLAYERPREFS_FILE, else next to the program) so a later run reads it.</summary>
    public static class PlayerPrefs
    {
        private static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, double> Read() =>
            File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(file)) : new Dictionary<string, double>();

        /// <summary>
        /// Each set reads and rewrites the whole file at once, where Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        private static void Write(string key, double value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0f) => Read().TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetFloat(string key, float value) => Write(key, value);
        public static void SetInt(string key, int value) => Write(key, value);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Settable here so the host can stand for a phone without network.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Jumps from 0.9 straight to 1 when done, where Unity climbs from 0 toward 0.9 while
        /// loading.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft matches names ignoring case and fills properties too, where JsonUtility
        /// matches case-sensitively and fills serializable fields only.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 position) => transform.position = position;
        /// <summary>
        /// Adds force over mass straight to velocity, as Unity's Impulse mode does; Unity's default
        /// Force mode also scales by the fixed time step, and nothing here moves the body by its
        /// velocity.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * (1f / mass);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
    }

    /// <summary>Screen points map one to one onto world points: there is no view to project.</summary>
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    /// <summary>Keeps what it was told to play: nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from the first Play on, where Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Touches are put here by the host, for one frame each.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>The scene's root objects, and those kept across loads.</summary>
        public GameObject[] GetRootGameObjects() => PlayerLoop.roots.Where(g => !g.destroyed).ToArray();
    }

    public static class SceneManager
    {
        /// <summary>The build settings: the host registers each scene's builder in build index order.</summary>
        public static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        internal static int active = -1;

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? null : builders[active].name };
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(builders.FindIndex(b => b.name == sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            PlayerLoop.pendingAsync = new AsyncOperation { scene = sceneBuildIndex };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>Set by the host when a touch lands on a UI element.</summary>
        public bool pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }
}

namespace UnityEngine.Rendering { internal static class Namespace { } }
namespace UnityEngine.Android { internal static class Namespace { } }
