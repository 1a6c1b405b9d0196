// Stand-in for the Unity engine: value types, logging, prefs, scenes and the asset-menu attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r * (1 - t) + b.r * t, a.g * (1 - t) + b.g * t, a.b * (1 - t) + b.b * t, a.a * (1 - t) + b.a * t);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to the console, which the tests redirect to read back, unlike Unity,
            // which writes to its own log.
            Console.WriteLine(message);
        }
    }

    // Kept in memory; Save writes them to a file that the next run reads.
    public static class PlayerPrefs
    {
        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static readonly Dictionary<string, string> prefs = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        public static void SetString(string key, string value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.GetValueOrDefault(key, defaultValue);
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(prefs));
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not written: the current one is unloaded, all but what DontDestroyOnLoad keeps.
        public static void LoadScene(string sceneName)
        {
            Debug.Log("Scene loaded: " + sceneName);
            // The unload happens at once, unlike Unity, whose LoadScene completes on the next
            // frame.
            foreach (GameObject go in GameObject.live.Where(go => go.transform.parent == null && !go.keptOnLoad).ToArray())
                Object.Destroy(go);
        }
    }
}
