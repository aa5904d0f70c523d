// Stand-in for the Unity engine's SceneManagement: a scene is a builder registered in EngineLoop.Scenes.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        public static Scene GetActiveScene() => activeScene;
        public static void LoadScene(string sceneName) => EngineLoop.LoadScene(sceneName);
    }
}
