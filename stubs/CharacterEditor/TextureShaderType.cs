// Stand-in for the character-editor kit's part and shader kinds.
using System;
using UnityEngine;

namespace CharacterEditor
{
    public enum TextureShaderType { Standard, Unlit, Mobile }

    public enum TextureType { Skin, Eyes, Hair, Beard, Head, Torso, Pants, Shoes, Gloves }

    public enum MeshType { Hair, Beard, Helm, Torso, Legs, Hands }

    /// <summary>The character's material for one shader.</summary>
    [Serializable]
    public class ShaderMaterial
    {
        public TextureShaderType shader;
        public Material material;
    }
}
