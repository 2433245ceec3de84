/*
 * Shows a modal popup with an optional title, a wrapped message and one or two buttons, and keeps
 * the game paused from LoadContent until UnloadContent. LoadContent measures the text to size a
 * centred background rectangle, builds the button entries with CalculateButtons, widens the box
 * until the buttons fit, and picks a background texture by aspect ratio. Each frame, HandleInput
 * maps touches through the inverse camera matrix onto the button rectangles; releasing while a
 * button is still touched raises Accepted or Cancelled and exits. Draw darkens the screens behind,
 * evaluates the bounce curves for zoom and alpha, and draws background, text and buttons through
 * that same matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Audio;

namespace GP
{
    /// <summary>
    /// Subclasses can override SetTextSizePostionAndRectangle and DrawText to change layout and
    /// content while reusing the button handling.
    /// </summary>
    internal class MessageBoxScreen : GameScreen
    {
        public MessageBoxTransitionEffect TransitionEffect => _transitionEffect;

        /// <summary>
        /// Raised when the first button is released over, or when Back is pressed in any layout
        /// other than OKCancel and YesNo.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        /// <summary>
        /// Raised when the second button is released over in any layout but OK, or when Back is
        /// pressed for OKCancel and YesNo.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        /// <summary>
        /// Horizontal and vertical padding between the text block and the background rectangle.
        /// </summary>
        protected const int _constHPad = 32;
        protected const int _constVPad = 16;
        /// <summary>
        /// Vertical distance between text lines; one extra increment is also reserved below for the
        /// button row.
        /// </summary>
        private const float _constLineIncrement = 60.0f;
        private const float _constTextScale = 1.0f;

        private string _title; 
        protected string _message;
        private List<string> _textAsList;

        private Texture2D _gradientTexture;
        private Texture2D _backgroundTexture;

        protected MessageBoxButtons _messageBoxButtons;

        protected MenuEntry _okMenuEntry;
        protected MenuEntry _cancelMenuEntry;

        private SpriteBatchTexts _spriteBatchTexts;

        private MessageBoxTransitionEffect _transitionEffect;
        /// <summary>
        /// Minimum text width; LoadContent may grow it until the buttons fit.
        /// </summary>
        protected int _boxWidth = 580;

        /// <summary>
        /// Extra scale the camera matrix applies on top of the bounce zoom.
        /// </summary>
        protected float _messageBoxScreenScale = Dashboard.MenuCameraZoom * 1.1f;
        private readonly float _halfScreenX = GerbilPhysicsGame.ScreenX / 2;
        private readonly float _halfScreenY = GerbilPhysicsGame.ScreenY / 2;
        protected float _messageBoxCenterX = GerbilPhysicsGame.ScreenX / 2;
        protected float _messageBoxCenterY = GerbilPhysicsGame.ScreenY / 2;

        /// <summary>
        /// Zoom factors set from the bounce curves on each Draw; they stay 0 until the first Draw.
        /// </summary>
        private float _cameraMatrixZoomX = 0.0f;
        private float _cameraMatrixZoomY = 0.0f;
        private float _cameraMatrixRotation = 0.0f;

        /// <summary>
        /// Scales and rotates the popup about the screen centre, then moves that centre to the
        /// message box centre; with both zooms at 1, a scale s and equal centres, a point 100
        /// pixels right of centre is drawn 100*s pixels right.
        /// </summary>
        protected Matrix _cameraMatrixFixedAndCentred =>
            Matrix.Identity *
            Matrix.CreateTranslation(new Vector3(-_halfScreenX, -_halfScreenY, 0)) *
            Matrix.CreateScale(_cameraMatrixZoomX * _messageBoxScreenScale, _cameraMatrixZoomY * _messageBoxScreenScale, _cameraMatrixZoomY) *
            Matrix.CreateRotationZ(_cameraMatrixRotation) * 
            Matrix.CreateTranslation(new Vector3(_messageBoxCenterX, _messageBoxCenterY, 0));

        protected Vector2 _textSize;
        protected Vector2 _textPosition;

        protected Rectangle _backgroundRectangle;

        protected Color _textColor;

        private Color _shadowColor;
        private Color _shadowButtonColor;
        protected Color _mainColor;

        Rectangle _okButtonDestination;
        Rectangle _cancelButtonDestination;

        AudioManager _audioManager;

        /// <summary>
        /// Limits the move sound to once per press; it is reset on any frame with no touch.
        /// </summary>
        bool _touchSoundPlayed;
        bool _unTouchSoundPlayed;

        /// <summary>
        /// Fraction of full darkening applied behind the popup, further scaled by TransitionAlpha.
        /// </summary>
        protected float _backgroundFadeAmount;
        private bool _hasBoxWidthBeenAltered = false;

        /// <summary>
        /// Defaults to an OK-only box 580 wide.
        /// </summary>
        public MessageBoxScreen() : this("~1This screen created by tombstoning~", MessageBoxButtons.OK, 580){ }

        /// <summary>
        /// Without a button choice, the default is OK and Cancel.
        /// </summary>
        public MessageBoxScreen(string message, int boxWidth) : this("", message, MessageBoxButtons.OKCancel, boxWidth){ }

        public MessageBoxScreen(string title, string message, int boxWidth) : this(title, message, MessageBoxButtons.OKCancel, boxWidth){ }

        public MessageBoxScreen(string message, MessageBoxButtons messageBoxButtons, int boxWidth) : this("", message, messageBoxButtons, boxWidth){ }

        /// <summary>
        /// The four named layouts append a newline to the message; any other value leaves it
        /// unchanged.
        /// </summary>
        public MessageBoxScreen(string title, string message, MessageBoxButtons messageBoxButtons, int boxWidth){
            _boxWidth = boxWidth;
            _messageBoxButtons = messageBoxButtons;
            _title = title;
            EnabledGestures = GestureType.Tap;

            switch (messageBoxButtons){
                case MessageBoxButtons.OKCancel:
                    _message = message + "\n";
                    break;
                case MessageBoxButtons.OK:
                    _message = message + "\n";
                    break;
                case MessageBoxButtons.YesNo:
                    _message = message + "\n";
                    break;
                case MessageBoxButtons.OKSkip:
                    _message = message + "\n";
                    break;
                default:
                    _message = message;
                    break;
            }

            // Both transitions take 0.33 seconds and use the bounce effect.
            this.IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.33);
            TransitionOffTime = TimeSpan.FromSeconds(0.33);
            _transitionEffect = MessageBoxTransitionEffect.Bounce;
            _textColor = Dashboard.PopupTextColor;
            _shadowColor = Color.Green;
            _mainColor = Color.White;
            _shadowButtonColor = Color.DarkGreen;
        }

        public override void LoadContent(){
            ContentManager content = this.ScreenManager.Game.Content;
            _gradientTexture = content.Load<Texture2D>("Textures/System/gradient");
            _audioManager = (AudioManager) GerbilPhysicsGame.GameServices.GetService(typeof(AudioManager));

            _spriteBatchTexts = new SpriteBatchTexts();
            _spriteBatchTexts.LoadContent(content, this.ScreenManager, this.ScreenManager.SpriteFonts.MenuSpriteFont);

            // The layout must be computed before CalculateButtons, which places the buttons
            // relative to _backgroundRectangle.
            SetTextSizePostionAndRectangle();

            _cameraMatrixRotation = 0.0f;

            ScreenManager.IsGamePaused = true;

            CalculateButtons();

            // Grows _boxWidth one pixel at a time until each button's right edge fits inside the
            // box, measured from the current background's left edge. With the left edge at 100, a
            // width of 580 and a Cancel rectangle ending at 700, the width reaches 600 before the
            // extra 10 is added.
            if(_okMenuEntry != null){
                while(_okMenuEntry.TouchRectangleHUD.Right > _backgroundRectangle.Left + _boxWidth){
                    _hasBoxWidthBeenAltered = true;
                    _boxWidth++;
                }
            }
            if (_cancelMenuEntry != null){
                while (_cancelMenuEntry.TouchRectangleHUD.Right > _backgroundRectangle.Left + _boxWidth){
                    _hasBoxWidthBeenAltered = true;
                    _boxWidth++;
                }
            }
            // After growing, the layout and buttons are rebuilt so the wider box is re-centred and
            // the buttons move with it.
            if(_hasBoxWidthBeenAltered){
                _boxWidth += 10;
                SetTextSizePostionAndRectangle();
                CalculateButtons();
            }


            // Boxes with a width-to-height ratio above 1.6 get the 175 texture; all others get the
            // 231 texture.
            float aRatio = (float)_backgroundRectangle.Width / _backgroundRectangle.Height;

            if (aRatio > 1.6f){ // 7:4     1.75
                _backgroundTexture = content.Load<Texture2D>("Textures/Menus/menu_popup_background175");
            }else{ // 14:9    1.55555555555
                _backgroundTexture = content.Load<Texture2D>("Textures/Menus/menu_popup_background231");
            }

            _backgroundFadeAmount = 0.666f;
        }

        /// <summary>
        /// OK sits 40 pixels from the box's left edge and Cancel 250; both are 60 high, with their
        /// tops 74 pixels above the box bottom. The entries are recreated on each call, replacing
        /// earlier ones, and only OK is created for layouts not listed.
        /// </summary>
        private void CalculateButtons(){
            _okButtonDestination = new Rectangle(_backgroundRectangle.X + 40, (_backgroundRectangle.Y + _backgroundRectangle.Height) - 74, 
                                                 120, 60);

            _cancelButtonDestination = new Rectangle(_backgroundRectangle.X + 250, (_backgroundRectangle.Y + _backgroundRectangle.Height) - 74, 
                                                     160, 60);

            switch (_messageBoxButtons){
                case MessageBoxButtons.OKCancel:
                    _okMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_OK, 0, false, true, _okButtonDestination);
                    _cancelMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_Cancel, 0, false, true, _cancelButtonDestination);
                    break;
                case MessageBoxButtons.YesNo:
                    _okMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_Yes, 0, false, true, _okButtonDestination);
                    _cancelMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_No, 0, false, true, _cancelButtonDestination);
                    break;
                case MessageBoxButtons.OKSkip:
                    _okMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_OK, 0, false, true, _okButtonDestination);
                    _cancelMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_Skip, 0, false, true, _cancelButtonDestination);
                    break;
                default:
                    _okMenuEntry = new MenuEntry(this, GP.Localisation.MenuResource.Button_OK, 0, false, true, _okButtonDestination);
                    break;
            }
        }

        /// <summary>
        /// Measures the title and the wrapped message in MenuSpriteFont, then centres the text
        /// block in the viewport.
        /// </summary>
        protected virtual void SetTextSizePostionAndRectangle(){
            SpriteFont sf = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            float w = 0, h = 0;

            // The wrap width is the larger of the box width and the title width. Lines are split
            // on the two-character sequence backslash-n, then each piece is wrapped to that pixel
            // width.
            w = MathHelper.Max(_boxWidth, sf.MeasureString(_title).X);
            _textAsList = _message.Split(new[] { "\\n" }, StringSplitOptions.None).SelectMany(line => line.PixelPerfectWordWrap(sf, _constTextScale, (int)w)).ToList();

            // The block widens to the widest wrapped line.
            foreach (string item in _textAsList){
                w = MathHelper.Max(w, sf.MeasureString(item).X);
            }

            // Height is one line increment per wrapped line, plus one more increment and 1 pixel;
            // 3 lines give 60*3 + 1 + 60 = 241.
            h = _constLineIncrement * _textAsList.Count + 1.0f + _constLineIncrement;


            _textSize = new Vector2(w, h);
            // The background extends past the text block by the padding on every side and by one
            // more line increment below; a 580 by 241 block gives a 644 by 333 background.
            _textPosition = (viewportSize - _textSize) / 2;
            _backgroundRectangle = new Rectangle((int)_textPosition.X - _constHPad, (int)_textPosition.Y - _constVPad, (int)_textSize.X + _constHPad * 2,
                                                (int)(_textSize.Y + _constLineIncrement + 2.0f * _constVPad));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen){
            Vector2 touchPosition = Vector2.Zero;

            ScreenManager.IsGamePaused = true;

            UpdateButtons(gameTime);
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Updates both entries with isSelected set to false, which advances their fades and keeps
        /// their rectangles.
        /// </summary>
        protected void UpdateButtons(GameTime gameTime){
            if (_cancelMenuEntry != null)
                _cancelMenuEntry.Update(this, false, gameTime);

            if (_okMenuEntry != null)
                _okMenuEntry.Update(this, false, gameTime);
        }

        /// <summary>
        /// Unpauses the game when the popup's content is released.
        /// </summary>
        public override void UnloadContent(){
            base.UnloadContent();

            ScreenManager.IsGamePaused = false;
        }

        public override void HandleInput(InputState input, GameTime gameTime){
            // Back always closes the box: OKCancel and YesNo treat it as Cancel, and all other
            // layouts treat it as Accept.
            if (input.GetRawInput_Gamepad(PlayerIndex.One).Buttons.Back == ButtonState.Pressed){
                switch (_messageBoxButtons){
                    default:
                        if (Accepted != null)
                            Accepted(this, new PlayerIndexEventArgs(PlayerIndex.One));

                        break;
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.YesNo:
                        if (Cancelled != null)
                            Cancelled(this, new PlayerIndexEventArgs(PlayerIndex.One));

                        break;
                }
                ExitScreen();
            }


            Vector2 touchPosition = Vector2.Zero;

            // While a touch is held, its screen position is mapped into popup space with the
            // inverse camera matrix, so it matches the button rectangles.
            if (input.IsMenuTouch(out touchPosition)){
                Vector2 mouseOrTouchPosition = Vector2.Transform(touchPosition, Matrix.Invert(_cameraMatrixFixedAndCentred));

                if (_okMenuEntry != null){
                    if (_okMenuEntry.TouchRectangleHUD.Contains(mouseOrTouchPosition)){
                        // The move sound plays once per press, shared by both buttons.
                        if (!_touchSoundPlayed){
                            _touchSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0);
                        }

                        _okMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else{
                        if (_okMenuEntry.IsTouched)
                            _okMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                }

                if (_cancelMenuEntry != null){
                    if (_cancelMenuEntry.TouchRectangleHUD.Contains(mouseOrTouchPosition)){
                        if (!_touchSoundPlayed){
                            _touchSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0);
                        }

                        _cancelMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else{
                        if (_cancelMenuEntry.IsTouched)
                            _cancelMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                }
            }
            else{
                // No touch this frame: a button that is still marked touched was released over it,
                // so it is activated.
                _touchSoundPlayed = false;
                _unTouchSoundPlayed = false;

                if (_okMenuEntry != null && _okMenuEntry.IsTouched){   // has been touched AND RELEASED
                    _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0);

                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(PlayerIndex.One));

                    ExitScreen();
                }

                // Releasing on the second button raises Cancelled and exits in every layout except
                // OK.
                if (_cancelMenuEntry != null && _cancelMenuEntry.IsTouched){   // has been touched AND RELEASED
                    _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0);

                    if (_messageBoxButtons != MessageBoxButtons.OK){
                        if (Cancelled != null)
                            Cancelled(this, new PlayerIndexEventArgs(PlayerIndex.One));

                        ExitScreen();
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime){
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.SpriteFonts.MenuSpriteFont;

            // Darken down any other screens that were drawn beneath the popup.
            DrawFadeToDarkenScreenBehind(_backgroundFadeAmount);

            float alphaFade = 0;

            // Sets the camera zooms as a side effect, so it must run before Begin uses the matrix.
            alphaFade = CalculateZoomAndAlpha();

            // Draw the background rectangle.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, _cameraMatrixFixedAndCentred);

            // Background, text and buttons are drawn in one batch under the camera matrix, so they
            // bounce together.
            DrawBackground(spriteBatch, alphaFade);
            DrawText(spriteBatch, alphaFade);

            DrawButtons(gameTime);

            spriteBatch.End();

        }

        protected virtual void DrawText(SpriteBatch sb, float alphaFade){
            int i = 0;
            SpriteFont sf = this.ScreenManager.SpriteFonts.MenuSpriteFont;

            if (_title != null && _title.Length > 0){
                Vector2 v = new Vector2(_textPosition.X, _textPosition.Y + (i * _constLineIncrement));

                _spriteBatchTexts.Draw(sb, _title, v, _textColor * alphaFade, _mainColor * alphaFade, false);

                i++;
            }

            foreach (string item in _textAsList){
                Vector2 v = new Vector2(_textPosition.X, _textPosition.Y + (i * _constLineIncrement));
                _spriteBatchTexts.Draw(sb, item, v, _textColor * alphaFade, _mainColor * alphaFade, false);

                i++;
            }
        }

        protected void DrawBackground(SpriteBatch spriteBatch, float alphaFade){
            spriteBatch.Draw(_backgroundTexture, _backgroundRectangle, _mainColor * alphaFade);
        }

        /// <summary>
        /// Buttons are drawn at the top-left of their destination rectangles; MenuEntry draws the
        /// left cap just left of that point.
        /// </summary>
        protected void DrawButtons(GameTime gameTime){
            if (_cancelMenuEntry != null)
                _cancelMenuEntry.Draw(this, new Vector2(_cancelButtonDestination.X,
                                      _cancelButtonDestination.Y), _cancelMenuEntry.IsTouched, gameTime);

            if (_okMenuEntry != null)
                _okMenuEntry.Draw(this, new Vector2(_okButtonDestination.X, _okButtonDestination.Y), _okMenuEntry.IsTouched, gameTime);
        }

        /// <summary>
        /// Zoom always follows the horizontal and vertical bounce curves of TransitionAlpha. Alpha
        /// follows the alpha curve only during a bounce transition and equals TransitionAlpha
        /// otherwise.
        /// </summary>
        protected float CalculateZoomAndAlpha(){
            bool bouncedInputWindow = (_transitionEffect == MessageBoxTransitionEffect.Bounce &&
                                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.TransitionOff));

            float alphaFade;

            if (bouncedInputWindow){
                _cameraMatrixZoomX = _screenManager.CurveBounceWindow_H.Evaluate(TransitionAlpha);
                _cameraMatrixZoomY = _screenManager.CurveBounceWindow_V.Evaluate(TransitionAlpha);
                alphaFade = _screenManager.CurveBounceWindow_A.Evaluate(TransitionAlpha);
            }else{
                _cameraMatrixZoomX = _screenManager.CurveBounceWindow_H.Evaluate(TransitionAlpha);
                _cameraMatrixZoomY = _screenManager.CurveBounceWindow_V.Evaluate(TransitionAlpha);
                alphaFade = TransitionAlpha;
            }

            return alphaFade;
        }

        /// <summary>
        /// Darkening scales with both the transition and the given amount: a fully transitioned
        /// screen with 0.666 darkens by 0.666.
        /// </summary>
        protected void DrawFadeToDarkenScreenBehind(float fadeAmount){
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * fadeAmount);
        }
    }
}
