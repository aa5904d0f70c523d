// Stand-in for the Unity engine's UI Selectable, the base of the controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
    }
}
