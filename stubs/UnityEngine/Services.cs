// Plain stand-in for the Unity engine (see Engine.cs): the application, its saved preferences,
// resources, logging, camera, screen, sprites and sound. Art and sound are blank placeholders named by
// their path; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        static string dataPath;
        /// <summary>Where the game keeps its files; the environment variable PERSISTENT_DATA_PATH or
        /// the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.loaded = null; }
        }
        public static string version { get; set; } = "1.0";
        public static string identifier => "com.program.fight";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = 30;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        /// <summary>Into Player.log under persistentDataPath, as a player build does; errors also to stderr.</summary>
        static void write(string level, object message)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), level + message + Environment.NewLine);
            if (level != "") Console.Error.WriteLine(level + message);
        }
        public static void Log(object message) => write("", message);
        public static void LogWarning(object message) => write("", message);
        public static void LogError(object message) => write("Error: ", message);
        public static void LogException(Exception e) => write("Exception: ", e);
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on each change, so a
    /// second start sees them.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> loaded;
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> prefs
            => loaded ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        static void set(string key, string value) { prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        public static void DeleteAll() { prefs.Clear(); Save(); }
        public static void SetString(string key, string value) => set(key, value);
        public static void SetInt(string key, int value) => set(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0)
            => int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        /// <summary>A GameObject is a prefab that the host registered; a TextAsset is a file under the
        /// Resources folder shipped beside the game; anything else is a blank placeholder.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.Prefab(path) as T;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            }
            if (!placeholders.TryGetValue((typeof(T), path), out var o))
            {
                placeholders[(typeof(T), path)] = o = (Object)Activator.CreateInstance(typeof(T));
                o.name = path;
            }
            return (T)o;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Material material;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        /// <summary>Nothing is heard.</summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>Orthographic: the screen's centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = Screen.width / (float)Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }
}
