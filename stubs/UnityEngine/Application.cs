// Stand-in for UnityEngine's application services: Application, QualitySettings, RuntimePlatform,
// Debug, Input and KeyCode, PlayerPrefs (kept in a file in GAME_DATA_DIR) and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        internal static void reset() { targetFrameRate = -1; }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        // The folder of the device's files: GAME_DATA_DIR, or a folder in the system's temp folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "driving-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { A, D, S, W }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static void reset() { held.Clear(); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        // The host's way in for the keyboard.
        public static void setKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static bool dirty;
        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void load()
        {
            dirty = false;
            values = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
        }

        internal static void flush() { if (dirty) Save(); }

        public static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            dirty = false;
        }

        static void set(string key, string value) { values[key] = value; dirty = true; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetString(string key, string value) { set(key, "s" + value); }
        public static void SetInt(string key, int value) { set(key, "i" + value); }
        public static void SetFloat(string key, float value) { set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out string v) && v[0] == 'f'
                ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string menuName;
        public string fileName;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only named by a using directive of the game's; nothing of it is called.
    public interface ILocalUser { }
}
