// Stand-in for the Unity engine's values and services that the scripts call: Vector3, Quaternion,
// Color, Time, Debug, PlayerPrefs (kept in a plain file beside the program), Input, Application,
// audio, collisions, Physics.Raycast against SphereColliders, WaitForSeconds, SceneManager and
// UnityEvent. Only the called members are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal float Dot(Vector3 b) => x * b.x + y * b.y + z * b.z;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Degrees, applied about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float h = MathF.PI / 360;
            var qx = new Quaternion(MathF.Sin(x * h), 0, 0, MathF.Cos(x * h));
            var qy = new Quaternion(0, MathF.Sin(y * h), 0, MathF.Cos(y * h));
            var qz = new Quaternion(0, 0, MathF.Sin(z * h), MathF.Cos(z * h));
            return qy * qx * qz;
        }

        internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>The scaled seconds since the player started, which coroutines and invokes run on.</summary>
        internal static double time;

        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Log(message?.ToString());

        /// <summary>
        /// Draws nothing in this stub, while Unity draws the ray as a line in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, object> values = Read();

        /// <summary>One key a line: the key, "int" or "string", and the value, split by tabs.</summary>
        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (File.Exists(file))
            {
                foreach (string[] parts in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    read[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
            }
            return read;
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Player.keys.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address in this stub, while Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Player.Log("open URL " + url);

        public static void Quit()
        {
            Player.Log("quit");
            PlayerPrefs.Save();
            Player.quit = true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing and ignores the clip in this stub, unlike Unity, which plays the clip once
        /// on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active sphere that the ray enters within maxDistance; a sphere that holds the
        /// ray's start is passed through.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction * (1 / MathF.Sqrt(direction.Dot(direction)));
            float nearest = maxDistance;
            // Only SphereColliders are tested in this stub, while Unity's raycast tests every kind
            // of collider.
            foreach (SphereCollider sphere in Player.Active<SphereCollider>())
            {
                Vector3 m = origin - sphere.transform.position;
                float b = m.Dot(d), c = m.Dot(m) - sphere.radius * sphere.radius, disc = b * b - c;
                if (c <= 0 || disc < 0) continue;
                float t = -b - MathF.Sqrt(disc);
                if (t >= 0 && t <= nearest)
                {
                    nearest = t;
                    hitInfo.transform = sphere.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load finishes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private Action<T0> listeners;

        public void AddListener(Action<T0> call) => listeners += call;

        public void RemoveListener(Action<T0> call) => listeners -= call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}
