using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// Makes something appear while active and disappear while inactive: a transition amount runs from 0 to 1
    /// (and back) over the appearance time. The alpha follows the transition; the scale is the maximum scale,
    /// times the bounce curve at the transition amount when a curve is loaded.
    /// </summary>
    public class AppearanceController
    {
        // as the appearance time an Actor gives when it sets up its controller
        private const float _defaultAppearanceTime = 0.8f;

        private Vector2 _maxScale;
        private Curve _curve;

        private float _fade;
        /// <summary>
        /// Until a Load call a full fade takes the default 0.8 s: 1 / 0.8 = 1.25 per second.
        /// </summary>
        private float _fadeSpeed = 1.0f / _defaultAppearanceTime;
        private float _alpha;
        private Vector2 _scale;
        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public float Alpha
        {
            get { return _alpha; }
        }

        public Vector2 Scale
        {
            get { return _scale; }
        }

        /// <summary>
        /// 0 = gone, 1 = fully there.
        /// </summary>
        public float TransitionAmount
        {
            get { return _fade; }
        }

        public AppearanceController(Vector2 maxScale)
        {
            _maxScale = maxScale;
            // Computes Alpha and Scale at once so they are valid before the first Update; with
            // fade 0 the alpha is 0.
            Recalculate();
        }

        /// <summary>
        /// Simple fade in/out over the given time.
        /// </summary>
        public void Load(float appearanceTime)
        {
            // Dropping the curve makes the scale a constant _maxScale in Recalculate.
            _curve = null;
            _fadeSpeed = 1.0f / appearanceTime;
            Recalculate();
        }

        /// <summary>
        /// Bounce in/out following the curve (evaluated from 0 to 1).
        /// </summary>
        public void Load(Curve curve)
        {
            Load(curve, _defaultAppearanceTime);
        }

        /// <summary>
        /// Bounce in/out following the curve (evaluated from 0 to 1) over the given time.
        /// </summary>
        public void Load(Curve curve, float appearanceTime)
        {
            _curve = curve;
            _fadeSpeed = 1.0f / appearanceTime;
            Recalculate();
        }

        /// <summary>
        /// Jumps to a transition amount (0 restarts the appearance).
        /// </summary>
        public void SetFadeImmediately(float fade)
        {
            _fade = MathHelper.Clamp(fade, 0.0f, 1.0f);
            Recalculate();
        }

        public void SetMaxScale(float maxScale)
        {
            _maxScale = new Vector2(maxScale, maxScale);
            Recalculate();
        }

        public void Update(float elapsedTime)
        {
            if (_isActive)
            {
                // At 1.25 per second and 1/60 s per update the fade moves by about 0.021 each
                // call.
                _fade = MathHelper.Min(_fade + elapsedTime * _fadeSpeed, 1.0f);
            }
            else
            {
                _fade = MathHelper.Max(_fade - elapsedTime * _fadeSpeed, 0.0f);
            }

            Recalculate();
        }

        private void Recalculate()
        {
            _alpha = _fade;

            if (_curve == null)
            {
                _scale = _maxScale;
            }
            else
            {
                // Update and SetFadeImmediately keep _fade within 0..1, the range the curve is
                // read over.
                _scale = _maxScale * _curve.Evaluate(_fade);
            }
        }

        public AppearanceControllerTombStoneState GetTombStoneState()
        {
            AppearanceControllerTombStoneState actss = new AppearanceControllerTombStoneState();

            actss.Alpha = _alpha;
            actss.Scale = _scale;
            actss.Fade = _fade;
            actss.FadeSpeed = _fadeSpeed;
            actss.IsActive = _isActive;

            return actss;
        }

        public void SetTombStoneState(AppearanceControllerTombStoneState actss)
        {
            // Alpha and scale are restored as saved; the curve and maximum scale are not part of
            // the state, so the next Update recalculates from what this instance holds.
            _alpha = actss.Alpha;
            _scale = actss.Scale;
            _fade = actss.Fade;
            _fadeSpeed = actss.FadeSpeed;
            _isActive = actss.IsActive;
        }
    }
}
