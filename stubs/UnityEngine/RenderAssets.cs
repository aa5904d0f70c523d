// Stand-in for the Unity engine's render assets: Material, Shader, Texture, Texture2D, Sprite, Mesh, Font (plain data).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        Shader(string name) { this.name = name; }
        /// <summary>
        /// Always makes a new Shader with the given name, while Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _properties = new Dictionary<string, float>();

        public Material() { }
        public Material(Shader shader) { name = shader?.name ?? ""; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source._properties) _properties[p.Key] = p.Value;
        }

        public void SetFloat(string name, float value) => _properties[name] = value;
        public float GetFloat(string name) => _properties.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { name = texture?.name ?? "" };
    }

    public class Mesh : Object { }

    public class Font : Object
    {
        public Material material;
    }
}
