// Stands in for ProjectMercury's LinearGravityModifier (ProjectMercury particle library, not available here).
// Accelerates particles along GravityVector (screen space, Y down) by Strength pixels per second squared.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class LinearGravityModifier : Modifier
    {
        public Vector3 GravityVector { get; set; }
        public float Strength { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Velocity += new Vector2(GravityVector.X, GravityVector.Y) * (Strength * elapsedSeconds);
        }
    }
}
