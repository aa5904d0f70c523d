// Stand-in for the Unity engine's Time (plain, stepped by EngineLoop).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// dt is taken whole, with no cap, whereas Unity limits deltaTime to Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
