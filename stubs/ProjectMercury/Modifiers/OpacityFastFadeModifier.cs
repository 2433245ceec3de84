// Stands in for ProjectMercury's OpacityFastFadeModifier (ProjectMercury particle library, not available here).
// Opacity falls in a straight line from InitialOpacity at release to nothing at the end of the particle's life.
namespace ProjectMercury.Modifiers
{
    public class OpacityFastFadeModifier : Modifier
    {
        public float InitialOpacity { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            particle.Opacity = InitialOpacity * (1f - particle.Age);
        }
    }
}
