// Stand-in for the rest of the Unity engine that the scripts call: value types, Mathf, Random, Time,
// PlayerPrefs (kept in a file), the screen capture, Debug, Application, Camera, Input, 2D physics, renderers, animator,
// audio source, particles, the inspector attributes and the enums the scripts name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static UnityEngine.Engine;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public override string ToString() => F($"({x:0.0}, {y:0.0})");
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 zero => default;
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
        public static Vector3 operator *(float k, Vector3 a) => a * k;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => F($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new() { euler = new Vector3(x, y, z) };
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white => new(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() => F($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
    }

    public static class Random
    {
        static System.Random random = new();

        public static int seed { set => random = new System.Random(value); }
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => random.Next(int.MaxValue) / (float)(int.MaxValue - 1);
    }

    public static class Time
    {
        public static float deltaTime => delta;
        /// <summary>
        /// No smoothing: it equals deltaTime, where Unity averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => delta;
        public static float realtimeSinceStartup => (float)unscaled;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath, one "key type value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new();
                if (File.Exists(FilePath))
                    foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[p[0]] = p[1] == "int" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
                return prefs;
            }
        }

        internal static void Forget() => prefs = null;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => F($"{p.Key}\t{(p.Value is int ? "int" : "float")}\t{p.Value}")));
        }
    }

    /// <summary>The renderer's capture: a blank one-pixel PNG stands in for the screen.</summary>
    public static class ScreenCapture
    {
        /// <summary>
        /// Writes the file at once to the given path, while Unity writes it after the frame is
        /// rendered.
        /// </summary>
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Arabic, Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Turkish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool runInBackground;
        /// <summary>
        /// Fixed whatever the host, while Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static int loadedLevel => scene;
        public static string persistentDataPath => dataPath;

        /// <summary>The operating system's UI language, as Unity names it.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                var name = (c.IsNeutralCulture ? c : c.Parent).EnglishName.Replace(" ", "").Replace("(", "").Replace(")", "");
                return Enum.TryParse(name, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        public static void LoadLevel(string name) => LoadLater(IndexOf(name));
        public static void LoadLevel(int index) => LoadLater(index);
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class Camera : Behaviour
    {
        public const int ScreenWidth = 1080, ScreenHeight = 1920;
        public Color backgroundColor = Color.white;
        public float orthographicSize = 5;
        public int pixelHeight => ScreenHeight;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        /// <summary>
        /// Assumes an orthographic camera on a fixed 1080 by 1920 screen and gives z 0: with size 5
        /// at the origin, (1080, 1920) maps to (2.8125, 5).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2 * orthographicSize / ScreenHeight;
            return new(transform.position.x + (p.x - ScreenWidth / 2f) * k, transform.position.y + (p.y - ScreenHeight / 2f) * k);
        }

        internal Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = ScreenHeight / (2 * orthographicSize);
            return new(ScreenWidth / 2f + (p.x - transform.position.x) * k, ScreenHeight / 2f + (p.y - transform.position.y) * k);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        /// <summary>
        /// At most one touch, and GetTouch ignores its index, where Unity tracks several fingers.
        /// </summary>
        public static int touchCount => touch == null ? 0 : 1;
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetKeyDown(KeyCode k) => key == k;
        public static bool GetMouseButtonDown(int button) => button == 0 && touch != null;
        public static Vector3 mousePosition => touch?.position ?? Vector2.zero;
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public CircleCollider2D collider;
        public Transform transform => collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The active collider nearest the origin that holds it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            float Distance(CircleCollider2D c) => (float)Math.Sqrt(Math.Pow(c.transform.position.x - origin.x, 2) + Math.Pow(c.transform.position.y - origin.y, 2));
            // Ignores the direction and tests only whether the origin lies inside a circle whose
            // radius scales with x alone, while Unity casts along the ray.
            var hits = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled && Distance(c) <= c.radius * Math.Abs(c.transform.localScale.x));
            return new RaycastHit2D { collider = hits.OrderBy(Distance).FirstOrDefault() };
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        /// <summary>
        /// Only records the state name; no animation runs, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// Plays no sound, and nothing here clears isPlaying when the clip would end, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
