// Stands in for the SpriteSheetRuntime library's content reader; the real library is not available here.
// Reads the layout the project's sprite sheet .xnb files are written in: the texture (an inline Texture2D object),
// an int32 frame count, then per frame its name (length-prefixed string) and int32 x, y, width, height.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class SpriteSheetReader : ContentTypeReader<SpriteSheet>
    {
        protected override SpriteSheet Read(ContentReader input, SpriteSheet existingInstance)
        {
            Texture2D texture = input.ReadObject<Texture2D>();
            int count = input.ReadInt32();
            Dictionary<string, Rectangle> sourceRectangles = new Dictionary<string, Rectangle>(count);
            for (int i = 0; i < count; i++)
            {
                string name = input.ReadString();
                int x = input.ReadInt32();
                int y = input.ReadInt32();
                int width = input.ReadInt32();
                int height = input.ReadInt32();
                sourceRectangles[name] = new Rectangle(x, y, width, height);
            }
            return new SpriteSheet(texture, sourceRectangles);
        }
    }
}
