// Stand-in for the Unity engine: Application, Debug, Time, Screen, SystemInfo, PlayerPrefs,
// JsonUtility. Paths are set by the host (EngineHost.SetPaths); PlayerPrefs are kept in a file under
// persistentDataPath; Application.Quit asks the host to stop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Engine-wide statics kept in memory: logs go to EngineHost's writer and then to
    /// logMessageReceived, time moves only when the host advances it, and prefs reload from JSON
    /// whenever persistentDataPath changes.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static readonly string s_Base = Path.Combine(Path.GetTempPath(), "unity-standin");

        public static string dataPath { get; internal set; } = Path.Combine(s_Base, "Data");
        public static string persistentDataPath { get; internal set; } = Path.Combine(s_Base, "persistent");
        public static string streamingAssetsPath { get; internal set; } = Path.Combine(s_Base, "Data", "StreamingAssets");

        public static string version { get; internal set; } = "1.0.0";

        public static bool isFocused
        {
            // Always true here, whereas Unity reports whether the player window actually has
            // focus.
            get { return true; }
        }

        public static void Quit()
        {
            // This only raises a flag for the host to read, while Unity's player shuts itself
            // down.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        [ThreadStatic]
        private static bool t_InLogCallback;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb == null || t_InLogCallback || !EngineHost.OnMainThread)
            {
                return;
            }
            t_InLogCallback = true;
            try
            {
                cb(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                EngineHost.WriteLog("Exception in logMessageReceived: " + e);
            }
            finally
            {
                t_InLogCallback = false;
            }
        }

        internal static void ClearEvents()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, "");
        }

        public static void Log(object message, Object context)
        {
            // The context is ignored here; in Unity it picks the object the editor highlights for
            // the message.
            Write(LogType.Log, message, "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, "");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.WriteLog("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>Follows the host's frames, so runs driven by EngineHost.Frame are repeatable.</summary>
        public static float realtimeSinceStartup
        {
            // Unity's value is wall-clock time, which moves even when no frame runs.
            get { return unscaledTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults until SetScreenSize, while Unity reports the real window or
        /// display size.
        /// </summary>
        public static int width { get; internal set; } = 750;
        public static int height { get; internal set; } = 1334;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        private static string s_Id;

        /// <summary>Stable per machine: a hash of the machine id (or host name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    string seed = Environment.MachineName;
                    try
                    {
                        if (File.Exists("/etc/machine-id"))
                        {
                            seed = File.ReadAllText("/etc/machine-id").Trim();
                        }
                    }
                    catch (IOException)
                    {
                    }
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                    s_Id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_Id;
            }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
        }
    }

    /// <summary>Kept as JSON in persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;
        private static string s_File;

        private static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_Store;
            }
        }

        internal static void Forget()
        {
            s_Store = null;
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void Save()
        {
            Store data = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonSerializer.Serialize(data));
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            // Unity defers the disk write to an explicit Save or to quitting.
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Ints.Clear();
            Data.Strings.Clear();
            Save();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            // Public fields and public properties are read here, but private [SerializeField]
            // fields are not, unlike Unity's JsonUtility, which reads public and [SerializeField]
            // fields and ignores properties.
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }
}
