// Stand-in for the character-editor kit's SaveManager (named characters as JSON files in the persistent data folder).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace CharacterEditor
{
    public class SaveManager : MonoBehaviour
    {
        /// <summary>What a saved character holds.</summary>
        public class CharacterSave
        {
            public TextureShaderType Shader;
            public Dictionary<string, int> Textures;
            public Dictionary<string, int> Meshes;
        }

        public static SaveManager Instance;

        public static string SaveFolder => Path.Combine(Application.persistentDataPath, "CharacterEditor", "Saves");
        public static string PrefabFolder => Path.Combine(Application.persistentDataPath, "CharacterEditor", "Prefabs");

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>The names of the saved characters, sorted.</summary>
        public static string[] SaveNames()
        {
            if (!Directory.Exists(SaveFolder))
                return new string[0];
            return Directory.GetFiles(SaveFolder, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
        }

        public void OnSaveClick(string saveName)
        {
            Save(Path.Combine(SaveFolder, saveName + ".json"));
        }

        public void OnLoadClick(string saveName)
        {
            string path = Path.Combine(SaveFolder, saveName + ".json");
            if (!File.Exists(path))
            {
                Debug.LogWarning("No saved character named " + saveName);
                return;
            }
            CharacterSave save = JsonConvert.DeserializeObject<CharacterSave>(File.ReadAllText(path));
            TextureManager.Instance.SetSelection(save.Textures);
            TextureManager.Instance.SetShader(save.Shader);
            MeshManager.Instance.SetSelection(save.Meshes);
            MeshManager.Instance.SetShader(save.Shader);
        }

        /// <summary>Keeps the current character as the next numbered prefab.</summary>
        public void OnSavePrefabClick()
        {
            int n = Directory.Exists(PrefabFolder) ? Directory.GetFiles(PrefabFolder).Length : 0;
            Save(Path.Combine(PrefabFolder, "Character " + (n + 1) + ".json"));
        }

        private void Save(string path)
        {
            var save = new CharacterSave
            {
                Shader = TextureManager.Instance.Shader,
                Textures = TextureManager.Instance.GetSelection(),
                Meshes = MeshManager.Instance.GetSelection(),
            };
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(save, Formatting.Indented));
        }
    }
}
