// Stand-in for the Unity engine's Application, PlayerPrefs, Resources and TextAsset (plain, runs the scripts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else game-data under the user's local application data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isPlaying => true;
        public static string LastOpenedURL { get; private set; }
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("OpenURL: " + url); }
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values => _values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        internal static void Reload() => _values = null;
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text ?? "");
    }

    /// <summary>Reads Resources/ under the repository's src/ folder (where Game.csproj was built); art is a blank placeholder file there.</summary>
    public static class Resources
    {
        static string Root => Path.Combine(typeof(Resources).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "RepositoryRoot").Value, "src", "Resources");

        static Object Make(Type type, string file)
        {
            var asset = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(TextAsset) : type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            if (asset is TextAsset text) text.text = File.ReadAllText(file);
            return asset;
        }

        static IEnumerable<string> Files(string path) =>
            Directory.Exists(Path.Combine(Root, path)) ? Directory.GetFiles(Path.Combine(Root, path)).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path)), file = Path.GetFileName(path);
            string match = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
            return match == null ? null : Make(type, match);
        }
        public static T[] LoadAll<T>(string path) where T : Object => Files(path).Select(f => (T)Make(typeof(T), f)).ToArray();
    }
}
