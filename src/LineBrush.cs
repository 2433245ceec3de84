using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// Draws straight lines of a given thickness and colour (a one pixel texture stretched and rotated).
    /// </summary>
    public class LineBrush
    {
        /// <summary>
        /// Null until Load runs, and it must be created again after a graphics device reset.
        /// </summary>
        private Texture2D _texture;

        public float Thickness { get; set; }

        public Color Color { get; set; }

        public LineBrush(float thickness, Color color)
        {
            Thickness = thickness;
            Color = color;
        }

        /// <summary>
        /// Creates the texture; call again after a graphics device reset.
        /// </summary>
        public void Load(GraphicsDevice graphicsDevice)
        {
            _texture = new Texture2D(graphicsDevice, 1, 1, false, SurfaceFormat.Color);
            _texture.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// Draws a line from point a to point b, centred on the line between them.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 a, Vector2 b)
        {
            Vector2 difference = b - a;
            float length = difference.Length();
            // Atan2 covers all four quadrants and vertical lines. When a equals b the length is 0
            // and nothing shows.
            float angle = (float)Math.Atan2(difference.Y, difference.X);

            // The origin (0, 0.5) is the middle of the texel's left edge, so the line starts at a
            // and is centred across its width. For a=(0,0) and b=(3,4): length 5, angle 0.927 rad.
            spriteBatch.Draw(_texture, a, null, Color, angle, new Vector2(0.0f, 0.5f), new Vector2(length, Thickness), SpriteEffects.None, 0.0f);
        }
    }
}
