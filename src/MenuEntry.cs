/*
 * Represents one item of a menu or popup, drawn as scaled text, as a three-part stretched button
 * with a label, or as a pair of up and down textures. The constructors set the mode flags and a
 * starting touch rectangle. Update eases _selectionFade toward the touch state and, for plain text
 * entries, rebuilds the touch rectangle around the position saved by the last Draw. Owners such as
 * MessageBoxScreen hit-test TouchRectangleHUD and call OnTouchEntry, OnUnTouchEntry or
 * OnSelectEntry, which set _isTouched and raise the matching event. Draw reads _isTouched to pick
 * colors and textures, and stores the position and origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GP
{
    /// <summary>
    /// Subclasses can override Update, Draw and GetHeight; the protected fields hold the state they
    /// share with this base drawing code.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// Multiplies the cap widths, the touch rectangle size and the measured label width when a
        /// text button is drawn; the text-button constructor also uses it to widen the touch
        /// rectangle.
        /// </summary>
        public float ButtonScale { get => _buttonScale; set => _buttonScale = value; }
        /// <summary>
        /// Scale of a text button's label: Draw multiplies it by 0.7 and also moves the label down
        /// 5 pixels per unit.
        /// </summary>
        public float ButtonTextScale { get => _buttonTextScale; set => _buttonTextScale = value; }
        public bool IsTouched => _isTouched;
        public Rectangle TouchRectangleHUD => _touchRectangleHUD;
        public Vector2 Position => _position;
        /// <summary>
        /// Returns the origin Draw last passed to DrawString, so it stays zero until the entry has
        /// been drawn as text.
        /// </summary>
        public Vector2 Origin => cx;
        /// <summary>
        /// Scale of plain text entries, set by Draw to between 1.5 and 1.7 from the selection fade
        /// and used by Update to size the touch rectangle.
        /// </summary>
        public float Scale => _scale;
        public string Text { get => _text; set => _text = value; }
        public int Level { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;
        public event EventHandler<PlayerIndexEventArgs> Touched;
        public event EventHandler<PlayerIndexEventArgs> UnTouched;

        protected float _buttonScale = 1.0f;
        protected float _buttonTextScale = 1.0f;


        /// <summary>
        /// Clears the touch state before raising Selected, so handlers see the entry as not
        /// touched.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            _isTouched = false;

            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// MessageBoxScreen calls this on every frame the touch stays inside the rectangle, so
        /// Touched can fire many times during one press.
        /// </summary>
        protected internal virtual void OnTouchEntry(PlayerIndex playerIndex)
        {
            _isTouched = true;

            if (Touched != null)
                Touched(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// The release handling in MessageBoxScreen needs _isTouched to still be true when the
        /// finger lifts, so un-touching before release cancels the press.
        /// </summary>
        protected internal virtual void OnUnTouchEntry(PlayerIndex playerIndex)
        {
            _isTouched = false;

            if (UnTouched != null)
                UnTouched(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// Chains to the text-only constructor, then runs CreateMenuEntry again with the given
        /// level and centering; the second call's values are the ones kept.
        /// </summary>
        public MenuEntry(string text, int level, bool centerHorizontally) : this(text)
        {
            CreateMenuEntry(text, level, centerHorizontally, null,false);
        }

        public MenuEntry(string text, int level) : this(text)
        {
            CreateMenuEntry(text, level, false, null,false);
        }

        /// <summary>
        /// Plain text entry at level 0, centred horizontally, with no color override.
        /// </summary>
        public MenuEntry(string text){
            CreateMenuEntry(text,0, true, null,false);
        }

        /// <summary>
        /// Draw uses the override color whenever the entry is not touched.
        /// </summary>
        public MenuEntry(string text, Color colorOverride){
            CreateMenuEntry(text, 0, true, colorOverride,false);
        }

        public MenuEntry(string text, bool centerHorizontally){
            CreateMenuEntry(text,0, centerHorizontally, null,false);
        }

        /// <summary>
        /// Texture button: the given rectangle is both the touch area and the draw target, and Draw
        /// shows the down texture while touched and the up texture otherwise.
        /// </summary>
        public MenuEntry(GameScreen screen, Texture2D buttonUpTexture, Texture2D buttonDownTexture, Rectangle _buttonPos){
            _text = "";
            _isButton = true;
            _buttonUpTexture = buttonUpTexture;
            _buttonDownTexture = buttonDownTexture;
            _isTextureButton = true;
            Level = 0;
            _centerHorizontally = true;
            _touchRectangleHUD = _buttonPos;
        }

        /// <summary>
        /// Text button placed at destination. If the label measured in MenuSpriteFont times
        /// ButtonScale is wider than destination, the touch rectangle grows to that width; a
        /// 120-wide destination with a 150-pixel label gives a 150-wide rectangle.
        /// </summary>
        public MenuEntry(GameScreen screen, string text, int level, bool centerHorizontally, bool isButton, Rectangle destination){
            CreateMenuEntry(text, level, centerHorizontally, null, isButton);
            _touchRectangleHUD = destination;
            Vector2 textDimensions = screen.ScreenManager.SpriteFonts.MenuSpriteFont.MeasureString(_text) * _buttonScale;

            if (_touchRectangleHUD.Width < textDimensions.X){
                _touchRectangleHUD.Width = (int)textDimensions.X;
            }
        }

        /// <summary>
        /// Resets Level to 0 and the touch rectangle to empty; _text is not assigned here.
        /// </summary>
        private void CreateMenuEntry(Texture2D icon, bool centerHorizontally, Color? colorOverride, bool isButton)
        {
            _isButton = isButton;
            Level = 0;

            if (colorOverride != null)
                _colorOverride = colorOverride.Value;

            _centerHorizontally = centerHorizontally;
            _touchRectangleHUD = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// A null colorOverride leaves any earlier override in place. The touch rectangle starts
        /// empty until a constructor or Update sizes it.
        /// </summary>
        private void CreateMenuEntry(string text, int level, bool centerHorizontally, Color? colorOverride, bool isButton)
        {
            _text = text;
            _isButton = isButton;
            Level = level;

            if (colorOverride != null)
                _colorOverride = colorOverride.Value;

            _centerHorizontally = centerHorizontally;
            _touchRectangleHUD = new Rectangle(0, 0, 0, 0);
        }

        public virtual void Update(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            // The isSelected argument is replaced with false, so the fade below follows only the
            // touch state.
            isSelected = false;
            float updateTotalGameSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The fade changes by 4 per second: at 60 frames per second each frame moves
            // _selectionFade by about 0.067, so a full change from 0 to 1 takes 0.25 seconds.
            float fade = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // _selectionFade stays clamped to the range 0 to 1 in both directions.
            if (_isTouched | isSelected)
                _selectionFade = Math.Min(_selectionFade + fade, 1);
            else
                _selectionFade = Math.Max(_selectionFade - fade, 0);

            // Only plain text entries rebuild their touch rectangle here; buttons keep the
            // rectangle set at construction.
            if (!_isButton){
                SpriteFont sf = screen.ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;

                // Width is the label width in the Kidzpace font times the current scale; height is
                // the line spacing minus 21 percent of it, so a line spacing of 100 gives h = 100
                // - 21 = 79.
                int w = (int)(sf.MeasureString(_text).X * _scale);
                int h = sf.LineSpacing - (int)(0.21f *sf.LineSpacing);

                // When centring is on, the rectangle is centred on Position; otherwise it starts
                // at Position. Vertically it is centred 2 pixels above Position.
                _touchRectangleHUD.X = (int)Position.X - (_centerHorizontally ? w/2 : 0);
                _touchRectangleHUD.Y = (int)Position.Y - h/2-2;
                _touchRectangleHUD.Width = w;
                _touchRectangleHUD.Height = h;
            }
        }

        /// <summary>
        /// Draws in one of three modes and saves position for the next Update; the color depends
        /// only on _isTouched and the override.
        /// </summary>
        public virtual void Draw(GameScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.SpriteFonts.MenuSpriteFontKidzpace;

            SpriteFont menuFontLargeWhite = screenManager.SpriteFonts.MenuSpriteFontLargeWhite;

            isSelected = false;

            _position = position;

            Color color;

            // The touched color takes priority over the override, and the override over the
            // default not-selected color.
            if (_isTouched)
                color = Dashboard.MenuEntrySelected;
            else if (_colorOverride != null)
                color = _colorOverride.Value;
            else
                color = Dashboard.MenuEntryNotSelected;

            Texture2D _buttonLeft; 
            Texture2D _buttonMid; 
            Texture2D _buttonRight; 

            // Three-part button: each cap is a quarter of its texture width times ButtonScale. The
            // middle stretches to the touch rectangle width times ButtonScale, or to the label
            // width if the label is wider.
            if (_isButton && !_isTextureButton)
            {
                // Label width at 0.7 scale times ButtonScale, the same 0.7 factor used for the
                // label's draw scale below.
                Vector2 textDimensions = font.MeasureString(_text) * 0.7f * _buttonScale;

                if (_isTouched){
                    _buttonLeft = screen.ScreenManager.ButtonBlueDownLeft;
                    _buttonMid = screen.ScreenManager.ButtonBlueDownMid;
                    _buttonRight = screen.ScreenManager.ButtonBlueDownRight;
                }else{
                    _buttonLeft = screen.ScreenManager.ButtonBlueUpLeft;
                    _buttonMid = screen.ScreenManager.ButtonBlueUpMid;
                    _buttonRight = screen.ScreenManager.ButtonBlueUpRight;
                }

                // The left cap sits just left of position and has the touch rectangle's height
                // times ButtonScale; a 64-wide cap texture at scale 1 is drawn 16 wide, starting
                // at x - 16.
                Rectangle tempRectangle = new Rectangle((int)position.X - (int)(_buttonLeft.Width / 4 * _buttonScale),(int)position.Y, 
                                                        (int) (_buttonLeft.Width / 4 * _buttonScale), (int)(_touchRectangleHUD.Height * _buttonScale));

                spriteBatch.Draw(_buttonLeft, tempRectangle, null, Color.White * screen.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.None, 0);

                if (_touchRectangleHUD.Width > textDimensions.X){
                    tempRectangle = new Rectangle((int)position.X,(int)position.Y, 
                                                  (int)(_touchRectangleHUD.Width * _buttonScale), (int)(_touchRectangleHUD.Height * _buttonScale));
                }else{
                    tempRectangle = new Rectangle((int)position.X ,(int)position.Y, 
                                                (int)(textDimensions.X), (int)(_touchRectangleHUD.Height * _buttonScale));
                }

                spriteBatch.Draw(_buttonMid, tempRectangle, null, Color.White * screen.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.None, 0);
                // The right cap starts where the middle part ends.
                tempRectangle = new Rectangle(tempRectangle.X + tempRectangle.Width,tempRectangle.Y,
                                              (int)(_buttonRight.Width / 4 * _buttonScale), (int)(_touchRectangleHUD.Height * _buttonScale));
                spriteBatch.Draw(_buttonRight, tempRectangle, null, Color.White * screen.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.None, 0);

                // The origin is half the label size measured at ButtonScale.
                cx = font.MeasureString(_text) * _buttonScale / 2;

                Vector2 tempPosition;

                // The label's x is the middle of the middle part; its y is the touch rectangle's
                // vertical centre plus 5 pixels per unit of ButtonTextScale.
                if (_touchRectangleHUD.Width > textDimensions.X){
                    tempPosition = new Vector2(position.X + _touchRectangleHUD.Width/2, _touchRectangleHUD.Y + _touchRectangleHUD.Height / 2 + 5.0f * _buttonTextScale);
                }else{
                    tempPosition = new Vector2(position.X + textDimensions.X / 2.0f, _touchRectangleHUD.Y + _touchRectangleHUD.Height / 2 + 5.0f * _buttonTextScale);
                }

                spriteBatch.DrawString(font, _text, tempPosition, color * screen.TransitionAlpha, 0, cx, _buttonTextScale * 0.7f, SpriteEffects.None, 0);
            }
            else if (_isButton && _isTextureButton){
                if (_isTouched){
                    spriteBatch.Draw(_buttonDownTexture, _touchRectangleHUD, null, Color.White * screen.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.None, 0);
                }
                else{
                    spriteBatch.Draw(_buttonUpTexture, _touchRectangleHUD, null, Color.White * screen.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.None, 0);
                }
            }else{
                // Plain text: the scale grows from 1.5 to 1.7 as _selectionFade goes from 0 to 1
                // and is halved when drawn, so the text appears at 0.75 to 0.85.
                double gameTimeTotalSeconds = gameTime.TotalGameTime.TotalSeconds;
                _scale = 1.5f + 0.2f * _selectionFade;
                // Rebuilds the color fully opaque from its RGB before applying the transition
                // alpha, so any alpha in the override is dropped.
                color = new Color((int)color.R, (int)color.G, (int)color.B) * screen.TransitionAlpha;

                // Centred entries use an origin at half the text width; the others anchor at the
                // left edge. Both use half a line spacing vertically.
                if (_centerHorizontally){
                    cx = new Vector2(menuFontLargeWhite.MeasureString(_text).X / (float)2, (float)(font.LineSpacing / 2));
                }
                else{
                    cx = new Vector2(0, (float)(menuFontLargeWhite.LineSpacing / 2));
                }

                spriteBatch.DrawString(menuFontLargeWhite, _text, _position, color, 0, cx, _scale * 0.5f, SpriteEffects.None, 0);
            }
        }

        protected string _text;

        protected bool _isTouched;

        protected List<string> _textLongWordWrapped;

        /// <summary>
        /// Ranges from 0 to 1; Update advances it and Draw reads it to grow plain text.
        /// </summary>
        protected float _selectionFade = 0;

        protected Vector2 _position;

        /// <summary>
        /// Draw origin, also exposed through the Origin property.
        /// </summary>
        protected Vector2 cx;

        protected float _scale = 1.0f;

        protected bool _centerHorizontally;

        private bool _isButton;

        /// <summary>
        /// Hit-test rectangle in the owner's coordinates; for text buttons its height, and its
        /// width when the label is narrower, also set the drawn button size.
        /// </summary>
        Rectangle _touchRectangleHUD;

        Texture2D _buttonUpTexture;
        Texture2D _buttonDownTexture;

        bool _isTextureButton;

        /// <summary>
        /// Null means Draw uses Dashboard.MenuEntryNotSelected.
        /// </summary>
        protected Color? _colorOverride = null;

        /// <summary>
        /// Text entries report the MenuSpriteFont line spacing; buttons report their touch
        /// rectangle height.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            if (!_isButton)
                return screen.ScreenManager.SpriteFonts.MenuSpriteFont.LineSpacing;
            else
                return _touchRectangleHUD.Height;
        }
    }
}
