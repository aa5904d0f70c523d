// The start: does the engine's part. Registers the scene builders, loads the menu scene and steps
// frames until the game quits or the frame limit (first argument, default 600) passes.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        EngineLoop.CatchErrors = true;
        Scenes.Register();
        SceneManager.LoadScene("3DMenu");
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++) EngineLoop.Step();
        Debug.Log("Host: stopped after " + Time.frameCount + " frames in scene " + SceneManager.GetActiveScene().name);
        return 0;
    }
}
