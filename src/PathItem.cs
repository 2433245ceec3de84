using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// A line of points placed on a level layer; Position is its first point.
    /// </summary>
    public class PathItem : Item
    {
        /// <summary>
        /// Absolute points; the first one is the same as Position.
        /// </summary>
        public Vector2[] WorldPoints { get; set; }

        // the points relative to Position
        public Vector2[] LocalPoints { get; set; }

        public Color LineColor { get; set; }
    }
}
