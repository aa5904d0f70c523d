// Stand-in for the Unity engine's UnityEngine.Rendering namespace: the scripts only import it.
namespace UnityEngine.Rendering
{
}
