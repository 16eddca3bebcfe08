// Stand-in for the Unity engine's static services (not Unity's code): PlayerPrefs kept in PlayerPrefs.json in the
// working folder, JsonUtility handed on to System.Text.Json, and the input, time, maths, log and URL calls.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.json";
        static Prefs prefs;

        class Prefs
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Prefs Stored => prefs ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Prefs>(System.IO.File.ReadAllText(File), JsonUtility.Options)
            : new Prefs();

        static void Write() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Stored, JsonUtility.Options));

        public static bool HasKey(string key) => Stored.Ints.ContainsKey(key) || Stored.Strings.ContainsKey(key);
        public static int GetInt(string key) => Stored.Ints.GetValueOrDefault(key);
        public static string GetString(string key) => Stored.Strings.GetValueOrDefault(key, "");

        /// <summary>
        /// Each set writes the file at once, where Unity saves on PlayerPrefs.Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Stored.Ints[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Stored.Strings[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            prefs = new Prefs();
            Write();
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// IncludeFields adds public fields to public properties, while Unity's JsonUtility takes
        /// public and SerializeField fields and no properties.
        /// </summary>
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Input
    {
        // Set by the host while the screen is pressed.
        public static bool anyKey { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Round(float f) => System.MathF.Round(f);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// This only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => System.Console.WriteLine("Open URL: " + url);
    }
}
