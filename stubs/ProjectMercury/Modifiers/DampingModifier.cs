// Stands in for ProjectMercury's DampingModifier (ProjectMercury particle library, not available here).
// Slows particles down in proportion to their speed; a negative coefficient speeds them up.
namespace ProjectMercury.Modifiers
{
    public class DampingModifier : Modifier
    {
        public float DampingCoefficient { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Velocity -= particle.Velocity * (DampingCoefficient * elapsedSeconds);
        }
    }
}
