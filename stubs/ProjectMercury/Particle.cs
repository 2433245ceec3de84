// Part of the stand-in for ProjectMercury (ProjectMercury particle library, not available here):
// the state of one live particle, in screen/world pixels (2D, Y down).
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    internal struct Particle
    {
        /// <summary>Normalised age: 0 at release, 1 at the end of the emitter's Term.</summary>
        internal float Age;
        internal Vector2 Position;
        internal Vector2 Velocity;
        internal Vector3 Colour;
        internal float Opacity;
        /// <summary>Size in pixels.</summary>
        internal float Scale;
        /// <summary>Roll in radians.</summary>
        internal float Rotation;
    }
}
