// The scene builders: each creates in code the objects that the engine's scene would hold.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Registers the menu scene, one trial scene per name of TrialNames (MenuScene.cs) and the two ending scenes (EndingScene.cs).</summary>
    public static void Register()
    {
        EngineLoop.Scenes["3DMenu"] = BuildMenu;
        foreach (var trial in TrialNames) EngineLoop.Scenes[trial] = () => BuildTrial(trial);
        foreach (string end in new[] { "End 1", "End 2" }) EngineLoop.Scenes[end] = () => BuildEnding(end);
    }
}
