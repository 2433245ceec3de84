// Part of the stand-in for ProjectMercury (ProjectMercury particle library, not available here):
// the details of one trigger that the controllers may change.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Controllers
{
    internal class TriggerContext
    {
        internal Vector3 Position;
        /// <summary>Z is the roll in radians added to the emitter's shape and the particles.</summary>
        internal Vector3 Rotation;
        internal int ReleaseQuantity;
        /// <summary>The time value passed to Trigger (the game passes the last frame's seconds).</summary>
        internal float Time;
    }
}
