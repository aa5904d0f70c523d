// Stand-in for the Unity engine's UnityEngine.Serialization namespace: the scripts only import it.
namespace UnityEngine.Serialization
{
}
