// Stands in for ProjectMercury's CircleEmitter (ProjectMercury particle library, not available here).
// Particles start on the rim (Shell) or anywhere inside a circle of Radius pixels around the trigger
// position, and move outward from the centre (Radiate) or in any direction.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class CircleEmitter : Emitter
    {
        public float Radius { get; set; }
        public bool Shell { get; set; }
        public bool Radiate { get; set; }

        internal override void GenerateOffsetAndDirection(float rotation, out Vector2 offset, out Vector2 direction)
        {
            Vector2 outward = UnitAt(ParticleRandom.NextFloat() * MathHelper.TwoPi);
            float distance = Shell ? Radius : Radius * (float)Math.Sqrt(ParticleRandom.NextFloat());

            offset = outward * distance;
            direction = Radiate ? outward : UnitAt(ParticleRandom.NextFloat() * MathHelper.TwoPi);
        }
    }
}
