// Stands in for ProjectMercury's ColourInterpolator3 (ProjectMercury particle library, not available here).
// Colour goes from InitialColour to MedianColour by the Median age (0..1), then to FinalColour.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class ColourInterpolator3 : Modifier
    {
        public Vector3 InitialColour { get; set; }
        public float Median { get; set; }
        public Vector3 MedianColour { get; set; }
        public Vector3 FinalColour { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            if (particle.Age < Median)
            {
                particle.Colour = Vector3.Lerp(InitialColour, MedianColour, particle.Age / Median);
            }
            else
            {
                particle.Colour = Vector3.Lerp(MedianColour, FinalColour, (particle.Age - Median) / (1f - Median));
            }
        }
    }
}
