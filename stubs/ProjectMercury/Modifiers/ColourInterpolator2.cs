// Stands in for ProjectMercury's ColourInterpolator2 (ProjectMercury particle library, not available here).
// Colour goes from InitialColour at release to FinalColour at the end of the particle's life.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class ColourInterpolator2 : Modifier
    {
        public Vector3 InitialColour { get; set; }
        public Vector3 FinalColour { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Colour = Vector3.Lerp(InitialColour, FinalColour, particle.Age);
        }
    }
}
