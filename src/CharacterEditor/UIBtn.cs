/*
 * Six thin button variants, each mapping a click to one TextureManager call and passing the types
 * and clearTypes they inherit.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CharacterEditor
{
    /// <summary>
    /// The three ChangeSkinMeshBtn subclasses override ChangeSkinTexture to clear, advance or step
    /// back the texture for their types. The clear variant passes only types.
    /// </summary>
    public class ClearSkinMeshBtn : ChangeSkinMeshBtn
    {
        protected override void ChangeSkinTexture()
        {
            TextureManager.Instance.OnClear(this.types);
        }
    }
    public class NextSkinMeshBtn : ChangeSkinMeshBtn
    {
        protected override void ChangeSkinTexture()
        {
            TextureManager.Instance.OnNextTexture(this.types, this.clearTypes);
        }
    }
    public class PrevSkinMeshBtn : ChangeSkinMeshBtn
    {
        protected override void ChangeSkinTexture()
        {
            TextureManager.Instance.OnPrevTexture(this.types, this.clearTypes);
        }
    }

    /// <summary>
    /// The three TextureTypeMaskSelector subclasses override OnClick instead. ClearTextureBtn calls
    /// the reset method rather than OnClear, again without clearTypes.
    /// </summary>
    public class ClearTextureBtn : TextureTypeMaskSelector
    {
        protected override void OnClick()
        {
            TextureManager.Instance.OnResetTexure(this.types);
        }
    }

    public class NextTextureBtn : TextureTypeMaskSelector
    {
        protected override void OnClick()
        {
            TextureManager.Instance.OnNextTexture(this.types, this.clearTypes);
        }
    }

    public class PrevTextureBtn : TextureTypeMaskSelector
    {
        protected override void OnClick()
        {
            TextureManager.Instance.OnPrevTexture(this.types, this.clearTypes);
        }
    }
}
