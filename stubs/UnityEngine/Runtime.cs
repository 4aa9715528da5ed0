// Stand-in for the Unity engine (UnityEngine): time, screen, application, log, saved settings,
// art from Resources, and the built-in components the scripts use. Nothing is drawn: what would be
// drawn is only held in these fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed sixtieth of a second here; Unity's deltaTime is the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time => (float)Engine.s_time;
        public static float timeSinceLevelLoad => (float)(Engine.s_time - Engine.s_levelStart);
    }

    /// <summary>The host's screen; the host may set it.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage { English, Japanese }

    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Every language but Japanese reads as English here, where Unity reports the device's own
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadLevel(int index) => Engine.RequestLoad(index);

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString(), "", LogType.Log);
        public static void LogError(object message) => Application.Log(message?.ToString(), Environment.StackTrace, LogType.Error);
        public static void LogException(Exception exception) =>
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
    }

    /// <summary>Saved in the file that UNITY_PLAYERPREFS names, else in the user's data folder.</summary>
    public static class PlayerPrefs
    {
        static string s_path;
        static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

        static string Path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CardGame", "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_path != Path)
                {
                    s_path = Path;
                    s_values.Clear();
                    if (File.Exists(s_path))
                        foreach (var line in File.ReadAllLines(s_path).Where(l => l.Contains('=')))
                            s_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            File.WriteAllLines(Path, Values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public class Sprite : Object { }

    /// <summary>The game's art: a PNG under Resources/ beside the built game.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = System.IO.Path.GetFileName(path) } : null;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material m_material;
        public Material material => m_material ?? (m_material = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
