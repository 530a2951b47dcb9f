// Stand-in for the Unity engine API (UnityEngine.Time): frame times advanced by EngineLoop.Step (the host's clock).
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTime, unscaled, realtime;
        private static float scale = 1f;

        public static float time => (float)scaledTime;
        public static double timeAsDouble => scaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set
            {
                // Only negative values are refused; Unity also refuses values above 100, which
                // this stub stores.
                if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                else scale = value;
            }
        }

        /// <summary>Host clock: unscaled seconds stepped so far; safe to read from any thread.</summary>
        public static float realtimeSinceStartup => (float)Volatile.Read(ref realtime);
        public static double realtimeSinceStartupAsDouble => Volatile.Read(ref realtime);

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // No cap here, unlike Unity, which limits deltaTime to maximumDeltaTime.
            deltaTime = dt * scale;
            scaledTime += deltaTime;
            unscaled += dt;
            Volatile.Write(ref realtime, realtime + dt);
        }

        internal static void Reset()
        {
            scaledTime = unscaled = 0;
            Volatile.Write(ref realtime, 0.0);
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }
}
