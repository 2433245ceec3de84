using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GP.Controls
{
    /// <summary>
    /// A column of equal rows (each Size high, Size wide) seen through a window of a few rows.
    /// A vertical drag moves the rows with the finger; a flick sends them gliding to a stop;
    /// pulled past either end they spring back. Taps go to the row under the finger.
    /// Shared by the achievements and leaderboards panels.
    /// </summary>
    internal abstract class ScrollingPanelControl : PanelControl
    {
        /// <summary>
        /// Update multiplies the speed by Math.Pow(0.05, seconds), so 5% is left after one second
        /// at any frame rate. At 60 frames a second, each frame keeps about 0.951 of the speed.
        /// </summary>
        private const float _glideFrictionPerSecond = 0.05f;    // part of the flick speed left after one second
        /// <summary>
        /// Each frame closes min(1, 10 × seconds) of the gap to the end. At 60 frames a second that
        /// is a sixth of the gap. A frame of 0.1 s or longer closes it in one step.
        /// </summary>
        private const float _springRate = 10f;                  // how fast rows pulled past an end return, per second
        /// <summary>
        /// A 10 pixel drag moves the rows only 4 pixels once they already lie past an end.
        /// </summary>
        private const float _edgeResistance = 0.4f;             // drag response past either end

        private readonly Camera _camera;
        private readonly int _visibleRows;

        private float _scrollY;         // how far the rows are scrolled up; 0 shows the first row at the top
        private float _velocityY;       // HUD pixels per second
        private bool _isDragging;

        protected ScrollingPanelControl(Camera camera, int visibleRows)
        {
            _camera = camera;
            _visibleRows = visibleRows;
        }

        /// <summary>
        /// Setting the position stops any glide so the new place holds. The value is not clamped:
        /// one past an end springs back on the next Update that is not during a drag.
        /// </summary>
        protected float ScrollY
        {
            get { return _scrollY; }
            set
            {
                _scrollY = value;
                _velocityY = 0;
            }
        }

        protected float ViewHeight
        {
            get { return _visibleRows * Size.Y; }
        }

        protected float MaxScrollY
        {
            // Zero when every row fits in the window. With Size.Y 100 and 5 visible rows, 3 rows
            // give 0 and 8 rows give 300.
            get { return Math.Max(0, ChildCount * Size.Y - ViewHeight); }
        }

        /// <summary>
        /// Are there rows above the window?
        /// </summary>
        public virtual bool ScrollArrowTopNeedsDrawn()
        {
            // The 1 pixel margin hides the arrow while the rows are within a pixel of the end.
            return _scrollY > 1f;
        }

        /// <summary>
        /// Are there rows below the window?
        /// </summary>
        public virtual bool ScrollArrowBottomNeedsDrawn()
        {
            return _scrollY < MaxScrollY - 1f;
        }

        /// <summary>
        /// The finger left the screen after a drag or a flick; ScrollY may still lie past either end.
        /// </summary>
        protected virtual void OnDragReleased()
        {
        }

        public override void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                switch (gesture.GestureType)
                {
                    case GestureType.VerticalDrag:
                    case GestureType.FreeDrag:
                        _isDragging = true;
                        _velocityY = 0;
                        // The gesture delta is in screen pixels; the scroll works in the HUD units
                        // of Size.
                        float deltaY = _camera.ToHUDDistanceFromScreen(gesture.Delta).Y;
                        // The test uses the position before this sample, so the sample that first
                        // crosses an end still moves at full rate.
                        if (_scrollY < 0 || _scrollY > MaxScrollY)
                        {
                            deltaY *= _edgeResistance;
                        }
                        // A finger moving down (positive delta) brings earlier rows into view, so
                        // ScrollY falls.
                        _scrollY -= deltaY;
                        break;

                    case GestureType.Flick:
                        // For a flick, Delta holds a velocity in pixels per second. It is negated
                        // for the same reason as a drag.
                        _velocityY = -_camera.ToHUDDistanceFromScreen(gesture.Delta).Y;
                        _isDragging = false;
                        OnDragReleased();
                        break;

                    // A tap while a drag is under way is dropped, so scrolling does not press a
                    // row.
                    case GestureType.Tap:
                        if (!_isDragging)
                        {
                            Vector2 positionHUD = _camera.ToHUDPositionFromScreen(gesture.Position);
                            // AbsolutePosition - Position moves the HUD point into the parent's
                            // space, which HandleTap takes.
                            HandleTap(positionHUD - (AbsolutePosition - Position), PlayerIndex.One);
                        }
                        break;
                }
            }

            // A drag ends here, once no touch is held, not on a gesture.
            if (_isDragging && !IsTouchHeld(input))
            {
                _isDragging = false;
                OnDragReleased();
            }
        }

        /// <summary>
        /// Rows scrolled out of the window still lie above or below it in local space. This check
        /// keeps a tap outside the window from reaching them.
        /// </summary>
        public override bool HandleTap(Vector2 positionInParent, PlayerIndex playerIndex)
        {
            // only rows seen in the window take taps
            if (positionInParent.Y < Position.Y || positionInParent.Y >= Position.Y + ViewHeight)
            {
                return false;
            }

            // This is the space where row i lies at i × Size.Y - ScrollY.
            Vector2 positionLocal = positionInParent - Position;
            for (int i = 0; i < ChildCount; i++)
            {
                if (this[i].HandleTap(positionLocal, playerIndex))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // During a drag only the finger moves the rows.
            if (!_isDragging)
            {
                // glide after a flick
                _scrollY += _velocityY * elapsedSeconds;
                _velocityY *= (float)Math.Pow(_glideFrictionPerSecond, elapsedSeconds);

                // spring back inside the ends
                float clamped = MathHelper.Clamp(_scrollY, 0, MaxScrollY);
                if (clamped != _scrollY)
                {
                    // Reaching past an end drops the glide, so only the spring pulls the rows
                    // back.
                    _velocityY = 0;
                    _scrollY += (clamped - _scrollY) * Math.Min(1f, _springRate * elapsedSeconds);
                    // The approach is geometric and never lands exactly on the end. Within half a
                    // pixel it snaps to the end.
                    if (Math.Abs(clamped - _scrollY) < 0.5f)
                    {
                        _scrollY = clamped;
                    }
                }
            }

            // Rows are placed after this frame's scroll moves, before the children update.
            LayoutRows();

            base.Update(gameTime);
        }

        /// <summary>
        /// Places the rows one under the other, scrolled
        /// </summary>
        protected void LayoutRows()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                // With Size.Y 100 and ScrollY 150, row 2 sits at Y 50.
                this[i].Position = new Vector2(0, i * Size.Y - _scrollY);
                this[i].Size = Size;
            }
        }

        public override Rectangle GetClipRectangle(Vector2 parentOrigin)
        {
            Vector2 origin = parentOrigin + Position;
            // The clip height is the window, not all the rows, so rows outside it are cut.
            return new Rectangle((int)origin.X, (int)origin.Y, (int)Size.X, (int)ViewHeight);
        }
    }
}
