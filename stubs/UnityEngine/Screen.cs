// Stand-in for the Unity engine's Screen and Resolution (a plain display: a few common modes, the current one settable).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Six fixed 60 Hz modes, unlike Unity, which lists what the display supports;
        /// SetResolution below also ignores fullscreen.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1024, height = 768, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 },
        };

        public static Resolution currentResolution { get; private set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static void SetResolution(int width, int height, bool fullscreen) =>
            currentResolution = new Resolution { width = width, height = height, refreshRate = 60 };
    }
}
