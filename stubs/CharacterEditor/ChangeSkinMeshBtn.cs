// Stand-in for the character-editor kit's button bases: a click runs the subclass's change.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    public abstract class ChangeSkinMeshBtn : MonoBehaviour, IPointerClickHandler
    {
        public TextureType[] types = new TextureType[0];
        /// <summary>Types cleared when the texture is stepped.</summary>
        public TextureType[] clearTypes = new TextureType[0];

        public void OnPointerClick(PointerEventData eventData)
        {
            ChangeSkinTexture();
        }

        protected abstract void ChangeSkinTexture();
    }

    /// <summary>The same button, whose click runs OnClick.</summary>
    public abstract class TextureTypeMaskSelector : ChangeSkinMeshBtn
    {
        protected override void ChangeSkinTexture()
        {
            OnClick();
        }

        protected abstract void OnClick();
    }
}
