// Stand-in for the Unity engine (UnityEngine): Time, advanced by the frame loop (EngineHost.Frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        internal static bool inFixed;
        static float dt, udt;

        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float time { get { return (float)t; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            udt = EngineHost.FrameTime;
            // deltaTime is not capped here; Unity clamps it to Time.maximumDeltaTime.
            dt = udt * timeScale;
            t += dt;
            ut += udt;
        }
        internal static void Reset()
        {
            t = ut = 0; dt = udt = 0; inFixed = false;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }
}
