using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Live_Integration;

namespace GP.Controls
{
    /// <summary>
    /// One page of a leaderboard, a row per entry, scrolling vertically through a window of a page of rows.
    /// Pulled past the top or the bottom where the board has more entries, it asks the screen for the previous
    /// or next page. Entries may arrive from the leaderboard manager's events, hence the lock.
    /// </summary>
    internal class LeaderBoardsPanel : ScrollingPanelControl, IDisposable
    {
        private readonly LeaderboardsMenuScreen _screen;
        private readonly ScreenManager _screenManager;
        private readonly object _rowsLock = new object();

        private int _firstRank;
        private int _lastRank;
        private int _totalLeaderboardSize;
        private bool _pagedUp;          // the last page asked for lies above: show it from its bottom

        public LeaderBoardsPanel(LeaderboardsMenuScreen screen, Camera camera, ScreenManager screenManager)
            : base(camera, Dashboard.LeaderboardPageSize)
        {
            _screen = screen;
            _screenManager = screenManager;
        }

        /// <summary>
        /// Shows the board's entries, replacing the rows shown before
        /// </summary>
        public void AddEntries(LeaderboardGeneric leaderboard, bool firstFetch)
        {
            // Rows may be replaced from the leaderboard manager's events while input, update or
            // draw walks them. Every pass over the rows takes this lock.
            lock (_rowsLock)
            {
                RemoveAllChildren();

                string gamerTag = _screenManager.GamerManager.GamerTag;
                foreach (LeaderboardEntryGeneric entry in leaderboard.EntriesGeneric)
                {
                    // When the gamer tag is null, no row is marked as the player's own.
                    bool isOwnEntry = gamerTag != null && gamerTag == entry.GamerTag;
                    AddChild(new LeaderBoardGamerTagControl(_screen, entry, isOwnEntry));
                }

                _totalLeaderboardSize = leaderboard.TotalLeaderboardSize;
                // An empty page leaves both ranks at 0, so neither HasEntriesAbove nor
                // HasEntriesBelow holds and no paging is offered.
                _firstRank = (leaderboard.EntriesGeneric.Count > 0) ? leaderboard.EntriesGeneric[0].Rank : 0;
                _lastRank = (leaderboard.EntriesGeneric.Count > 0) ? leaderboard.EntriesGeneric[leaderboard.EntriesGeneric.Count - 1].Rank : 0;

                // After a page up, the new page opens at its bottom, so scrolling continues from
                // the row just left. A first fetch always opens at the top. The flag is cleared so
                // a later refresh also starts at the top.
                ScrollY = (!firstFetch && _pagedUp) ? MaxScrollY : 0;
                _pagedUp = false;
                LayoutRows();
            }
        }

        private bool HasEntriesAbove
        {
            get { return _firstRank > 1; }
        }

        private bool HasEntriesBelow
        {
            // For example, a last rank of 20 on a board of 57 means more entries lie below.
            get { return _lastRank > 0 && _lastRank < _totalLeaderboardSize; }
        }

        public override bool ScrollArrowTopNeedsDrawn()
        {
            lock (_rowsLock)
            {
                return base.ScrollArrowTopNeedsDrawn() || HasEntriesAbove;
            }
        }

        public override bool ScrollArrowBottomNeedsDrawn()
        {
            lock (_rowsLock)
            {
                return base.ScrollArrowBottomNeedsDrawn() || HasEntriesBelow;
            }
        }

        /// <summary>
        /// Pulled past an end by more than half a row: page, where the board goes on
        /// </summary>
        protected override void OnDragReleased()
        {
            // No new page is asked for while one is still being fetched, so repeated pulls do not
            // stack requests.
            if (_screen.IsPagingInProgress)
            {
                return;
            }

            // With a panel 400 high, the rows must be pulled more than 200 past the top (ScrollY
            // below -200).
            if (ScrollY < -Size.Y / 2 && HasEntriesAbove)
            {
                _pagedUp = true;
                _screen.PageUp();
            }
            else if (ScrollY > MaxScrollY + Size.Y / 2 && HasEntriesBelow)
            {
                _pagedUp = false;
                _screen.PageDown();
            }
        }

        public override void HandleInput(InputState input)
        {
            lock (_rowsLock)
            {
                base.HandleInput(input);
            }
        }

        public override void Update(GameTime gameTime)
        {
            lock (_rowsLock)
            {
                base.Update(gameTime);
            }
        }

        public override void Draw(GameScreen screen, SpriteBatch spriteBatch, Vector2 parentOrigin, GameTime gameTime)
        {
            lock (_rowsLock)
            {
                base.Draw(screen, spriteBatch, parentOrigin, gameTime);
            }
        }

        public void Dispose()
        {
            lock (_rowsLock)
            {
                // The lock keeps an event delivering entries from meeting the rows halfway through
                // being cleared.
                RemoveAllChildren();
            }
        }
    }
}
