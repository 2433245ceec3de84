// Stands in for ProjectMercury's ColourRange (ProjectMercury particle library, not available here).
// Written from the game's calls: Red/Green/Blue ranges (0..1) and an implicit conversion from a Vector3 colour.
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    public struct ColourRange
    {
        public Range Red { get; set; }
        public Range Green { get; set; }
        public Range Blue { get; set; }

        public static implicit operator ColourRange(Vector3 colour)
        {
            return new ColourRange { Red = colour.X, Green = colour.Y, Blue = colour.Z };
        }

        /// <summary>A random colour within the three ranges.</summary>
        internal Vector3 Sample()
        {
            return new Vector3(Red.Sample(), Green.Sample(), Blue.Sample());
        }
    }
}
