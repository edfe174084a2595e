// Part of the plain stand-in of the Unity engine, written from the game's callers: settings, app, input, log, assets, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, object> values;

        /// <summary>The file the values are kept in (host setting).</summary>
        public static string FilePath
        {
            get { return path; }
            set { lock (typeof(PlayerPrefs)) { path = value; values = null; } }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                    {
                        foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                        {
                            values[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                        }
                    }
                }
                return values;
            }
        }

        static object Get(string key) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out object v) ? v : null; }

        static void Set(string key, object value)
        {
            lock (typeof(PlayerPrefs))
            {
                if (value == null) Values.Remove(key); else Values[key] = value;
                // Every change is written to the file at once, whereas Unity keeps changes in
                // memory until Save or the app quits.
                Save();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key) is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) as string ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void DeleteKey(string key) { Set(key, null); }

        public static void DeleteAll()
        {
            lock (typeof(PlayerPrefs))
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (typeof(PlayerPrefs)) File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>
        /// The host may set this, and it starts as Android. Unity's Application.platform is
        /// read-only and reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string bundleIdentifier { get; set; } = "";
        /// <summary>Every URL the game opened (host side).</summary>
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Only logs and records the URL, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            openedURLs.Add(url);
        }

        /// <summary>
        /// Only broadcasts OnApplicationQuit and raises quitRequested, so frames keep running until
        /// the host stops them. Unity's player shuts down instead.
        /// </summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.quitRequested = true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString()); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public void RequestCharactersInTexture(string characters) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
