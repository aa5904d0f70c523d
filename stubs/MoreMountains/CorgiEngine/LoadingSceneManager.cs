// Stand-in for the Corgi Engine LoadingSceneManager (loads the requested scene).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    public class LoadingSceneManager : MonoBehaviour
    {
        public static string SceneToLoad;

        public static void LoadScene(string sceneToLoad)
        {
            SceneToLoad = sceneToLoad;
            Time.timeScale = 1f;
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
