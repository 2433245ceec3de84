using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// A rectangle placed on a level layer; Position is its top left corner.
    /// </summary>
    public class RectangleItem : Item
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public Color FillColor { get; set; }

        /// <summary>
        /// The texture items that custom properties of type "Item" refer to.
        /// </summary>
        public List<TextureItem> GetCustomPropertiesThatAreTextureItems()
        {
            List<TextureItem> textureItems = new List<TextureItem>();
            // Returns a new list on each call. Values of other types are skipped, so the result is
            // empty when no property holds a TextureItem.
            foreach (object value in CustomProperties.Values)
            {
                if (value is TextureItem)
                {
                    textureItems.Add((TextureItem)value);
                }
            }
            return textureItems;
        }
    }
}
