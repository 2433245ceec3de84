using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Audio;

namespace GP.Controls
{
    /// <summary>
    /// Holds pages side by side, each one control wide, and shows one at a time.
    /// A drag moves the pages with the finger; on release, or on a flick, they glide to the next or previous page,
    /// or back to the current one. Taps go to the tiles of the current page.
    /// </summary>
    internal class PageFlipControl : PanelControl
    {
        private const float _flipDragFraction = 0.2f;   // drag farther than this part of a page to turn it
        private const float _flipFlickSpeed = 400f;     // HUD pixels per second
        private const float _glideRate = 12f;           // how fast the pages glide into place, per second
        private const float _edgeResistance = 0.35f;    // drag response past the first and last pages
        private const float _settledDistance = 10f;     // HUD pixels from the page's place where taps are taken

        private readonly Camera _camera;
        private readonly ScreenManager _screenManager;

        private int _currentPage;
        private float _scrollX;             // left of the view along the row of pages; page i starts at i * Size.X
        private float _dragStartScrollX;
        private bool _isDragging;

        public PageFlipControl(Camera camera, ScreenManager screenManager)
        {
            _camera = camera;
            _screenManager = screenManager;
        }

        public int NumPages
        {
            get { return ChildCount; }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                // Jumps straight to the page, with no glide and no sound. The value is not clamped
                // here; Update clamps it.
                _scrollX = _currentPage * Size.X;
            }
        }

        private float MaxScrollX
        {
            // For example, 3 pages 800 wide give 1600. No pages give 0.
            get { return Math.Max(0, NumPages - 1) * Size.X; }
        }

        private bool IsSettled
        {
            // Taps are taken only while the view is within 10 HUD pixels of the current page's
            // place.
            get { return Math.Abs(_scrollX - _currentPage * Size.X) < _settledDistance; }
        }

        public override void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                switch (gesture.GestureType)
                {
                    case GestureType.FreeDrag:
                    case GestureType.HorizontalDrag:
                        if (!_isDragging)
                        {
                            _isDragging = true;
                            _dragStartScrollX = _scrollX;
                        }
                        float deltaX = _camera.ToHUDDistanceFromScreen(gesture.Delta).X;
                        // Past the first or last page, the view follows the finger at 35%: a
                        // 100-pixel drag moves it 35.
                        if (_scrollX < 0 || _scrollX > MaxScrollX)
                        {
                            deltaX *= _edgeResistance;
                        }
                        // A finger moving right (positive delta) lowers the scroll and brings the
                        // previous page into view.
                        _scrollX -= deltaX;
                        break;

                    case GestureType.Flick:
                        float speedX = _camera.ToHUDDistanceFromScreen(gesture.Delta).X;
                        // For a flick, Delta is a velocity. A leftward flick of at least 400 HUD
                        // pixels per second turns to the next page. Slower flicks leave the page
                        // to the release rule below.
                        if (speedX <= -_flipFlickSpeed)
                        {
                            TurnToPage(_currentPage + 1);
                            // Ending the drag here keeps the finger-lifted code below from
                            // choosing another page.
                            _isDragging = false;
                        }
                        else if (speedX >= _flipFlickSpeed)
                        {
                            TurnToPage(_currentPage - 1);
                            _isDragging = false;
                        }
                        break;

                    case GestureType.Tap:
                        if (!_isDragging && IsSettled && NumPages > 0)
                        {
                            // Pages are laid out again before the hit test, because the scroll may
                            // have moved since the last Update.
                            LayoutPages();
                            Vector2 positionHUD = _camera.ToHUDPositionFromScreen(gesture.Position);
                            // Only the current page is offered the tap, in this control's local
                            // coordinates. Every tap goes in as PlayerIndex.One.
                            this[_currentPage].HandleTap(positionHUD - AbsolutePosition, PlayerIndex.One);
                        }
                        break;
                }
            }

            // finger lifted: settle on a page
            if (_isDragging && !IsTouchHeld(input))
            {
                _isDragging = false;

                // The nearest page. For example, a scroll of 1000 with pages 800 wide gives 1.25,
                // which rounds to 1.
                int page = (int)Math.Round(_scrollX / Size.X);
                // The 20% rule applies only when the drag ends nearest its own page. With pages
                // 800 wide, a drag of more than 160 pixels turns the page.
                if (page == _currentPage)
                {
                    float dragged = _scrollX - _dragStartScrollX;
                    if (dragged > Size.X * _flipDragFraction)
                    {
                        page++;
                    }
                    else if (dragged < -Size.X * _flipDragFraction)
                    {
                        page--;
                    }
                }
                TurnToPage(page);
            }
        }

        private void TurnToPage(int page)
        {
            // Turning past either end stays on the end page. The swoosh plays only when the page
            // actually changes.
            page = MathHelper.Clamp(page, 0, Math.Max(0, NumPages - 1));
            if (page != _currentPage)
            {
                _currentPage = page;
                _screenManager.AudioManager.PlaySound(SoundItemID.MenuSwoosh, 1.0f, 0.0f, 0.0f);
            }
        }

        private void LayoutPages()
        {
            for (int i = 0; i < NumPages; i++)
            {
                this[i].Position = new Vector2(i * Size.X - _scrollX, 0);
            }
        }

        public override void Update(GameTime gameTime)
        {
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (NumPages > 0)
            {
                // Keeps the page in range if pages were removed.
                _currentPage = MathHelper.Clamp(_currentPage, 0, NumPages - 1);
            }

            // glide to the current page
            if (!_isDragging)
            {
                float target = _currentPage * Size.X;
                // Each tick covers a share of the remaining distance. At 60 frames per second that
                // share is 12 / 60 = 0.2. The cap at 1 stops a long frame from overshooting the
                // target.
                _scrollX += (target - _scrollX) * Math.Min(1f, _glideRate * elapsedSeconds);
                // Snaps within half a pixel so the glide ends exactly on the page.
                if (Math.Abs(target - _scrollX) < 0.5f)
                {
                    _scrollX = target;
                }
            }

            LayoutPages();

            // only the tiles of the current page act
            if (NumPages > 0)
            {
                // Only the current page's tiles are updated; the other pages do not update while
                // off screen.
                this[_currentPage].Update(gameTime);
            }
        }
    }
}
