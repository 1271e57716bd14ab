// Stand-in for UnityEngine's static services: Time, Application, Debug, Input, Random, Mathf, Resources and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every frame lasts exactly 1/30 s of game time here, whereas Unity measures deltaTime and
    /// time from real frame durations.
    /// </summary>
    public static class Time
    {
        internal const float step = 1f / 30f;
        internal static double t;
        public static float timeScale = 1f;
        public static float deltaTime => step * timeScale;
        public static float time => (float)t;
        internal static void Advance() => t += step * timeScale;
        internal static void ResetTime() { t = 0; timeScale = 1f; }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived, logMessageReceivedThreaded;
        public static int targetFrameRate = -1;
        /// <summary>
        /// Gives the process's working directory, where Unity gives the project's Assets folder or
        /// the player's data folder.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory();
        /// <summary>
        /// Quit and OpenURL only set a flag or log a line here, where Unity closes the player or
        /// opens a browser.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        [ThreadStatic] static bool raising;
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (raising) return;
            raising = true;
            try
            {
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception ex) { Engine.errors.Add(ex); Console.WriteLine("Exception in log handler: " + ex); }
            finally { raising = false; }
        }
        internal static void ClearHandlers() { logMessageReceived = null; logMessageReceivedThreaded = null; }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(LogType type, string message, string stack)
        {
            lock (gate) Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.Raise(message, stack, type);
        }
        static string S(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Write(LogType.Log, S(message), "");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, S(message), Environment.StackTrace);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> now = new HashSet<KeyCode>();
        internal static void BeginFrame() { now.Clear(); now.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() => now.Clear();
        public static bool GetKeyUp(KeyCode key) => now.Contains(key);
    }

    public static class Random
    {
        static System.Random r = new System.Random();
        public static void InitState(int seed) => r = new System.Random(seed);
        internal static void Reseed() => r = new System.Random();
        public static int Range(int min, int max) => max > min ? r.Next(min, max) : max < min ? r.Next(max + 1, min + 1) : min;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(r.Next(0, 16777217) / 16777216.0);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Abs(float f) => Math.Abs(f);
    }

    public static partial class Resources
    {
        /// <summary>
        /// Assets come only from Register calls, unlike Unity, which loads from the project's
        /// Resources folders.
        /// </summary>
        static readonly List<(string path, Object asset)> registry = new List<(string, Object)>();

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g) Engine.MarkAsset(g);
            else if (asset is Component c) Engine.MarkAsset(c.gameObject);
            registry.Add((path.Trim('/'), asset));
        }
        internal static void Clear() => registry.Clear();

        static Object As(Object asset, Type type) =>
            type.IsInstanceOfType(asset) ? asset : asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = path.Trim('/');
            return registry.Where(e => path == "" || e.path == path || e.path.StartsWith(path + "/")).Select(e => As(e.asset, type)).Where(o => o != null).ToArray();
        }
        /// <summary>
        /// Unloads nothing and returns a fresh AsyncOperation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text is dropped, unlike Unity's, which keeps it in a header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
