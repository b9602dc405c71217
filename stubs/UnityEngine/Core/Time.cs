// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// Time: driven by EngineLoop.Step, which advances it by a fixed step each frame.
namespace UnityEngine
{
    /// <summary>
    /// Frame clock moved by Advance; realtimeSinceStartup sums the given steps and smoothDeltaTime
    /// equals deltaTime, unlike Unity, which reads the wall clock and smooths the frame time.
    /// </summary>
    public static class Time
    {
        private static float s_TimeScale = 1f;
        private static float s_Unscaled;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float unscaledDeltaTime { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return s_Unscaled; }
        }

        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineLoop.FixedDeltaTime; }
            set { EngineLoop.FixedDeltaTime = value; }
        }

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            s_Unscaled = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }

        internal static void Advance(float step)
        {
            frameCount++;
            s_Unscaled += step;
            unscaledDeltaTime = step;
            deltaTime = step * s_TimeScale;
            time += deltaTime;
        }
    }
}
