// Stands in for ProjectMercury's Range (ProjectMercury particle library, not available here).
// Written from the game's calls: new Range(min, max) and an implicit conversion from a float.
namespace ProjectMercury
{
    /// <summary>A closed interval of floats from which release values are picked at random.</summary>
    public struct Range
    {
        internal float Min;
        internal float Max;

        public Range(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public static implicit operator Range(float value)
        {
            return new Range(value, value);
        }

        /// <summary>A uniformly random value within the interval.</summary>
        internal float Sample()
        {
            return Min + (Max - Min) * ParticleRandom.NextFloat();
        }
    }
}
