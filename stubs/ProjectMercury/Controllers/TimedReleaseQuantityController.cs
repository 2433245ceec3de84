// Stands in for ProjectMercury's TimedReleaseQuantityController (ProjectMercury particle library, not available here).
// Limits the release to a rate: the emitter's ReleaseQuantity becomes particles per second, scaled by the
// time passed to each trigger; fractions carry over to the next trigger.
namespace ProjectMercury.Controllers
{
    public class TimedReleaseQuantityController : AbstractController
    {
        float _carry;

        internal override void Process(TriggerContext context)
        {
            float quantity = context.ReleaseQuantity * context.Time + _carry;
            int whole = (int)quantity;
            _carry = quantity - whole;
            context.ReleaseQuantity = whole;
        }
    }
}
