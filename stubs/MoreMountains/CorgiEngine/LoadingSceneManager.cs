// Stand-in for the Corgi Engine LoadingSceneManager (loads the requested scene).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    public class LoadingSceneManager : MonoBehaviour
    {
        public static void LoadScene(string sceneToLoad)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
