// Stand-in for the Unity engine's CanvasGroup (the alpha of a UI group, kept as data).
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
