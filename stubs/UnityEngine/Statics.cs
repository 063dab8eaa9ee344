// Stand-in for Unity's static services and value types: input the host sets, time, screen, the
// application, PlayerPrefs kept in a text file, Resources, random numbers, math, the log, colours
// and vectors, and AndroidJavaObject (there is no Java machine here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>What the host presses lasts one frame (a pressed button's axis reads 1); what it holds stays.</summary>
    public static class Input
    {
        static Dictionary<string, float> held = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            return pressed.Contains(axisName) ? 1 : held.TryGetValue(axisName, out float v) ? v : 0;
        }
        public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()); }

        public static void Press(string name) { pressed.Add(name); }
        public static void Hold(string axisName, float value) { held[axisName] = value; }
        internal static void EndFrame() { pressed.Clear(); }
        internal static void Clear() { pressed.Clear(); held.Clear(); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here, while Unity lets code set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
        internal static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1024 by 768 screen, where Unity reports the real resolution.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>The host listens here to end itself.</summary>
        public static event Action quitting;

        /// <summary>
        /// Only writes the address to the log, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    /// <summary>Kept as "key, type, value" lines in a text file; the host may name the file.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
                foreach (string[] line in (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Select(l => l.Split('\t')))
                {
                    values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
                }
            }
            return values;
        }

        /// <summary>Reads the file again on next use, as a new start of the game does.</summary>
        public static void Reload() { values = null; }

        static T Get<T>(string key, T defaultValue) { return Values().TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values()[key] = value; }
        public static void SetFloat(string key, float value) { Values()[key] = value; }
        public static void SetString(string key, string value) { Values()[key] = value; }
        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static void Save()
        {
            File.WriteAllLines(path, Values().Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.txt beside the build.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can return 1.0.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sign(float f) { return f >= 0 ? 1 : -1; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    /// <summary>No Java machine here: Call returns what the maker gave for that method, and throws for any other.</summary>
    public class AndroidJavaObject
    {
        readonly IDictionary<string, object> answers;

        public AndroidJavaObject(IDictionary<string, object> answers) { this.answers = answers; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (!answers.TryGetValue(methodName, out object answer))
            {
                // Unity throws an AndroidJavaException here; this stub throws an
                // InvalidOperationException whose message merely starts with that name.
                throw new InvalidOperationException("AndroidJavaException: java.lang.NoSuchMethodError: " + methodName);
            }
            return (T)answer;
        }
    }
}
