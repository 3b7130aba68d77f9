// Stand-in for the game engine's runtime services (UnityEngine): time, input, logging, the
// application, random numbers, animation curves and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float unscaledDeltaTime = 0.02f;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>
        /// The frame's scaled step; inside FixedUpdate, the fixed step.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : unscaledDeltaTime * timeScale;
    }

    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// True during the frame in which the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier = "com.example.flipman";

        /// <summary>
        /// No browser or store runs here: the URL is printed and kept for the host.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastURL = url;
            Console.WriteLine("OpenURL: " + url);
        }

        public static string lastURL;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        /// <summary>
        /// An int from min up to but not including max.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>
        /// Linear between keys, held flat before the first and after the last.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }

            if (time <= keys[0].time)
            {
                return keys[0].value;
            }

            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }

            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// Saved values by key, each an int, float or string, written through to a file so they
    /// survive a restart. A value read as another type, or a missing key, gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string path = Path.Combine(Path.GetTempPath(), "flipman-playerprefs.json");

        internal static void Open(string file)
        {
            path = file ?? path;
            values = new Dictionary<string, object>();
            if (File.Exists(path))
            {
                foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                {
                    string text = pair.Value.GetString();
                    values[pair.Key] = text[0] == 'i' ? int.Parse(text.Substring(1), CultureInfo.InvariantCulture)
                        : text[0] == 'f' ? float.Parse(text.Substring(1), CultureInfo.InvariantCulture)
                        : (object)text.Substring(1);
                }
            }
        }

        private static void Save()
        {
            Dictionary<string, string> typed = values.ToDictionary(p => p.Key, p => p.Value switch
            {
                int i => "i" + i.ToString(CultureInfo.InvariantCulture),
                float f => "f" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "s" + p.Value
            });
            File.WriteAllText(path, JsonSerializer.Serialize(typed));
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }
}
