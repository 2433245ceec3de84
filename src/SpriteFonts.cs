/*
 * Loads each sprite font the game uses once, in the constructor, adjusts the spacing of several of
 * them, and exposes each through a read-only property. SpriteBatchTexts takes its glyph font from
 * GlyphsSpriteFont.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace GP
{
    public class SpriteFonts
    {
        #region - Fields -
        private SpriteFont _glyphsFont;
        private SpriteFont _detailsFont;  //used for levelNames

        private SpriteFont _frameRateCounterFont;

        private SpriteFont _menuSpriteFontSmall;
        private SpriteFont _menuSpriteFont;
        private SpriteFont _menuSpriteFontKidzpace;

        private SpriteFont _menuLargeSpriteFontWhite;

        #endregion

        #region - Get : Set -
        public SpriteFont GlyphsSpriteFont
        {
            get { return _glyphsFont; }
        }
        public SpriteFont DetailsFont
        {
            get { return _detailsFont; }
        }

        public SpriteFont FrameRateCounterFont
        {
            get { return _frameRateCounterFont; }
        }
        public SpriteFont MenuSpriteFontSmall
        {
            get { return _menuSpriteFontSmall; }
        }
        public SpriteFont MenuSpriteFont
        {
            get { return _menuSpriteFont; }
        }
        public SpriteFont MenuSpriteFontKidzpace
        {
            get { return _menuSpriteFontKidzpace; }
        }
        public SpriteFont MenuSpriteFontLargeWhite
        {
            get { return _menuLargeSpriteFontWhite; }
        }
        public SpriteFont MenuSpriteFontSoldavan
        {
            get { return _menuLargeSpriteFontWhite; }
        }

        #endregion

        #region - Initialisation: Constructor and Load Content -
        /// <summary>
        /// Every asset named here must be available to the content manager; Load throws for a
        /// missing one, and the object is then never constructed.
        /// </summary>
        public SpriteFonts(ContentManager contentManager)
        {
            _menuSpriteFont = contentManager.Load<SpriteFont>(@"Fonts\menuFont_Gerbil32");
            // Adds 10 to the line spacing and sets a negative character spacing to pull letters
            // closer. ContentManager caches assets by name, so this changes the same instance that
            // anything else loading this asset from the same manager gets. Building a second
            // SpriteFonts on that manager adds the 10 again.
            _menuSpriteFont.LineSpacing += 10;
            _menuSpriteFont.Spacing = -10;

            _menuSpriteFontKidzpace = contentManager.Load<SpriteFont>(@"Fonts\menuFont_Kidzpace");
            _menuSpriteFontKidzpace.LineSpacing += 10;
            _menuSpriteFontKidzpace.Spacing = -10;

            _menuSpriteFontSmall = contentManager.Load<SpriteFont>(@"Fonts\menuFont_Gerbil20_Clean");
            _menuSpriteFontSmall.LineSpacing += 10;
            // The small font gets only a slight negative spacing, against -10 for the two menu
            // fonts above.
            _menuSpriteFontSmall.Spacing = -0.5f;

            _menuLargeSpriteFontWhite = contentManager.Load<SpriteFont>(@"Fonts\menuFont_Gerbil64_White");
            // The large white font keeps its loaded line spacing; only its character spacing is
            // tightened.
            _menuLargeSpriteFontWhite.Spacing = -14;

            _frameRateCounterFont = contentManager.Load<SpriteFont>(@"Fonts\monitorFont");

            _detailsFont = contentManager.Load<SpriteFont>(@"Fonts\detailsFont");

            _glyphsFont = contentManager.Load<SpriteFont>(@"Fonts\glyphFontGPM");
        }
        #endregion
    }
}
