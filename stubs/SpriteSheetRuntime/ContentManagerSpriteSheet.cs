// Stands in for the SpriteSheetRuntime library's ContentManagerSpriteSheet (the game's main content manager, which
// also loads sprite sheets); the real library is not available here. Sprite sheets load through SpriteSheetReader,
// which the .xnb files name, so this is MonoGame's ContentManager under the name the game uses.
using System;
using Microsoft.Xna.Framework.Content;

namespace SpriteSheetRuntime
{
    public class ContentManagerSpriteSheet : ContentManager
    {
        public ContentManagerSpriteSheet(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public ContentManagerSpriteSheet(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {
        }
    }
}
