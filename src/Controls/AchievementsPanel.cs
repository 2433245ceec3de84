/*
 * Fills a scrolling panel with one child row per achievement and draws each row from the owning
 * screen's font and textures. AddEntries is the only way rows arrive. It clears the old children,
 * adds one AchievementEntryControl per achievement in list order, clamps the scroll offset, and
 * then calls LayoutRows. Each row fades with the screen's TransitionAlpha and shows earned
 * achievements brighter than unearned ones.
 */
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GP.Live_Integration;

namespace GP.Controls
{
    /// <summary>
    /// The achievements list: one row per achievement (name, description, gamerscore), earned ones bright,
    /// scrolling vertically through a window of three rows.
    /// </summary>
    internal class AchievementsPanel : ScrollingPanelControl
    {
        /// <summary>
        /// Passed to the base constructor as the number of rows the scrolling window shows at once.
        /// </summary>
        private const int _visibleRows = 3;

        private readonly AchievementsMenuScreen _screen;
        private readonly ScreenManager _screenManager;

        public AchievementsPanel(AchievementsMenuScreen screen, Camera camera, ScreenManager screenManager)
            : base(camera, _visibleRows)
        {
            _screen = screen;
            _screenManager = screenManager;
        }

        /// <summary>
        /// Shows these achievements, replacing the rows shown before
        /// </summary>
        public void AddEntries(List<AchievementGeneric> achievements)
        {
            // RemoveAllChildren also clears each old row's parent link before the list is emptied.
            RemoveAllChildren();
            foreach (AchievementGeneric achievement in achievements)
            {
                AddChild(new AchievementEntryControl(_screen, _screenManager, achievement));
            }
            // The old offset is kept where it still fits. Clamp pulls it into 0 to MaxScrollY, so
            // 500 with a MaxScrollY of 200 becomes 200, and -30 becomes 0.
            ScrollY = MathHelper.Clamp(ScrollY, 0, MaxScrollY);
            LayoutRows();
        }

        /// <summary>
        /// One row of the achievements list
        /// </summary>
        private class AchievementEntryControl : Control
        {
            /// <summary>
            /// Offsets and sizes in pixels relative to the row's top left. Text sizes are font
            /// scales.
            /// </summary>
            private const float _textLeft = 30f;
            private const float _nameTop = 10f;
            private const float _descriptionTop = 52f;
            private const float _nameScale = 0.8f;
            private const float _descriptionScale = 0.6f;
            private const int _descriptionWidth = 680;
            private const float _scoreRight = 40f;
            private const float _gamerScoreIconScale = 0.8f;
            private const int _separatorHeight = 6;

            private readonly AchievementsMenuScreen _screen;
            private readonly ScreenManager _screenManager;
            private readonly AchievementGeneric _achievement;

            public AchievementEntryControl(AchievementsMenuScreen screen, ScreenManager screenManager, AchievementGeneric achievement)
            {
                _screen = screen;
                _screenManager = screenManager;
                _achievement = achievement;
            }

            public override void Draw(GameScreen screen, SpriteBatch spriteBatch, Vector2 parentOrigin, GameTime gameTime)
            {
                Vector2 origin = parentOrigin + Position;
                // Every colour below is multiplied by this alpha, so the whole row fades in and
                // out with the screen.
                float alpha = _screen.TransitionAlpha;
                SpriteFont font = _screenManager.SpriteFonts.MenuSpriteFont;
                // The panel stops _separatorHeight pixels short of the row's height. The separator
                // bar is drawn from rowRect.Bottom to fill that gap, so a 120-pixel row gets a
                // 114-pixel panel and a 6-pixel bar.
                Rectangle rowRect = new Rectangle((int)origin.X, (int)origin.Y, (int)Size.X, (int)Size.Y - _separatorHeight);

                // earned achievements are bright, the others dimmed
                Color panelColor = (_achievement.IsEarned ? Color.White : Color.Gray) * alpha;
                Color nameColor = (_achievement.IsEarned ? Dashboard.MenuTitleColor : Color.LightGray) * alpha;
                Color textColor = (_achievement.IsEarned ? Color.White : Color.LightGray) * alpha;

                spriteBatch.Draw(_screen.LeaderBlue, rowRect, panelColor);
                // Drawn into the same rectangle after the background, so the border frame lies on
                // top of it.
                spriteBatch.Draw(_screen.PanelBorderSmall, rowRect, panelColor);

                spriteBatch.DrawString(font, _achievement.Name, new Vector2(origin.X + _textLeft, origin.Y + _nameTop),
                                       nameColor, 0f, Vector2.Zero, _nameScale, SpriteEffects.None, 0);

                // The description is wrapped to 680 pixels at scale 0.6, and the loop below draws
                // at most the first two lines. Any further lines are not shown.
                List<string> lines = _achievement.Description.PixelPerfectWordWrap(font, _descriptionScale, _descriptionWidth);
                // Lines are packed to 80% of the scaled font spacing: a LineSpacing of 50 gives 50
                // × 0.6 × 0.8 = 24 pixels.
                float lineSpacing = font.LineSpacing * _descriptionScale * 0.8f;
                for (int i = 0; i < lines.Count && i < 2; i++)
                {
                    spriteBatch.DrawString(font, lines[i], new Vector2(origin.X + _textLeft, origin.Y + _descriptionTop + i * lineSpacing),
                                           textColor, 0f, Vector2.Zero, _descriptionScale, SpriteEffects.None, 0);
                }

                // gamerscore: icon and points, right aligned
                string score = _achievement.GamerScore.ToString(CultureInfo.InvariantCulture);
                // Measured at scale 1 and then scaled, because the score is drawn at _nameScale.
                Vector2 scoreSize = font.MeasureString(score) * _nameScale;
                // The score ends _scoreRight pixels in from the row's right edge and is centred
                // vertically on the row.
                Vector2 scorePosition = new Vector2(rowRect.Right - _scoreRight - scoreSize.X, rowRect.Center.Y - scoreSize.Y / 2);
                spriteBatch.DrawString(font, score, scorePosition, nameColor, 0f, Vector2.Zero, _nameScale, SpriteEffects.None, 0);
                Texture2D gamerScore = _screen.GamerScore;
                // The icon's origin is its centre, placed half its scaled width plus 10 to the
                // left of the score. Its right edge therefore sits 10 pixels before the score
                // text.
                spriteBatch.Draw(gamerScore, new Vector2(scorePosition.X - gamerScore.Width * _gamerScoreIconScale / 2 - 10, rowRect.Center.Y),
                                 null, panelColor, 0f, new Vector2(gamerScore.Width, gamerScore.Height) / 2, _gamerScoreIconScale,
                                 SpriteEffects.None, 0);

                // iron bar under the row
                spriteBatch.Draw(_screen.Separator, new Rectangle(rowRect.X, rowRect.Bottom, rowRect.Width, _separatorHeight),
                                 Color.White * alpha);
            }
        }
    }
}
