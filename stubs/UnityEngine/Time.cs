// Stand-in for UnityEngine.Time (engine): simulated time, advanced by one fixed step each frame so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double Now, UnscaledNow;

        public static float time { get { return (float)Now; } }
        /// <summary>
        /// Not reset on scene load here, unlike Unity's timeSinceLevelLoad.
        /// </summary>
        public static float timeSinceLevelLoad { get { return (float)Now; } }
        public static float fixedTime { get { return (float)Now; } }
        public static float unscaledTime { get { return (float)UnscaledNow; } }
        /// <summary>
        /// Simulated here, like unscaledTime; Unity's realtimeSinceStartup is wall-clock time since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)UnscaledNow; } }
        public static double timeAsDouble { get { return Now; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = fixedDeltaTime;
            deltaTime = fixedDeltaTime * timeScale;
            Now += deltaTime;
            UnscaledNow += fixedDeltaTime;
        }

        internal static void ResetClock()
        {
            Now = UnscaledNow = 0; frameCount = 0; deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
