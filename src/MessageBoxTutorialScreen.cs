/*
 * Shows a tutorial message box that pauses the game while it is open, wraps its text into evenly
 * spaced lines, fits a background rectangle around them and draws a speech arrow off the
 * rectangle's bottom-right corner. SetTextSizePostionAndRectangle fills the line list, the text
 * position and the rectangle that DrawText and DrawArrow read later, so DrawText depends on it
 * having run first. The pause flag is raised on every Update and is lowered only in UnloadContent.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Xml.Serialization;
using GP;
#endregion

namespace GP
{
    class MessageBoxTutorialScreen : MessageBoxScreen
    {
        private List<string> _textAsList;
        /// <summary>
        /// Vertical distance between wrapped lines; it is also reused as one extra line of height
        /// when the background is sized.
        /// </summary>
        private const float _constLineIncrement = 60.0f;
        /// <summary>
        /// Scale used both when wrapping the message and when drawing each line, so the wrap limit
        /// applies to the scaled text.
        /// </summary>
        private const float _constTutorialTextScale = 0.7f;
        private Texture2D _speechArrow;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>

        public MessageBoxTutorialScreen()
            : this("~1This tutorial screen created by tombstoning~", MessageBoxButtons.OK, Dashboard.HudCenter)
        {
        }

        public MessageBoxTutorialScreen(string message)
            : this(message, MessageBoxButtons.OKSkip, Dashboard.HudCenter)
        {
        }

        /// <summary>
        /// The centre arrives in HUD space and is converted to back-buffer coordinates before being
        /// stored in the base class's centre fields; 580 is passed through as the base's third
        /// argument.
        /// </summary>
        public MessageBoxTutorialScreen(string message, MessageBoxButtons messageBoxButtons, Vector2 messageBoxCentreHUDSpace)
            : base(message, messageBoxButtons, 580)
        {
            Vector2 messageBoxCentreBackBuffer = messageBoxCentreHUDSpace.ToCurrentBackBuffer();

            _messageBoxCenterX = messageBoxCentreBackBuffer.X;
            _messageBoxCenterY = messageBoxCentreBackBuffer.Y;

        }
        #endregion

        #region Load and Unload Content

        public override void LoadContent()
        {
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;
            
            _speechArrow = content.Load<Texture2D>("Textures\\Tutorials\\ArrowSpeech");

            // Assigned after base.LoadContent, so this lighter darkening is the value in effect
            // once loading finishes.
            _backgroundFadeAmount = 0.2f;
        }
        #endregion

        #region Update and Handle Input

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            Vector2 camPos = Vector2.Zero;

            // Set again on every frame this screen updates; only UnloadContent clears it.
            ScreenManager.IsGamePaused = true;

            UpdateButtons(gameTime);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            ScreenManager.IsGamePaused = false;
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the messagebox.
        /// </summary>

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;
            
            DrawFadeToDarkenScreenBehind(_backgroundFadeAmount);

            float alphaFade = 0;

            alphaFade = CalculateZoomAndAlpha();

            // Deferred sorting draws in call order, so the background covers the part of the arrow
            // it overlaps, and the text and buttons sit on top of the background.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, _cameraMatrixFixedAndCentred);
            
            DrawArrow(sb, alphaFade);
            DrawBackground(sb, alphaFade);
            DrawText(sb, alphaFade);
            DrawButtons(gameTime);
            sb.End();

        }

        private void DrawArrow(SpriteBatch spriteBatch, float alphaFade)
        {
            // Places the arrow's top-left corner to the left of and above the background's
            // bottom-right corner, by twice the texture width and 40% of its height. A 50x40
            // texture lands 100 left and 16 up, and is then drawn at 1.3 scale.
            float xOffset = -_speechArrow.Width * 2.0f;
            float yOffset = -_speechArrow.Height * 0.4f;
            Vector2 arrowBottomEndHUD = new Vector2(_backgroundRectangle.Right + xOffset, _backgroundRectangle.Bottom + yOffset);
            spriteBatch.Draw(_speechArrow, arrowBottomEndHUD, null, _mainColor * alphaFade, 0, Vector2.Zero, 1.3f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Helper draws the text that is passed int the message box so that player can read instructions
        /// </summary>
        protected override void DrawText(SpriteBatch sb, float alphaFade)
        {
            int index = 0;

            SpriteFont font = ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;
            
            foreach (string line in _textAsList)
            {
                // Line n is drawn n increments below the first, so the third line (index 2) sits
                // 120 below _textPosition.Y.
                Vector2 linePosition = new Vector2(_textPosition.X, _textPosition.Y + index * _constLineIncrement);
                sb.DrawString(font, line, linePosition, _textColor * alphaFade, 0, Vector2.Zero, _constTutorialTextScale, SpriteEffects.None, 0);
                index++;
            }
        }

        /// <summary>
        /// Measures and sets the size of texts used in this message box, and also sets a
        /// background rectangle to fit this text size
        /// </summary>
        protected override void SetTextSizePostionAndRectangle()
        {
            SpriteFont font = ScreenManager.SpriteFonts.MenuSpriteFont;
            Viewport viewPort = this.ScreenManager.GraphicsDevice.Viewport;
            // Holds the full viewport size rather than its centre; halving the difference below is
            // what centres the text.
            Vector2 screenCentre = new Vector2(viewPort.Width, viewPort.Height);

            // Splits the message into lines at the tutorial scale, with 406 as the width limit.
            _textAsList = _message.PixelPerfectWordWrap(font, _constTutorialTextScale, 406);

            float textWidthMax = 0.0f;
            float textHeight = 0.0f;

            foreach (string line in _textAsList)
            {
                textWidthMax = MathHelper.Max(textWidthMax, font.MeasureString(line).X);
            }
            // One extra increment is added as a margin, so three lines give 60 * 3 + 60 = 240.
            textHeight = _constLineIncrement * _textAsList.Count + _constLineIncrement;
            _textSize = new Vector2(textWidthMax, textHeight);

            _textPosition = (screenCentre - _textSize) / 2;
            // Pads 32 on each side horizontally and 16 vertically. On an 800x480 viewport with
            // text 400 wide and 240 tall, the text starts at (200,120) and the rectangle is
            // (168,104,464,272).
            _backgroundRectangle = new Rectangle((int)_textPosition.X - 32, (int)_textPosition.Y - 16, (int)_textSize.X + 64, (int)_textSize.Y + 32);
        }
        #endregion
    }
}
