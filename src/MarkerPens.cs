using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// The shared thick pens (outlines of ground, waypoints, marker areas).
    /// </summary>
    public class MarkerPens
    {
        /// <summary>
        /// All three pens share this thickness.
        /// </summary>
        private const float _thickness = 5.0f;

        public LineBrush RedThick { get; private set; }
        public LineBrush YellowThick { get; private set; }
        public LineBrush BlueThick { get; private set; }

        /// <summary>
        /// Pens hold no texture until Load runs with a graphics device.
        /// </summary>
        public MarkerPens()
        {
            RedThick = new LineBrush(_thickness, Color.Red);
            YellowThick = new LineBrush(_thickness, Color.Yellow);
            BlueThick = new LineBrush(_thickness, Color.Blue);
        }

        /// <summary>
        /// Creates the pens' textures; called again after a graphics device reset.
        /// </summary>
        public void Load(GraphicsDevice graphicsDevice)
        {
            RedThick.Load(graphicsDevice);
            YellowThick.Load(graphicsDevice);
            BlueThick.Load(graphicsDevice);
        }
    }
}
