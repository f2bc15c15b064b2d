// Stand-in for Unity's Time, Application, Screen, Debug, Handheld and PlayerPrefs (engine stub; not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class Time
{
    public const float frameTime = 1f / 60f;
    static float _timeScale = 1f;
    public static float deltaTime { get; private set; } = frameTime;
    public static float unscaledDeltaTime { get; private set; } = frameTime;
    public static float time { get; private set; }
    public static float unscaledTime { get; private set; }
    /// <summary>
    /// This is simulated time, the same as unscaledTime, unlike Unity's wall-clock time since
    /// launch.
    /// </summary>
    public static float realtimeSinceStartup => unscaledTime;
    public static float timeSinceLevelLoad => time - levelLoadTime;
    internal static float levelLoadTime;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }
    public static int frameCount => Engine.frameCount;
    /// <summary>
    /// Each frame adds exactly 1/60 second, scaled by timeScale for deltaTime, whatever real time
    /// passed, while Unity measures the real frame time.
    /// </summary>
    internal static void BeginFrame()
    {
        unscaledDeltaTime = frameTime;
        deltaTime = frameTime * _timeScale;
        unscaledTime += frameTime;
        time += deltaTime;
    }
    internal static void ResetState()
    {
        _timeScale = 1f; fixedDeltaTime = 0.02f; time = unscaledTime = levelLoadTime = 0;
        deltaTime = unscaledDeltaTime = frameTime;
    }
}

public enum RuntimePlatform
{
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
    LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
}

public static class Application
{
    /// <summary>IPhonePlayer; settable in the stand-in so tests can try other platforms.</summary>
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;
    /// <summary>
    /// This has no effect on the fixed step, unlike Unity, where it limits the frame rate.
    /// </summary>
    public static int targetFrameRate { get; set; } = -1;
    public static bool isEditor => false;
    public static bool isPlaying => true;
    /// <summary>
    /// This is a fixed string, while Unity returns the project's version setting.
    /// </summary>
    public static string version => "1.0";
    /// <summary>
    /// This is the working folder, unlike Unity's per-application data folder.
    /// </summary>
    public static string persistentDataPath => Environment.CurrentDirectory;
}

public static class Screen
{
    /// <summary>
    /// Width and height are settable, with a fixed portrait default, while in Unity they are
    /// read-only and come from the display.
    /// </summary>
    public static int width { get; set; } = 1080;
    public static int height { get; set; } = 1920;
}

public static class Debug
{
    /// <summary>Stand-in: where logs go (standard error by default).</summary>
    public static TextWriter logWriter = Console.Error;
    static void Write(string kind, object msg)
    {
        var s = msg?.ToString() ?? "Null";
        if (kind == "Error") Engine.errors.Add(s);
        try { logWriter?.WriteLine(kind == null ? s : kind + ": " + s); } catch (ObjectDisposedException) { }
    }
    public static void Log(object message) => Write(null, message);
    /// <summary>
    /// The context is ignored, while Unity uses it to highlight the object in the editor.
    /// </summary>
    public static void Log(object message, Object context) => Write(null, message);
    public static void LogWarning(object message) => Write("Warning", message);
    public static void LogWarning(object message, Object context) => Write("Warning", message);
    public static void LogError(object message) => Write("Error", message);
    public static void LogError(object message, Object context) => Write("Error", message);
    public static void LogException(Exception exception) => Write("Error", exception);
    public static void LogException(Exception exception, Object context) => Write("Error", exception);
    public static void Assert(bool condition) { if (!condition) Write("Error", "Assertion failed"); }
    public static void Assert(bool condition, object message) { if (!condition) Write("Error", "Assertion failed: " + message); }
}

public static class Handheld
{
    /// <summary>Stand-in: how many times Vibrate was called.</summary>
    public static int vibrateCount;
    public static void Vibrate() { vibrateCount++; Debug.Log("vibrate"); }
}

/// <summary>Kept in a text file: env var PLAYERPREFS_PATH, default PlayerPrefs.txt in the working folder. One "key\ttype\tvalue" a line.</summary>
public static class PlayerPrefs
{
    static Dictionary<string, object> data;
    static Dictionary<string, object> D { get { if (data == null) Load(); return data; } }
    /// <summary>Stand-in: the file used.</summary>
    public static string path
    {
        get { var p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"); return string.IsNullOrEmpty(p) ? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt") : p; }
    }
    static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
    static string Unesc(string s)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
            char c = s[++i];
            sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
        }
        return sb.ToString();
    }
    /// <summary>(Re)reads the file. Called at first use and by Engine.Reset.</summary>
    public static void Load()
    {
        data = new Dictionary<string, object>();
        try
        {
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                var k = Unesc(p[0]); var v = Unesc(p[2]);
                if (p[1] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) data[k] = i;
                else if (p[1] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) data[k] = f;
                else if (p[1] == "s") data[k] = v;
            }
        }
        catch (IOException e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
    }
    public static void Save()
    {
        var sb = new StringBuilder();
        foreach (var kv in D)
        {
            string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
            string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            sb.Append(Esc(kv.Key)).Append('\t').Append(t).Append('\t').Append(Esc(v)).Append('\n');
        }
        try
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }
        catch (IOException e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
    }
    /// <summary>
    /// This rewrites the whole file on every set, unlike Unity, which writes on Save or at quit.
    /// </summary>
    static void Set(string key, object v) { D[key] = v; Save(); }
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static bool HasKey(string key) => D.ContainsKey(key);
    public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
    public static void DeleteAll() { D.Clear(); Save(); }
}
