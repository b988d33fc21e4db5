// Stand-in for the Unity engine's Time (UnityEngine): the simulated clock that Host.Frame advances, so runs repeat exactly; not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        internal static double clock;
        internal static double realClock;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// deltaTime eased over the frames (a fifth of the way each frame).
        /// </summary>
        public static float smoothDeltaTime { get; private set; }

        internal static int frameCount { get; private set; }

        public static float time
        {
            get
            {
                return (float)clock;
            }
        }

        /// <summary>
        /// Unscaled seconds of the frames run since Host.Reset (no wall clock).
        /// </summary>
        public static float realtimeSinceStartup
        {
            get
            {
                return (float)realClock;
            }
        }

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
            clock += deltaTime;
            realClock += delta;
        }

        internal static void Reset()
        {
            clock = realClock = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = smoothDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
