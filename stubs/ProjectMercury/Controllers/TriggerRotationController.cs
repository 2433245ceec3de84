// Stands in for ProjectMercury's TriggerRotationController (ProjectMercury particle library, not available here).
// Adds TriggerRotation to each trigger's rotation; in 2D only Z (roll, radians) has an effect.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Controllers
{
    public class TriggerRotationController : AbstractController
    {
        public Vector3 TriggerRotation { get; set; }

        internal override void Process(TriggerContext context)
        {
            context.Rotation += TriggerRotation;
        }
    }
}
