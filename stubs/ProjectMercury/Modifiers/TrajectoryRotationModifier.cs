// Stands in for ProjectMercury's TrajectoryRotationModifier (ProjectMercury particle library, not available here).
// Turns each particle to face the way it moves, plus RotationOffset radians.
using System;

namespace ProjectMercury.Modifiers
{
    public class TrajectoryRotationModifier : Modifier
    {
        public float RotationOffset { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Rotation = (float)Math.Atan2(particle.Velocity.Y, particle.Velocity.X) + RotationOffset;
        }
    }
}
