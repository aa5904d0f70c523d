// Stand-in for the Rewired input asset: the scripts only import its namespace (they read input through InputManager).
namespace Rewired
{
}
