using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// Outlines drawn with a LineBrush, and textures generated at run time (gradients, letter block faces).
    /// </summary>
    public static class DrawingHelper
    {
        /// <summary>
        /// Outlines a rectangle (debug touch areas).
        /// </summary>
        public static void DrawDebugRectangle(Rectangle rectangle, SpriteBatch spriteBatch, LineBrush lineBrush)
        {
            Vector2 topLeft = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 topRight = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);
            Vector2 bottomLeft = new Vector2(rectangle.Left, rectangle.Bottom);

            lineBrush.Draw(spriteBatch, topLeft, topRight);
            lineBrush.Draw(spriteBatch, topRight, bottomRight);
            lineBrush.Draw(spriteBatch, bottomRight, bottomLeft);
            lineBrush.Draw(spriteBatch, bottomLeft, topLeft);
        }

        /// <summary>
        /// Outlines a rectangle with the brush colour faded by alpha.
        /// </summary>
        public static void DrawRectangle(Rectangle rectangle, SpriteBatch spriteBatch, LineBrush lineBrush, float alpha)
        {
            Color color = lineBrush.Color;
            // Color times a float scales all four channels; alpha 0.5 halves each. The brush is
            // shared, so its colour is put back afterwards.
            lineBrush.Color = color * alpha;
            DrawDebugRectangle(rectangle, spriteBatch, lineBrush);
            lineBrush.Color = color;
        }

        /// <summary>
        /// A 1 pixel wide texture of the given height, white, transparent at the top and opaque at the bottom
        /// (tinted when drawn).
        /// </summary>
        public static Texture2D CreateGradientTextureAlpha(GraphicsDevice graphicsDevice, int height)
        {
            Color[] data = new Color[height];
            for (int y = 0; y < height; y++)
            {
                // Row y gets y / (height - 1). Height 5 gives 0, 0.25, 0.5, 0.75 and 1. A single
                // row is fully opaque.
                float amount = height > 1 ? (float)y / (height - 1) : 1.0f;
                data[y] = Color.White * amount;
            }

            Texture2D texture = new Texture2D(graphicsDevice, 1, height, false, SurfaceFormat.Color);
            texture.SetData(data);
            return texture;
        }

        /// <summary>
        /// A 1 pixel wide texture of the given height, going from the top colour to the bottom colour.
        /// </summary>
        public static Texture2D CreateGradientTexture(GraphicsDevice graphicsDevice, int height, Color topColor, Color bottomColor)
        {
            Color[] data = new Color[height];
            for (int y = 0; y < height; y++)
            {
                // A single row takes the top colour.
                float amount = height > 1 ? (float)y / (height - 1) : 0.0f;
                data[y] = Color.Lerp(topColor, bottomColor, amount);
            }

            Texture2D texture = new Texture2D(graphicsDevice, 1, height, false, SurfaceFormat.Color);
            texture.SetData(data);
            return texture;
        }

        /// <summary>
        /// A width x height texture: a border of borderThickness pixels around a fill going from fillTopColor to
        /// fillBottomColor, the whole rectangle inset by insetX / insetY transparent pixels from the texture edges.
        /// </summary>
        public static Texture2D CreateRectangleTexture(GraphicsDevice graphicsDevice, int width, int height, int borderThickness, int insetX, int insetY, Color fillTopColor, Color borderColor, Color fillBottomColor)
        {
            Color[] data = new Color[width * height];

            int left = insetX;
            // Right and bottom are inclusive. Width 10 with insetX 2 gives columns 2 through 7.
            int right = width - 1 - insetX;
            int top = insetY;
            int bottom = height - 1 - insetY;

            for (int y = 0; y < height; y++)
            {
                // The fill gradient runs from the rectangle's top row to its bottom row. It is
                // clamped so inset rows do not go past the end colours, and flat when the
                // rectangle is one row high.
                float amount = bottom > top ? (float)(y - top) / (bottom - top) : 0.0f;
                Color fillColor = Color.Lerp(fillTopColor, fillBottomColor, MathHelper.Clamp(amount, 0.0f, 1.0f));

                for (int x = 0; x < width; x++)
                {
                    Color color;
                    // Order matters: the inset margin is tested first, then the border band, then
                    // the fill.
                    if (x < left || x > right || y < top || y > bottom)
                    {
                        color = Color.Transparent;
                    }
                    else if (x < left + borderThickness || x > right - borderThickness ||
                             y < top + borderThickness || y > bottom - borderThickness)
                    {
                        // With left 2, right 7 and borderThickness 2, border columns are 2, 3, 6
                        // and 7.
                        color = borderColor;
                    }
                    else
                    {
                        color = fillColor;
                    }

                    // Row-major, one Color per pixel, matching the texture's width × height.
                    data[y * width + x] = color;
                }
            }

            Texture2D texture = new Texture2D(graphicsDevice, width, height, false, SurfaceFormat.Color);
            texture.SetData(data);
            return texture;
        }
    }
}
