using System;

namespace GP.Helpers
{
    /// <summary>
    /// One shared random number source for the game.
    /// </summary>
    public static class RandomHelper
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// Random float from 0 (inclusive) to 1 (exclusive).
        /// </summary>
        public static float NextFloat()
        {
            return (float)_random.NextDouble();
        }

        /// <summary>
        /// Random float from min to max.
        /// </summary>
        public static float NextFloat(float min, float max)
        {
            // Scales a 0-to-1 draw into the range: min 2, max 6 and a draw of 0.25 give 3.
            return min + (float)_random.NextDouble() * (max - min);
        }

        public static bool NextBool()
        {
            // Next(2) yields 0 or 1, so true comes up about half the time.
            return _random.Next(2) == 0;
        }

        /// <summary>
        /// Random int from min (inclusive) to max (exclusive).
        /// </summary>
        public static int NextInt(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
