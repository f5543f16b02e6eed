// Stand-in for UnityEngine.Random (Unity engine math), written from the project's calls.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Random, this stub has no InitState or state, so its sequence cannot be
    /// seeded, saved or restored.
    /// </summary>
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static float value => rng.Next(0x800000 + 1) / (float)0x800000;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive) return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
            return minInclusive;
        }
    }
}
