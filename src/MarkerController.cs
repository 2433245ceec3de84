using System;
using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// The off-screen arrow of a gerbil (HUD coordinates): visible while the gerbil is outside the trigger
    /// rectangle, placed at the gerbil's position held inside the display rectangle, and turned to point at it.
    /// </summary>
    public class MarkerController
    {
        private Rectangle _triggerRectangle;
        private Rectangle _displayRectangle;
        private Vector2 _trackingPosition;

        public Vector2 MarkerPosition { get; private set; }
        public float MarkerRotation { get; private set; }
        public bool MarkerIsVisible { get; private set; }

        public MarkerController(Rectangle triggerRectangle, Rectangle displayRectangle)
        {
            _triggerRectangle = triggerRectangle;
            _displayRectangle = displayRectangle;
        }

        /// <summary>
        /// Tells the marker where (HUD coordinates) the tracked object now is.
        /// </summary>
        public void UpdateTrackingPosition(Vector2 trackingPositionHUD)
        {
            _trackingPosition = trackingPositionHUD;
            // Recomputes at once so the marker properties match the new position; the elapsed time
            // is not used.
            Update(0.0f);
        }

        public void Update(float elapsedTime)
        {
            // Position truncated to whole pixels; Rectangle.Contains includes the left and top
            // edges but not the right and bottom.
            MarkerIsVisible = !_triggerRectangle.Contains((int)_trackingPosition.X, (int)_trackingPosition.Y);

            // Example: display right edge 800, gerbil at x 900, marker at 800, direction (100, 0),
            // rotation 0.
            MarkerPosition = new Vector2(
                MathHelper.Clamp(_trackingPosition.X, _displayRectangle.Left, _displayRectangle.Right),
                MathHelper.Clamp(_trackingPosition.Y, _displayRectangle.Top, _displayRectangle.Bottom));

            Vector2 direction = _trackingPosition - MarkerPosition;
            // Inside the display rectangle the direction is zero, so the previous rotation is
            // kept.
            if (direction != Vector2.Zero)
            {
                MarkerRotation = (float)Math.Atan2(direction.Y, direction.X);
            }
        }
    }
}
