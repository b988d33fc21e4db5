// Stand-in for the Unity engine's Random (UnityEngine): seeded random numbers (seed 0 after Host.Reset, so runs repeat); not Unity's code.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        internal static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// min..max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
        }

        /// <summary>
        /// min..max-1 (max excluded); min when the two are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min == max ? min : min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }
    }
}
