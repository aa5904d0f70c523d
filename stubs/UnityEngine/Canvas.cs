// Stand-in for the Unity engine's Canvas (render mode and sorting layer, kept as data).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public string sortingLayerName = "Default";
    }
}
