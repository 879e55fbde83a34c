// Stand-in for the Unity engine's assets and the components that show or play them: sprites,
// sounds, text assets, the animator, the camera, Resources, PlayerPrefs, JsonUtility and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A named blank placeholder for a picture.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A named blank placeholder for a sound.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 1;

        /// <summary>
        /// Returns the first active Camera regardless of tag; Unity's Camera.main needs an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault();
    }

    public class Animator : Behaviour
    {
        internal List<string> triggers = new List<string>();

        /// <summary>
        /// Triggers stay set until ResetTrigger; with no state machine here, nothing consumes them
        /// as a Unity transition would.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name)) triggers.Add(name);
        }

        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>
        /// Interpolates in straight lines between keys and ignores tangents; Unity's curves are
        /// cubic.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying && !mute) Console.WriteLine("music: " + clip.name);
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (!mute) Console.WriteLine("sound: " + sound.name);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Registers a prefab, built as an asset, under a path for Load.</summary>
        public static void Register(string path, Func<GameObject> build) => prefabs[path] = PlayerLoop.Prefab(build);

        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out var prefab))
                return prefab as T ?? prefab.GetComponent<T>();
            // Only text assets are read from disk; any other type that was not registered gives
            // null, where Unity loads it from the build.
            if (typeof(T) != typeof(TextAsset)) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var file = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Saved values, kept in a file next to the program so they outlive it.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Writes the whole file on every set; Unity holds changes in memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoop.LoadLater(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => PlayerLoop.LoadAsync(sceneName);
    }
}
