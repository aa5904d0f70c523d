// Stand-in for the Unity engine's Random (plain pseudo-random numbers, seeded by InitState for repeatable tests).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random _random = new System.Random();
        const int Steps = 1 << 24;

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value => _random.Next(Steps + 1) / (float)Steps;

        /// <summary>A float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>An int in [minInclusive, maxExclusive); min itself when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            return minInclusive < maxExclusive
                ? _random.Next(minInclusive, maxExclusive)
                : maxExclusive + 1 + _random.Next(minInclusive - maxExclusive);
        }
    }
}
