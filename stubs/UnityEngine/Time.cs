// Stands in for UnityEngine.Time (Unity 4): the clock of the frame loop; EngineLoop.Step advances it.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float s_time, s_unscaledTime, s_realtime, s_fixedTime, s_deltaTime, s_unscaledDeltaTime, s_levelLoadTime;
        internal static bool s_inFixed;
        static int s_frameCount;
        static float s_timeScale = 1f;

        internal static void BeginFrame(float unscaledDelta)
        {
            s_frameCount++;
            s_realtime += unscaledDelta;
            s_unscaledDeltaTime = unscaledDelta;
            s_unscaledTime += unscaledDelta;
            s_deltaTime = Mathf.Min(unscaledDelta, maximumDeltaTime) * s_timeScale;
            s_time += s_deltaTime;
        }

        public static float time { get { return s_inFixed ? s_fixedTime : s_time; } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        /// <summary>
        /// Gives this frame's scaled delta as it is, unlike Unity, which smooths it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float fixedTime { get { return s_fixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static int renderedFrameCount { get { return s_frameCount; } }
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }
        /// <summary>
        /// Kept but never read here, unlike Unity, where a value above zero fixes each frame's time
        /// step.
        /// </summary>
        public static int captureFramerate { get; set; }
    }
}
