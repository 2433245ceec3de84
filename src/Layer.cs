using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// A named layer of level items (GLEED2D layer).
    /// </summary>
    public class Layer
    {
        public string Name { get; set; }

        public List<Item> Items { get; set; }

        // parallax factor applied to the camera position when the layer is drawn
        public Vector2 ScrollSpeed { get; set; }

        // set from the layer's custom property "IsAutoScroll": the layer drifts sideways
        public bool IsAutoScroll { get; set; }

        public bool Visible { get; set; }

        public Layer()
        {
            Items = new List<Item>();
            // A factor of one moves the layer with the camera, the same default the file reader
            // uses when ScrollSpeed is missing.
            ScrollSpeed = Vector2.One;
            Visible = true;
        }

        /// <summary>
        /// Draws the texture items of a visible layer.
        /// </summary>
        public void draw(SpriteBatch sb)
        {
            // A hidden layer skips only drawing; the lookups below still search its items.
            if (!Visible)
            {
                return;
            }

            foreach (Item item in Items)
            {
                item.draw(sb);
            }
        }

        /// <summary>
        /// Returns the first texture item whose texture name, extension included, equals the bird
        /// texture name, or null. It finds nothing once Level.RemoveAllBirdTextures has run.
        /// </summary>
        public TextureItem GetBird()
        {
            foreach (Item item in Items)
            {
                TextureItem textureItem = item as TextureItem;
                if (textureItem != null && textureItem.GetTextureName() == Dashboard.BirdTextureNameWithExtension)
                {
                    return textureItem;
                }
            }
            return null;
        }

        /// <summary>
        /// The first item in list order wins when names repeat; null when none matches.
        /// </summary>
        public Item GetItemByName(string name)
        {
            foreach (Item item in Items)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The first rectangle containing the point; offset becomes the point relative to the rectangle's centre.
        /// </summary>
        public RectangleItem GetRectItemByIntersectingPoint(Vector2 pointWorld, ref Vector2 offset)
        {
            foreach (Item item in Items)
            {
                RectangleItem rectItem = item as RectangleItem;
                // Position is the top left corner and the edges are inclusive. For example,
                // Position 576,336 and size 64x64 cover 576..640 by 336..400, so the point 600,350
                // gives offset -8,-18 from the centre 608,368.
                if (rectItem != null &&
                    pointWorld.X >= rectItem.Position.X && pointWorld.X <= rectItem.Position.X + rectItem.Width &&
                    pointWorld.Y >= rectItem.Position.Y && pointWorld.Y <= rectItem.Position.Y + rectItem.Height)
                {
                    offset = pointWorld - (rectItem.Position + new Vector2(rectItem.Width / 2f, rectItem.Height / 2f));
                    return rectItem;
                }
            }
            return null;
        }

        /// <summary>
        /// The first texture item whose scaled texture covers the point; offset becomes the point relative to the item's Position (its centre).
        /// </summary>
        public TextureItem GetTextureItemByIntersectingPoint(Vector2 pointWorld, ref Vector2 offset)
        {
            foreach (Item item in Items)
            {
                TextureItem textureItem = item as TextureItem;
                if (textureItem != null)
                {
                    Vector2 relative = pointWorld - textureItem.Position;
                    // Position is the centre, so the half extent is size times Scale over two, and
                    // Rotation is ignored. For example, a 128 wide texture at Scale 0.5 covers 32
                    // either side. The texture must be loaded.
                    if (Math.Abs(relative.X) <= textureItem.texture.Width * textureItem.Scale / 2f &&
                        Math.Abs(relative.Y) <= textureItem.texture.Height * textureItem.Scale / 2f)
                    {
                        offset = relative;
                        return textureItem;
                    }
                }
            }
            return null;
        }
    }
}
