/*
 * Provides a HUD button for the gameplay screen, drawn either as a pair of up/down icon textures
 * or as a three-slice panel (left cap, stretched middle, right cap) with text centered on it. The
 * constructor copies sizes from the definition, and SetMessage may enlarge them to fit the text.
 * Initialize then builds the touch rectangle from the position and size, so it must run after both
 * are final. LoadContent creates the AppearanceController, which Update advances and Draw reads
 * for the fade alpha; Update, Draw and both tombstone methods dereference it, so LoadContent must
 * come first. HandleInput and HandleTap turn touches inside the rectangle into a pressed look and
 * OnPress events, and the tombstone methods capture and restore the button's state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP
{
    public sealed class GameplayScreenButton
    {
        /// <summary>
        /// Gates HandleTap and HandleInput: while false both return false at once and never raise
        /// OnPress.
        /// </summary>
        private bool _isActive;
        private AppearanceController _appearanceController;
        /// <summary>
        /// Touch area in HUD coordinates, 20% wider and 10% taller than _widthMid by _height; it is
        /// built only in Initialize, so later SetPosition or SetMessage calls do not move or resize
        /// it.
        /// </summary>
        private Rectangle _touchRectangleHUD;
        private LineBrush _lineBrushRed;

        private float _transitionAmount;
        private GameplayScreen _gameplayScreen;
        private ScreenManager _screenManager;
        private Vector2 _position;
        /// <summary>
        /// Width of the middle slice only; in text mode each end cap adds sixW more when drawn.
        /// </summary>
        private int _widthMidBacker;
        private int _height;

        private GPSButtonColor _gPSButtonColor;
        private string _message;

        private Texture2D _iconUp;
        private Texture2D _iconDown;
        private bool _isUsingIcon;

        /// <summary>
        /// Reset to Up at the start of every HandleInput and set to Down only while a touch is held
        /// inside the rectangle; it chooses which textures Draw uses.
        /// </summary>
        private GPSButtonState _gPSButtonState;

        //graphical
        private float _fade;

        private int _widthMid
        {
            get { return _widthMidBacker; }
            set { _widthMidBacker = value; }
        }

        /// <summary>
        /// Text offset from _position, computed in SetMessage to center the message in the middle
        /// slice.
        /// </summary>
        private Vector2 _positionTextOffset;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // The flag reaches the appearance controller only once LoadContent has created it;
                // SetTombStoneState writes the field directly, and the controller takes its flag
                // from its own restored state.
                _isActive = value;
                if (_appearanceController != null)
                {
                    _appearanceController.IsActive = value;
                }
            }
        }

        /// <summary>
        /// The empty delegate initializers let the events be raised with no null check, even when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler<EventArgs> OnPress = delegate { };
        public event EventHandler<EventArgs> OnRelease = delegate { };


        public GameplayScreenButton(GameplayScreen gameplayScreen, GameplayScreenButtonDefinition bdef)
        {
            _gameplayScreen = gameplayScreen;
            _screenManager = _gameplayScreen.ScreenManager;

            _widthMid = bdef.widthMid;
            _height = bdef.height;
            _gPSButtonColor = bdef.gPSButtonColor;

            _isUsingIcon = bdef.isUsingIcon;

            // SetMessage reads _isUsingIcon, _widthMid and _height, so they are assigned first; it
            // may then enlarge the width and height.
            SetMessage(bdef.message);
            SetPosition(bdef.position);
        }

        public void Initialize()
        {
            _fade = 1.0f;

            // With a width of 200 and a height of 50, the touch area is 240 by 55 with its
            // top-left corner at _position; the end caps are not included in this size.
            _touchRectangleHUD = new Rectangle((int)_position.X, (int)_position.Y, (int)(_widthMid * 1.2f), (int)(_height * 1.1f));
        }

        public void LoadContent(float appearanceTime)
        {
            _lineBrushRed = new LineBrush(3, Color.IndianRed);
            _lineBrushRed.Load(GerbilPhysicsGame.GraphicsDevice);

            // The controller's Alpha becomes the fade in Draw; IsActive is forwarded to it from
            // here on.
            _appearanceController = new AppearanceController(Vector2.One);
            _appearanceController.Load(appearanceTime);
        }

        public void LoadContent(Texture2D iconUp, Texture2D iconDown, float appearanceTime)
        {
            LoadContent(appearanceTime);

            // The icons are stored only when both are non-null; otherwise any icons set earlier
            // stay in place.
            if (iconUp != null && iconDown != null)
            {
                _iconUp = iconUp;
                _iconDown = iconDown;
            }
        }

        public void LoadContent(Texture2D iconUp, Texture2D iconDown)
        {
            // Uses a default appearance time of 1.6.
            LoadContent(iconUp, iconDown, 1.6f);
        }

        public void SetPosition(Vector2 pos)
        {
            _position = pos;
        }

        public void SetMessage(string message)
        {
            _message = message;

            // Icon buttons skip text measuring, so their size stays exactly as defined.
            if (_isUsingIcon)
            {
                return;
            }

            Vector2 messageSize = _screenManager.SpriteFonts.MenuSpriteFont.MeasureString(_message);

            Vector2 dimensions = _gameplayScreen.Camera.ToHUDDistanceFromScreen(messageSize);

            Vector2 dMessageSize = messageSize;

            // Size only grows to fit the measured text and never shrinks below the defined width
            // and height.
            if (dMessageSize.X > _widthMid)
            {
                _widthMid = (int)dMessageSize.X;
            }

            if (dMessageSize.Y > _height)
            {
                _height = (int)dMessageSize.Y;
            }

            _positionTextOffset = Vector2.Zero;
            // Centers the text. For example, a middle width of 200 and text 150 wide give deltaX
            // 50 and an X offset of 25, which becomes 40 after the fixed nudge below. Gaps of 1
            // pixel or less leave that axis at zero.
            float deltaX = _widthMid - dMessageSize.X;
            if (deltaX > 1)
            {
                _positionTextOffset.X = (deltaX) / 2;
            }

            float deltaY = _height - (dMessageSize.Y);
            if (deltaY > 1)
            {
                _positionTextOffset.Y = (deltaY) / 2;
            }
            // A fixed nudge of 15 pixels right and 3 down is added after centering, in both axes.
            _positionTextOffset += new Vector2(15, 3);
        }

        /// <summary>
        /// Tests the location against the HUD rectangle with no camera conversion, so callers must
        /// pass HUD coordinates; returns true when the tap was consumed and OnPress was raised.
        /// </summary>
        public bool HandleTap(Vector2 loc)
        {
            if (!_isActive)
            {
                return false;
            }

            if (_touchRectangleHUD.Contains(loc))
            {
                OnPress(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        public bool HandleInput(InputState input)
        {
            if (!_isActive)
            {
                return false;
            }

            bool handled = false;
            // Starts every frame as Up, so the button shows Down only on frames where a touch is
            // held inside it.
            _gPSButtonState = GPSButtonState.Up;
            Vector2 loc = Vector2.Zero;

            if (input.IsGameTouch(out loc))
            {
                // Touch positions arrive in screen space and are converted to HUD space before the
                // rectangle test.
                Vector2 t = _gameplayScreen.Camera.ToHUDPositionFromScreen(loc);

                if (_touchRectangleHUD.Contains(t))
                {
                    _gPSButtonState = GPSButtonState.Down;
                    handled = true;
                }
            }


            Vector2 loc2 = Vector2.Zero;

            // The tap check is separate from the held-touch check, so one frame can both set Down
            // and raise OnPress; handled is true if either check hit.
            if (input.IsGameTap(out loc2))
            {
                Vector2 t = _gameplayScreen.Camera.ToHUDPositionFromScreen(loc2);

                if (_touchRectangleHUD.Contains(t))
                {
                    OnPress(this, EventArgs.Empty);
                    handled = true;

                }
            }


            return handled;
        }

        /// <summary>
        /// Snapshots the state for tombstoning; icon textures, the line brush and the icon flag are
        /// not saved, so LoadContent must rebuild them.
        /// </summary>
        public GameplayScreenButtonTombStoneState GetTombStoneState()
        {
            GameplayScreenButtonTombStoneState gpsbtss
                = new GameplayScreenButtonTombStoneState();

            gpsbtss.IsActive = _isActive;
            gpsbtss.AppearanceControllerTombStoneState = _appearanceController.GetTombStoneState();
            gpsbtss.TouchRectangleHUD = _touchRectangleHUD;

            gpsbtss.TransitionAmount = _transitionAmount;

            gpsbtss.Position = _position;
            gpsbtss.WidthMid = _widthMid;
            gpsbtss.Height = _height;
            gpsbtss.GPSButtonColor = _gPSButtonColor;
            gpsbtss.Message = _message;

            gpsbtss.GPSButtonState = _gPSButtonState;


            gpsbtss.Fade = _fade;

            gpsbtss.PositionTextOffset = _positionTextOffset;


            return gpsbtss;
        }

        public void SetTombStoneState(GameplayScreenButtonTombStoneState gpsbtss)
        {
            _isActive = gpsbtss.IsActive;
            // Needs the appearance controller from LoadContent to exist before restoring.
            _appearanceController.SetTombStoneState(gpsbtss.AppearanceControllerTombStoneState);
            _touchRectangleHUD = gpsbtss.TouchRectangleHUD;

            _transitionAmount = gpsbtss.TransitionAmount;

            _position = gpsbtss.Position;
            _widthMid = gpsbtss.WidthMid;
            _height = gpsbtss.Height;
            _gPSButtonColor = gpsbtss.GPSButtonColor;
            _message = gpsbtss.Message;

            _gPSButtonState = gpsbtss.GPSButtonState;


            _fade = gpsbtss.Fade;

            _positionTextOffset = gpsbtss.PositionTextOffset;
        }

        public void Update(float elapsedTime)
        {
            // Advancing the controller is what drives the fade that Draw reads.
            _appearanceController.Update(elapsedTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            Draw(gameTime, sb, Color.White);
        }

        public void Draw(GameTime gameTime, SpriteBatch sb, Color tint)
        {
            // The fade is refreshed from the controller on every draw, so the saved Fade value is
            // overwritten on the next frame.
            _fade = _appearanceController.Alpha;

            // Skips drawing entirely once the button is nearly transparent.
            if (_fade < 0.001f)
            {
                return;
            }

            // Scaling the whole color by the alpha fades the button out, for example a fade of 0.5
            // halves every channel of the tint.
            Color fadeColor = tint * _fade;

            if (_isUsingIcon)
            {
                Texture2D texture;

                if (_gPSButtonState == GPSButtonState.Up)
                {
                    texture = _iconUp;
                }
                else
                {
                    texture = _iconDown;
                }

                // The icon is stretched to the middle width and height, with no end caps.
                sb.Draw(texture, new Rectangle((int)_position.X, (int)_position.Y, (int)_widthMid, (int)_height), fadeColor);
            }
            else
            {
                // End-cap width scales with height by 12/43: a height of 43 gives 12, and a height
                // of 60 gives 16.74, truncated to 16.
                int sixW = (int)(12.0f / 43.0f * _height);

                Texture2D leftT;
                Texture2D midT;
                Texture2D rightT;

                if (_gPSButtonState == GPSButtonState.Up)
                {
                    if (_gPSButtonColor == GPSButtonColor.Blue)
                    {
                        leftT = _screenManager.ButtonBlueUpLeft;
                        midT = _screenManager.ButtonBlueUpMid;
                        rightT = _screenManager.ButtonBlueUpRight;
                    }
                    else
                    {
                        leftT = _screenManager.ButtonGoldUpLeft;
                        midT = _screenManager.ButtonGoldUpMid;
                        rightT = _screenManager.ButtonGoldUpRight;
                    }
                }
                else
                {
                    if (_gPSButtonColor == GPSButtonColor.Blue)
                    {
                        leftT = _screenManager.ButtonBlueDownLeft;
                        midT = _screenManager.ButtonBlueDownMid;
                        rightT = _screenManager.ButtonBlueDownRight;
                    }
                    else
                    {
                        leftT = _screenManager.ButtonGoldUpLeft;
                        midT = _screenManager.ButtonGoldUpMid;
                        rightT = _screenManager.ButtonGoldUpRight;
                    }
                }

                // Caps sit on both sides of the middle slice, so the drawn width is sixW +
                // _widthMid + sixW.
                sb.Draw(leftT, new Rectangle((int)_position.X, (int)_position.Y, sixW, (int)_height), fadeColor);
                sb.Draw(midT, new Rectangle((int)_position.X + sixW, (int)_position.Y, (int)_widthMid, (int)_height), fadeColor);
                sb.Draw(rightT, new Rectangle((int)_position.X + sixW + _widthMid, (int)_position.Y, sixW, (int)_height), fadeColor);





                SpriteFont font = _screenManager.SpriteFonts.MenuSpriteFont;

                Vector2 messageSize = _screenManager.SpriteFonts.MenuSpriteFont.MeasureString(_message);

                Color messageColorFade = Color.Wheat * _fade;

                // The text is drawn in wheat, faded by the same alpha as the panel.
                sb.DrawString(font, _message, _position + _positionTextOffset, messageColorFade);
            }

            // With physics debugging on, the touch area is outlined, but only once the rectangle
            // has been built and the brush loaded.
            if (_screenManager.DebugPhysicsEnabled)
            {
                if (_touchRectangleHUD.Width > 0)
                {
                    if (_lineBrushRed != null)
                    {
                        DrawingHelper.DrawDebugRectangle(_touchRectangleHUD, sb, _lineBrushRed);
                    }
                }
            }
        }

        public void Log()
        {
            Logging.WriteLine("Button fade {0}, Appear Cont Alpha {1}", _fade, _appearanceController.Alpha);
        }

    }
}
