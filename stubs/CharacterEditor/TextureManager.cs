// Stand-in for the character-editor kit's TextureManager (the character's texture per type and its shader).
using UnityEngine;

namespace CharacterEditor
{
    public class TextureManager : PartManager<TextureType, Texture2D>
    {
        public static TextureManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void OnNextTexture(TextureType[] types, TextureType[] clearTypes)
        {
            Step(types, 1, clearTypes);
        }

        public void OnPrevTexture(TextureType[] types, TextureType[] clearTypes)
        {
            Step(types, -1, clearTypes);
        }

        public void OnClear(TextureType[] types)
        {
            Set(types, -1);
        }

        /// <summary>Back to each type's first (default) texture.</summary>
        public void OnResetTexure(TextureType[] types)
        {
            Set(types, 0);
        }
    }
}
