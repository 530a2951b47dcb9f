// Stand-in for the Unity engine API (UnityEngine.Random): random numbers, seeded by UNITY_RANDOM_SEED when set.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object sync = new object();
        private static System.Random rng = Create();

        private static System.Random Create()
        {
            return int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out int s) ? new System.Random(s) : new System.Random();
        }

        /// <summary>Stand-in: re-reads UNITY_RANDOM_SEED (EngineLoop.Reset).</summary>
        internal static void Reseed() { lock (sync) rng = Create(); }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max)
        {
            double u;
            lock (sync) u = rng.Next() / (double)(int.MaxValue - 1);
            return (float)(min + u * (max - min));
        }

        /// <summary>Max exclusive.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            lock (sync) return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }
    }
}
