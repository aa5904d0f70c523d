// Stand-in for the Unity engine's UI Graphic and MaskableGraphic (the colour a UI element is drawn with).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
