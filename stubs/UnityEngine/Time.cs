// Engine stand-in: Time with a fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 1/30 s here, unlike Unity's measured frame time.
        /// </summary>
        private const float Step = 1f / 30f;

        public static float time { get; private set; }

        public static float deltaTime
        {
            get { return Step * timeScale; }
        }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            time += Step * timeScale;
            realtimeSinceStartup += Step;
        }

        internal static void Reset()
        {
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
