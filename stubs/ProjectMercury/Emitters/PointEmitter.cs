// Stands in for ProjectMercury's PointEmitter (ProjectMercury particle library, not available here).
// Particles start at the trigger position and move in any direction.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class PointEmitter : Emitter
    {
        internal override void GenerateOffsetAndDirection(float rotation, out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = UnitAt(ParticleRandom.NextFloat() * MathHelper.TwoPi);
        }
    }
}
