// Stand-in for the Unity engine (UnityEngine): Screen (a fixed 1920x1080 screen) and Resolution.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 320f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }
}
