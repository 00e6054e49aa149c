// Stand-in for UnityEngine (Unity engine): Debug, Application, PlayerPrefs, Screen, LayerMask, Random, ScriptableObject. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The context argument is ignored here, while Unity uses it to highlight the object in the
        /// editor console; the other context overloads do the same.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public static class Application
    {
        /// <summary>Records the URL in UnityHost.OpenedUrls and prints it (no browser here).</summary>
        public static void OpenURL(string url) { UnityHost.OpenedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>In memory for the process; UnityHost.Reset clears it.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { object v; return store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
        public static void DeleteAll() { store.Clear(); }
        /// <summary>
        /// Does nothing here, since nothing is written to disk, unlike Unity, which writes the
        /// prefs to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 1136 unless the host changes them, unlike Unity, which reports the real
        /// window or display size.
        /// </summary>
        internal static int w = 640, h = 1136;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
        public static string LayerToName(int layer) { string n; return UnityHost.layers.TryGetValue(layer, out n) ? n : ""; }
        public static int NameToLayer(string layerName)
        {
            foreach (var kv in UnityHost.layers) if (kv.Value == layerName) return kv.Key;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    /// <summary>Seeded (UnityHost.Reset reseeds with 0), so runs are repeatable.</summary>
    public static class Random
    {
        internal static System.Random rng = new System.Random(0);
        /// <summary>
        /// NextDouble never returns 1, so 1.0 cannot occur here, unlike Unity, whose value range
        /// includes 1.0.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
        public static void InitState(int seed) { rng = new System.Random(seed); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }
}
