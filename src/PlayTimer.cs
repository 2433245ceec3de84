using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;

namespace GP
{
    /// <summary>
    /// Timer counting how long player has been playing current level time.
    /// </summary>
    public class PlayTimer : Actor
    {
        // State variables.
        private bool _isRunning;
        private float _playTimeFullPrecision;                   // Play time so far since timer is running (play time).
        private float _playTimeRoundedOneDP_Previous;           // Previous play time display.
        private string _playTimeDisplayString;                  // Display string for current time.
        private string _playTimeDisplayStringForEffect;         // Display string for current time, for calculating length of container numeric time.
        private Vector2 _playTimeDisplayStringForEffectTextLength;  // Length of container for time display.
        private float _playTimeDisplayStringAsFloat;            // Play time (display) as float.

        #region Properties
        /// <summary>
        /// Accessor for property.
        /// Timer is running.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; }
        }

        /// <summary>
        /// Accesor for property.
        /// 
        /// Full precision play time.
        /// </summary>
        public float PlayTimeFullPrecision
        {
            get { return _playTimeFullPrecision; }
        }

        /// <summary>
        /// Accesor for property.
        /// 
        /// Display play time as float.
        /// </summary>
        public float PlayTimeDisplayStringAsFloat
        {
            get { return _playTimeDisplayStringAsFloat; }
        }
        #endregion

        /// <summary>
        /// Actor - counter type constructor.
        /// </summary>
        public PlayTimer(string tag, Vector2 position, GameplayScreen gameplayScreen, ScreenManager screenManager)
            : base(tag, position, null, gameplayScreen, screenManager)
        {
            // Texture should appear on screen.
            _supportsDrawing = true;
            _isRunning = false;
        }

        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            // Call base method to load texture.
            base.Load(texture, useThisNonCenterOrigin);

            _drawColor = Color.Wheat;
            _playTimeFullPrecision = 0f;
            _playTimeRoundedOneDP_Previous = 0f;
            _playTimeDisplayString = "0.0";
            // Only the whole part and the point are measured, so the point stays at _position.X as
            // digits are added, and the tenths digit sits to its right.
            _playTimeDisplayStringForEffect = "0.";
            _playTimeDisplayStringForEffectTextLength = _screenManager.SpriteFonts.MenuSpriteFont.MeasureString(_playTimeDisplayStringForEffect);
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (!_supportsDrawing || !_isVisible)
                return;

            // Adjust for fading.
            if (_appearanceController != null)
            {
                _scale = _appearanceController.Scale;
                // The controller's scale replaces _scale, and its alpha is multiplied by the
                // screen fade.
                _drawColor = Color.Wheat * (fade * _appearanceController.Alpha);
            }
            else
            {
                // Fading triggered by map goal reached, etc.
                _drawColor = Color.Wheat * (fade);
            }

            // Offset the text by the measured length of the effect string.
            Vector2 textPosition = new Vector2(_position.X - _playTimeDisplayStringForEffectTextLength.X, _position.Y);

            spriteBatch.DrawString(spriteFont, _playTimeDisplayString, textPosition, _drawColor);  // Playing time.                        
        }

        /// <summary>
        /// Timers are not affected by bombs.
        /// </summary>
        /// <param name="contactPoint"></param>
        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            // Empty method.
        }

        public override void Update(float elapsedTime)
        {
            // The base update runs even while the timer is stopped.
            base.Update(elapsedTime);

            // Don't care if timer isn't running.
            if (!_isRunning)
                return;

            // Update fields.
            _playTimeFullPrecision += elapsedTime;

            // Check for level timed out - clamp to limit.
            if (_playTimeFullPrecision > 7200.1f)
            {
                // 7200.1 s is two hours and a tenth. After the clamp, the next running update
                // passes the limit again, so the event is raised on every update until the timer
                // is stopped.
                OnLevelTimedOut();
                _playTimeFullPrecision = 7200.1f;
            }

            // Refresh display when the rounded time changes.
            float playTimeRoundedOneDP = (float)Math.Round(_playTimeFullPrecision, 1);
            // Both values come from the same Math.Round, so exact comparison holds. The strings
            // and MeasureString are rebuilt only when the shown tenth changes: 1.23 and 1.24 both
            // show 1.2.
            if (playTimeRoundedOneDP != _playTimeRoundedOneDP_Previous)
            {
                _playTimeRoundedOneDP_Previous = playTimeRoundedOneDP;
                _playTimeDisplayString = playTimeRoundedOneDP.ToString("0.0");
                _playTimeDisplayStringAsFloat = playTimeRoundedOneDP;
                // The whole part comes from the rounded value, so 9.96 shows "10.0" and measures
                // "10.", which agree with each other.
                _playTimeDisplayStringForEffect = ((int)playTimeRoundedOneDP).ToString() + ".";
                _playTimeDisplayStringForEffectTextLength = _screenManager.SpriteFonts.MenuSpriteFont.MeasureString(_playTimeDisplayStringForEffect);
            }
        }

        /// <summary>
        /// Raises an event when the level has timed out.
        /// </summary>
        protected virtual void OnLevelTimedOut()
        {
            // Raise event.
            EventOnLevelTimedOut(null, EventArgs.Empty);
        }
        /// <summary>
        /// Starting with an empty delegate means raising the event never needs a null check.
        /// </summary>
        public static event EventHandler<EventArgs> EventOnLevelTimedOut = delegate { };

        public override ActorTombStoneState GetTombStoneState()
        {
            // Call base method to get properties.
            ActorTombStoneState atss = base.GetTombStoneState();

            // Our additional properties.
            atss.IsRunning = _isRunning;
            atss.PlayTimeFullPrecision = _playTimeFullPrecision;

            return atss;
        }

        public override void SetTombStoneState(ActorTombStoneState atss)
        {
            // Call base method to use properties.
            base.SetTombStoneState(atss);

            // Our additional properties.
            _isRunning = atss.IsRunning;            
            // Only the running flag and the raw time are restored. The display strings refresh in
            // Update, only while the timer runs and only when the rounded tenth differs from the
            // last one shown.
            _playTimeFullPrecision = atss.PlayTimeFullPrecision;
        }
    }
}
