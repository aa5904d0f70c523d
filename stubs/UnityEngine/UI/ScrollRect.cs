// Stand-in for the Unity engine's UI ScrollRect (its vertical scroll position: 1 is the top, 0 the bottom).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
