// Part of the stand-in for ProjectMercury (ProjectMercury particle library, not available here):
// the one random source the emitters share.
using System;

namespace ProjectMercury
{
    internal static class ParticleRandom
    {
        static readonly Random _random = new Random();

        /// <summary>A value in [0, 1).</summary>
        internal static float NextFloat()
        {
            return (float)_random.NextDouble();
        }
    }
}
