/*
 * Stand-ins for Unity's runtime services: Time, Input, Screen, Application, Resources, Debug,
 * QualitySettings, SystemInfo, WWW and the inspector attributes. Settings come from environment
 * variables: UNITY_PERSISTENT_DATA_PATH (where persistentDataPath is), UNITY_DEBUG_BUILD (1 makes
 * Debug.isDebugBuild true), UNITY_LOG (1 prints Debug.Log lines on standard error).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static float timeField, unscaledTimeField, deltaField, unscaledDeltaField;
        internal static float timeScaleField = 1f;
        internal static int frame;

        public static float time { get { return timeField; } }
        public static float deltaTime { get { return deltaField; } }
        public static float unscaledDeltaTime { get { return unscaledDeltaField; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return timeScaleField; }
            set { timeScaleField = value; }
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The first touch, as Unity reports it through the mouse: its position, and the frames it begins and ends in.</summary>
        internal static bool touchDown, touchUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touchDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touchUp; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
    }

    public static class Application
    {
        internal static string levelName = "";
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();

        public static string loadedLevelName { get { return levelName; } }
        public static void LoadLevel(int index) { World.pendingLevel = index; }
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }

        /// <summary>As on a device, a relative name goes to persistentDataPath; nothing is drawn, so the PNG file is empty.</summary>
        public static void CaptureScreenshot(string filename) { File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]); }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Assets/Resources: a text file as a TextAsset, any other file as a named placeholder
        /// of the asked type; a missing asset is null, as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                Object asset;
                if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
                else asset = Placeholders.Get(typeof(T), Path.GetFileName(path));
                asset.name = Path.GetFileName(path);
                return asset as T;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { string v = Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD"); return v == "1" || v == "true"; }
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }

        public static void LogException(Exception e)
        {
            Host.exceptions.Add(e);
            Write("Exception", e);
        }

        private static void Write(string kind, object message)
        {
            string line = kind + ": " + message;
            Host.log.Add(line);
            if (kind != "Log" || Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.Error.WriteLine(line);
        }
    }

    public static class QualitySettings
    {
        private static int level = 2;
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    /// <summary>
    /// A real HTTP GET through the proxy that http_proxy names (read when the request starts), so
    /// a test can answer it on this machine. A coroutine that yields it resumes once it is done.
    /// </summary>
    public sealed class WWW : YieldInstruction
    {
        private readonly Task task;
        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url)
        {
            this.url = url;
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }

        internal void WaitUntilDone() { task.Wait(TimeSpan.FromSeconds(15)); }
    }

    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
