// Stands in for ProjectMercury's modifier base class (ProjectMercury particle library, not available here).
// A modifier changes every live particle of its emitter on each update, after the particle has aged and moved.
namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        internal abstract void Process(float elapsedSeconds, ref Particle particle);
    }
}
