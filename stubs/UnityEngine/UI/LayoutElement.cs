// Stand-in for the Unity engine's UI LayoutElement (whether layout groups skip it).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
    }
}
