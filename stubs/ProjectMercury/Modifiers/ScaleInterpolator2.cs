// Stands in for ProjectMercury's ScaleInterpolator2 (ProjectMercury particle library, not available here).
// Size (pixels) goes from InitialScale at release to FinalScale at the end of the particle's life.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class ScaleInterpolator2 : Modifier
    {
        public float InitialScale { get; set; }
        public float FinalScale { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Scale = MathHelper.Lerp(InitialScale, FinalScale, particle.Age);
        }
    }
}
