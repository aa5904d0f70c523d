// Stand-in for the Unity engine's EventSystem: only the current one, which pointer events name.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }
    }
}
