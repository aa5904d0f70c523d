// Stand-in for the character-editor kit's part and shader kinds.
using System;
using UnityEngine;

namespace CharacterEditor
{
    public enum TextureShaderType { Standard, Unlit }

    public enum TextureType { Skin, Hair }

    public enum MeshType { Hair }

    /// <summary>The character's material for one shader.</summary>
    [Serializable]
    public class ShaderMaterial
    {
        public TextureShaderType shader;
        public Material material;
    }
}
