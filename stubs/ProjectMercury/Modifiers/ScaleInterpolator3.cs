// Stands in for ProjectMercury's ScaleInterpolator3 (ProjectMercury particle library, not available here).
// Size (pixels) goes from InitialScale to MedianScale by the Median age (0..1), then to FinalScale.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class ScaleInterpolator3 : Modifier
    {
        public float InitialScale { get; set; }
        public float Median { get; set; }
        public float MedianScale { get; set; }
        public float FinalScale { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            if (particle.Age < Median)
            {
                particle.Scale = MathHelper.Lerp(InitialScale, MedianScale, particle.Age / Median);
            }
            else
            {
                particle.Scale = MathHelper.Lerp(MedianScale, FinalScale, (particle.Age - Median) / (1f - Median));
            }
        }
    }
}
