// Stand-in for the Unity engine's CanvasGroup (alpha and interaction flags of a UI group, kept as data).
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
