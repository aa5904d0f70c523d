// Stand-in for the Corgi Engine's LevelSelector (plain: loads the level it names).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class LevelSelector : MonoBehaviour
    {
        public string LevelName;

        public virtual void GoToLevel()
        {
            LevelManager.Instance.GotoLevel(LevelName);
        }
    }
}
