// Stands in for ProjectMercury's AbstractController (ProjectMercury particle library, not available here).
// A controller added to an emitter's Controllers runs on each trigger, before any particle is released,
// and may change where, how many and at what rotation particles are released.
namespace ProjectMercury.Controllers
{
    public abstract class AbstractController
    {
        internal abstract void Process(TriggerContext context);
    }
}
