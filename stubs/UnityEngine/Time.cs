// Stand-in for UnityEngine.Time (Unity engine): clocks advanced by the host's fixed frame step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, unscaled;   // scaled and unscaled seconds since the world began

        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)unscaled;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            t += deltaTime;
            unscaled += step;
        }

        internal static void Reset()
        {
            t = unscaled = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
