// Stand-in for the Unity engine (UnityEngine): plain Application (scene loading at the end of the frame,
// quit, URLs), Time (30 frames a second), PlayerPrefs (ints in a small text file) and Debug (lines to Host.Out).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>Done at the end of the frame: the scene objects go (except DontDestroyOnLoad ones) and the scene's builder runs.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.loading = true; }
        public static string loadedLevelName => Engine.levelName;
        public static bool isLoadingLevel => Engine.loading;
        public static void Quit()
        {
            if (Engine.quit) return;
            Engine.quit = true;
            Engine.Line("quit");
        }
        public static void OpenURL(string url) => Engine.Line("url: " + url);
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Time
    {
        /// <summary>Scaled seconds since the start.</summary>
        public static float time => Engine.time;
        /// <summary>timeScale / 30.</summary>
        public static float deltaTime => Engine.deltaTime;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0, value); }
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Engine.Line("log: " + Text(message));
        public static void LogWarning(object message) => Engine.Line("warning: " + Text(message));
        public static void LogError(object message) => Engine.Line("error: " + Text(message));
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Ints kept one "key=value" a line in $JOGO_PREFS, or jogo-prefs.txt in the current directory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        internal static void ResetState() => values = null;
        static string PathName()
        {
            string p = Environment.GetEnvironmentVariable("JOGO_PREFS");
            return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "jogo-prefs.txt") : p;
        }
        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            try
            {
                string p = PathName();
                if (File.Exists(p))
                    foreach (string line in File.ReadAllLines(p))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1).Trim(), out int v)) values[line.Substring(0, eq)] = v;
                    }
            }
            catch (IOException) { }
            return values;
        }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key ?? "", out int v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            Values()[key ?? ""] = value;
            try
            {
                var lines = new List<string>();
                foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
                File.WriteAllLines(PathName(), lines);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { Engine.Line("error: PlayerPrefs: " + e.Message); }
        }
    }
}
