// Stands in for ProjectMercury's ConeEmitter (ProjectMercury particle library, not available here).
// Particles start at the trigger position and move within ConeAngle (radians) centred on Direction
// (radians, screen space with Y down: 3*Pi/2 is straight up).
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class ConeEmitter : Emitter
    {
        public float Direction { get; set; }
        public float ConeAngle { get; set; }

        internal override void GenerateOffsetAndDirection(float rotation, out Vector2 offset, out Vector2 direction)
        {
            float spread = (ParticleRandom.NextFloat() - 0.5f) * ConeAngle;

            offset = Vector2.Zero;
            direction = UnitAt(Direction + rotation + spread);
        }
    }
}
