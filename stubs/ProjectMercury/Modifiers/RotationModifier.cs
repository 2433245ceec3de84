// Stands in for ProjectMercury's RotationModifier (ProjectMercury particle library, not available here).
// Spins particles: RotationRate.Z is the roll in radians per second (X and Y have no meaning in 2D).
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class RotationModifier : Modifier
    {
        public Vector3 RotationRate { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Rotation += RotationRate.Z * elapsedSeconds;
        }
    }
}
