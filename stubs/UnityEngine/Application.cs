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
        public static string LastOpenedURL { get; private set; }
        /// <summary>
        /// Only records and logs the URL, while Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets a flag for the loop, while Unity closes the player.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values => _values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        internal static void Reload() => _values = null;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads Resources/ under the repository's src/ folder (where Game.csproj was built); art is a blank placeholder file there.</summary>
    public static class Resources
    {
        static string Root => Path.Combine(typeof(Resources).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "RepositoryRoot").Value, "src", "Resources");

        static T Make<T>(string file) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileNameWithoutExtension(file);
            if (asset is TextAsset text) text.text = File.ReadAllText(file);
            return asset;
        }

        static IEnumerable<string> Files(string path) =>
            Directory.Exists(Path.Combine(Root, path)) ? Directory.GetFiles(Path.Combine(Root, path)).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();

        public static T Load<T>(string path) where T : Object
        {
            string match = Files(Path.GetDirectoryName(path)).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return match == null ? null : Make<T>(match);
        }
        /// <summary>
        /// Makes a T of every file directly in that folder, whatever its content, while Unity's
        /// LoadAll&lt;T&gt; returns only assets of type T.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => Files(path).Select(Make<T>).ToArray();
    }
}
