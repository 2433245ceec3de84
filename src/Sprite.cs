/*
 * Draws either a block of text or a sprite-sheet image on top of Actor, and makes that choice once
 * in the constructor by whether the message is non-empty. The public constructors all funnel into
 * one private constructor, which records the choice and the image strings. Load then resolves the
 * texture and origin for image sprites. Draw branches on the same choice, handing image sprites to
 * Actor and drawing text itself. Setters let callers move, rotate, flip and re-express the sprite,
 * and record HUD rectangles used for touch tests and debug outlines.
 */
using GP.Animations;
using GerbilPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP
{
    public class Sprite : Actor
    {
        private string _message;
        private Color _messageColor;
        /// <summary>
        /// Set once in the constructor from whether the message is non-empty; Load and Draw both
        /// branch on it.
        /// </summary>
        private bool _isTextSprite;

        /// <summary>
        /// Only SetDirection changes this after construction; true pairs with unflipped drawing.
        /// </summary>
        private bool _isDirectionIsRightToLeft = true;

        public string LayerName;

        private string _imageNameMainOverride;

        //Debug drawing.
        private LineBrush _lineBrushRed;
        /// <summary>
        /// Kept in integer HUD coordinates; the default zero width stops Draw from outlining it.
        /// </summary>
        private Rectangle _touchRectangleHUD;
        private Rectangle _selectedRectangleHUD;

        /// <summary>
        /// Font for text sprites; Draw uses this instead of its spriteFont argument, so it has to
        /// be assigned before a text sprite is drawn.
        /// </summary>
        public SpriteFont SpriteSpriteFont { get; set; }

        public bool IsDirectionRightToLeft
        {
            get { return _isDirectionIsRightToLeft; }
        }

        public Rectangle TouchRectangleHUD
        {
            get { return _touchRectangleHUD; }
        }

        public Rectangle SelectedRectangleHUD
        {
            get { return _selectedRectangleHUD; }
        }

        //Used for text.
        public Sprite(string tag, string message, Color messageColor, float x, float y, float scale, GameScreen gameScreen, ScreenManager screenManager) : this(tag, message, messageColor, ExprState.None, null, null, null, x, y, scale, gameScreen, screenManager)
        {

        }

        //Used for ball sprite.
        public Sprite(string tag, ExprState expressionState, float x, float y, float scale, GameScreen gameScreen, ScreenManager screenManager) : this(tag, "", Color.White, expressionState, null, null, null, x, y, scale, gameScreen, screenManager)
        {

        }

        //Used for ball sprite.
        public Sprite(string tag, ExprState expressionState, string imageColorString, string imageConfigString, string imageNameMainOverride, float x, float y, float scale, GameScreen gameScreen, ScreenManager screenManager) : this(tag, "", Color.White, expressionState, imageColorString, imageConfigString, imageNameMainOverride, x, y, scale, gameScreen, screenManager)
        {

        }

        //Used for baseball indicator.
        public Sprite(string tag, float x, float y, float scale, GameScreen gameScreen, ScreenManager screenManager) : this(tag, "", Color.White, ExprState.None, null, null, null, x, y, scale, gameScreen, screenManager)
        {

        }

        /// <summary>
        /// Every public constructor ends here. A non-empty message makes a text sprite, and the
        /// image strings stay unset. An empty message makes an image sprite whose expression
        /// texture string comes from the expression state.
        /// </summary>
        private Sprite(string tag, string message, Color messageColor, ExprState expressionState, string imageColorString, string imageConfigString, string imageNameMainOverride, float x, float y, float scale, GameScreen gameScreen, ScreenManager screenManager) : base(tag, x, y, null, gameScreen, screenManager)
        {
            _expressionState = expressionState;
            _supportsDrawing = true;
            _isFailureBlock = false;
            _tagName = tag;
            // Turns the two-character sequence backslash-n into a real line break, so "A\nB" typed
            // literally draws on two lines; a null message would throw here.
            _message = message.Replace("\\n", "\n");
            _messageColor = messageColor;
            if (_message != "")
            {
                _isTextSprite = true;
            }
            else
            {
                _isTextSprite = false;
                _imageColorString = imageColorString;
                _imageConfigString = imageConfigString;
                _imageExpressionString = _expressionState.ToTextureString();
            }
            // Null leaves Load on the inherited image name; any other value, even empty, becomes
            // the sheet lookup key.
            if (imageNameMainOverride != null)
            {
                _imageNameMainOverride = imageNameMainOverride;
            }
            _scale = new Vector2(scale, scale);
        }

        /// <summary>
        /// The base is given a null origin, and useThisNonCenterOrigin is applied last, so it
        /// overrides whatever origin the steps before it set.
        /// </summary>
        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            base.Load(texture, null);
            // Only an image sprite without its own texture switches to the shared sprite sheet and
            // gets an AnimationController.
            if (texture == null && !_isTextSprite)
            {
                _animationController = new AnimationController(_screenManager.AnimationRepository); 
                _usesSpriteSheet = true;
                _texture = _screenManager.SpriteSheetGlobal.Texture;

                if (_imageNameMainOverride != null)
                {
                    _rectangle = _screenManager.SpriteSheetGlobal.SourceRectangle(_imageNameMainOverride);
                }
                else
                {
                    _rectangle = _screenManager.SpriteSheetGlobal.SourceRectangle(_imageNameMain);
                }
                
                // Centres the origin on the source rectangle, e.g. a 64 by 48 frame gets origin
                // (32, 24); Value throws if the lookup left the rectangle null.
                Rectangle d = _rectangle.Value;
                _origin = new Vector2(d.Width / 2f, d.Height / 2f);
            }
            if (useThisNonCenterOrigin.HasValue == true)
            {
                _origin = useThisNonCenterOrigin.Value;
            }

            // The red brush exists only after Load, which is why Draw checks it for null before
            // outlining the touch rectangle.
            _lineBrushRed = new LineBrush(3.0f, Color.IndianRed);
            _lineBrushRed.Load(GerbilPhysicsGame.GraphicsDevice);
        }

        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            //Not implemented as these sprites do not use this code.
        }

        /// <summary>
        /// true draws the texture as is and false mirrors it horizontally; text drawing ignores
        /// this because it always passes SpriteEffects.None.
        /// </summary>
        public void SetDirection(bool isDirectionRightToLeft)
        {
            _isDirectionIsRightToLeft = isDirectionRightToLeft;
            if (isDirectionRightToLeft)
            {
                _spriteEffects = SpriteEffects.None;
            }
            else
            {
                _spriteEffects = SpriteEffects.FlipHorizontally;
            }
        }

        /// <summary>
        /// Text sprites take scale and alpha from the appearance controller when one is set. They
        /// draw with a zero origin, so _position is the text's top-left corner, at layer depth 1.
        /// The debug outline is added for both kinds of sprite.
        /// </summary>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (!_isTextSprite)
            {
                base.Draw(elapsedTime, spriteBatch, spriteFont, fade);
            }
            else
            {
                if (_appearanceController != null)
                {
                    _scale = _appearanceController.Scale;
                    _fade = fade * _appearanceController.Alpha;
                }
                else
                {
                    _fade = fade;
                }
                // Fade multiplies the message colour, e.g. fade 0.5 with a controller alpha of 0.5
                // gives the colour at a quarter strength.
                _drawColor = _messageColor * _fade;
                spriteBatch.DrawString(SpriteSpriteFont, _message, _position, _drawColor, 0, Vector2.Zero, _scale, SpriteEffects.None, 1);
            }

            if (_screenManager.DebugPhysicsEnabled && _touchRectangleHUD.Width > 0 && _lineBrushRed != null)
            {
                DrawingHelper.DrawDebugRectangle(_touchRectangleHUD, spriteBatch, _lineBrushRed);
            }
        }

        /// <summary>
        /// The int casts truncate toward zero, so 10.7 becomes 10 and -0.5 becomes 0.
        /// </summary>
        public void SetTouchRectangleHUDCoords(float left, float top, float width, float height)
        {
            _touchRectangleHUD = new Rectangle((int)left, (int)top, (int)width, (int)height);
        }

        public void SetSelectedRectangleHUDCoords(float left, float top, float width, float height)
        {
            _selectedRectangleHUD = new Rectangle((int)left, (int)top, (int)width, (int)height);
        }

        /// <summary>
        /// Converts with the inherited ToWorldPositionFromScreen; only the stored position changes.
        /// </summary>
        public void SetPositionFromAScreenPosition(Vector2 newPositionScreen)
        {
            Vector2 worldPosition = ToWorldPositionFromScreen(newPositionScreen);
            _position = worldPosition;
        }

        public void SetPosition(Vector2 newPosition)
        {
            _position = newPosition;
        }

        public void SetRotation(float newRotation)
        {
            _rotation = newRotation;
        }

        /// <summary>
        /// Stores only the state; _imageExpressionString, which the constructor derived from the
        /// state, is not recomputed here.
        /// </summary>
        public void SetExpressionState(ExprState newExpressionState)
        {
            _expressionState = newExpressionState;
        }
    }
}
