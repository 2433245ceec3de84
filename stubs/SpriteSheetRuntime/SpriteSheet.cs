// Stands in for the SpriteSheetRuntime library's SpriteSheet (one texture holding many named frames); the real
// library is not available here. Written from the game's calls: Texture and SourceRectangle(name).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class SpriteSheet
    {
        private readonly Dictionary<string, Rectangle> _sourceRectangles;

        internal SpriteSheet(Texture2D texture, Dictionary<string, Rectangle> sourceRectangles)
        {
            Texture = texture;
            _sourceRectangles = sourceRectangles;
        }

        /// <summary>The texture all frames are cut from.</summary>
        public Texture2D Texture { get; private set; }

        /// <summary>Where the named frame lies in Texture.</summary>
        public Rectangle SourceRectangle(string name)
        {
            Rectangle rectangle;
            if (name == null || !_sourceRectangles.TryGetValue(name, out rectangle))
            {
                throw new KeyNotFoundException("The sprite sheet has no frame named \"" + (name ?? "(null)") + "\".");
            }
            return rectangle;
        }
    }
}
