// Stands in for ProjectMercury's TriggerOffsetController (ProjectMercury particle library, not available here).
// Moves each trigger position by TriggerOffset (pixels).
using Microsoft.Xna.Framework;

namespace ProjectMercury.Controllers
{
    public class TriggerOffsetController : AbstractController
    {
        public Vector3 TriggerOffset { get; set; }

        internal override void Process(TriggerContext context)
        {
            context.Position += TriggerOffset;
        }
    }
}
