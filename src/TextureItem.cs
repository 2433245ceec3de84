using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// A texture placed on a level layer, drawn centred on its Position.
    /// Its texture is the content asset named in the level file (asset_name, e.g. "Textures\Levels\GrassProps-B");
    /// the texture's file name is the last part of that asset name plus ".png" (e.g. "GrassProps-B.png").
    /// </summary>
    public class TextureItem : Item
    {
        public Texture2D texture;

        public float Scale { get; set; }

        public float Rotation { get; set; }

        public Color TintColor { get; set; }

        public bool FlipHorizontally { get; set; }

        internal string AssetName;

        public string GetTextureName()
        {
            // LastIndexOfAny gives -1 with no separator, so the whole name is kept: "Foo" becomes
            // "Foo.png".
            return AssetName.Substring(AssetName.LastIndexOfAny(new char[] { '\\', '/' }) + 1) + ".png";
        }

        public override void draw(SpriteBatch sb)
        {
            // Centred origin, so Rotation and Scale act about the middle of the texture at
            // Position.
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            SpriteEffects effects = FlipHorizontally ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sb.Draw(texture, Position, null, TintColor, Rotation, origin, Scale, effects, 0f);
        }
    }
}
