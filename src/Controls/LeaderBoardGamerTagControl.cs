/*
 * A leaderboard row that acts both as a tap target and as a drawing. A tap inside the row is
 * reported to the screen through GamerTagSelected and consumed. A tap outside returns false, so
 * the parent can try other rows. Draw puts the rank at a fixed left offset, the gamer tag at a
 * fixed column and the rating right-aligned, all three on one vertical line.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Live_Integration;

namespace GP.Controls
{
    /// <summary>
    /// One row of a leaderboard: rank, gamer tag and rating. The player's own row is gold, the others blue.
    /// </summary>
    internal class LeaderBoardGamerTagControl : Control
    {
        private const float _rankLeft = 30f;
        private const float _gamerTagLeft = 150f;
        private const float _ratingRight = 30f;
        private const float _textScale = 0.8f;

        private readonly LeaderboardsMenuScreen _screen;
        private readonly LeaderboardEntryGeneric _entry;
        private readonly bool _isOwnEntry;

        public LeaderBoardGamerTagControl(LeaderboardsMenuScreen screen, LeaderboardEntryGeneric entry, bool isOwnEntry)
        {
            _screen = screen;
            _entry = entry;
            _isOwnEntry = isOwnEntry;
        }

        /// <summary>
        /// Replaces the base behaviour without passing the tap on to children, so the whole row is
        /// a single target.
        /// </summary>
        public override bool HandleTap(Vector2 positionInParent, PlayerIndex playerIndex)
        {
            if (!Contains(positionInParent))
            {
                // Returning false lets the parent's loop offer the tap to the next child.
                return false;
            }

            _screen.GamerTagSelected(playerIndex, this);
            return true;
        }

        public override void Draw(GameScreen screen, SpriteBatch spriteBatch, Vector2 parentOrigin, GameTime gameTime)
        {
            Vector2 origin = parentOrigin + Position;
            float alpha = _screen.TransitionAlpha;
            SpriteFont font = _screen.ScreenManager.SpriteFonts.MenuSpriteFont;
            Rectangle rowRect = new Rectangle((int)origin.X, (int)origin.Y, (int)Size.X, (int)Size.Y);
            Color textColor = Dashboard.MenuTitleColor * alpha;

            spriteBatch.Draw(_isOwnEntry ? _screen.LeaderGold : _screen.LeaderBlue, rowRect, Color.White * alpha);

            // Formatted with the invariant culture, so the digits do not depend on the device's
            // culture settings.
            string rank = _entry.Rank.ToString(CultureInfo.InvariantCulture);
            string rating = _entry.Rating.ToString(CultureInfo.InvariantCulture);
            // The rank's scaled height sets the top of all three strings, so they line up. For a
            // row centred at 60 with a rank 40 high, 60 − 40 × 0.8 / 2 = 44.
            float textCentreY = rowRect.Center.Y - font.MeasureString(rank).Y * _textScale / 2;

            spriteBatch.DrawString(font, rank, new Vector2(rowRect.X + _rankLeft, textCentreY), textColor, 0f,
                                   Vector2.Zero, _textScale, SpriteEffects.None, 0);
            // A null gamer tag is drawn as an empty string.
            spriteBatch.DrawString(font, _entry.GamerTag ?? "", new Vector2(rowRect.X + _gamerTagLeft, textCentreY), textColor, 0f,
                                   Vector2.Zero, _textScale, SpriteEffects.None, 0);
            // The rating starts its own scaled width plus _ratingRight to the left of the row's
            // right edge, so it ends 30 pixels in from that edge.
            float ratingWidth = font.MeasureString(rating).X * _textScale;
            spriteBatch.DrawString(font, rating, new Vector2(rowRect.Right - _ratingRight - ratingWidth, textCentreY), textColor, 0f,
                                   Vector2.Zero, _textScale, SpriteEffects.None, 0);
        }
    }
}
