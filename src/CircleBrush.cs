/*
 * Builds a filled circle texture with a border ring pixel by pixel on the CPU, and draws it
 * centred on a point. The constructor only stores the radius and colours. Load creates the texture
 * that Draw uses, so Load must run first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// Draws a filled circle with a border ring (the threshold rectangle corners).
    /// </summary>
    public class CircleBrush
    {
        private Texture2D _texture;
        private readonly int _radius;
        private readonly Color _innerColor;
        private readonly Color _borderColor;

        public CircleBrush(int radius, Color innerColor, Color borderColor)
        {
            _radius = radius;
            _innerColor = innerColor;
            _borderColor = borderColor;
        }

        /// <summary>
        /// Creates the circle texture; call again after a graphics device reset.
        /// </summary>
        public void Load(GraphicsDevice graphicsDevice)
        {
            int diameter = _radius * 2;
            // The ring is a third of the radius thick: with radius 12 it is 4 pixels wide, so
            // pixels at a distance above 8 and up to 12 take the border colour.
            float borderWidth = _radius / 3.0f;
            Color[] data = new Color[diameter * diameter];

            for (int y = 0; y < diameter; y++)
            {
                for (int x = 0; x < diameter; x++)
                {
                    // Distance is measured from each pixel's centre (x + 0.5) to the texture
                    // centre at (radius, radius), so the circle stays symmetric on both axes.
                    float distance = Vector2.Distance(new Vector2(x + 0.5f, y + 0.5f), new Vector2(_radius, _radius));
                    if (distance > _radius)
                    {
                        data[y * diameter + x] = Color.Transparent;
                    }
                    else if (distance > _radius - borderWidth)
                    {
                        data[y * diameter + x] = _borderColor;
                    }
                    else
                    {
                        data[y * diameter + x] = _innerColor;
                    }
                }
            }

            // A Color surface with no mipmaps matches the Color array, which holds exactly
            // diameter × diameter entries for SetData.
            _texture = new Texture2D(graphicsDevice, diameter, diameter, false, SurfaceFormat.Color);
            _texture.SetData(data);
        }

        /// <summary>
        /// Draws the circle centred on the given point.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 centre)
        {
            // The origin (radius, radius) is the texture centre, so the given point lands on the
            // circle's middle; scale 1 keeps it diameter pixels across.
            spriteBatch.Draw(_texture, centre, null, Color.White, 0.0f, new Vector2(_radius, _radius), 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
