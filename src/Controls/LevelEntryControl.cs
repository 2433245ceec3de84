using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GP.Helpers;

namespace GP.Controls
{
    /// <summary>
    /// One level tile of the level select screen: the level number, its chest (locked, closed, or the bronze / silver /
    /// gold chest won) and, on levels that can be wiped out, the wipeout star.
    /// A tap on an open level opens the chest and then starts the level; a tap on a locked level rattles the lock.
    /// </summary>
    internal class LevelEntryControl : Control
    {
        private const float _tileInset = 5f;
        private const float _numberOffsetY = 30f;
        private const float _numberScale = 0.7f;
        private const float _chestOffsetY = 95f;
        private static readonly Vector2 _chestBox = new Vector2(100, 80);
        private const float _starOffset = 22f;
        private static readonly Vector2 _starBox = new Vector2(32, 32);

        private readonly LevelsMenuScreen _screen;
        private readonly int _level;            // 0-based: the level number is _level + 1
        private readonly LevelInfo _info;

        private bool _isAnimating;              // this tile shows the screen's chest animation
        private bool _isSelectPending;          // an open level was tapped: start it once its chest has opened
        private bool _isSelected;
        private PlayerIndex _playerIndex;

        /// <summary>
        /// The tile in cell (row, column) of its page. The page passes no content manager (null):
        /// the tiles draw with the textures the screen loads.
        /// </summary>
        public LevelEntryControl(LevelsMenuScreen screen, int level, ContentManager content, int row, int column,
                                 LevelInfo info, string levelFilePath)
        {
            _screen = screen;
            _level = level;
            _info = info;

            // For example, with MarginLeft 20, Width 150 and Spacing 10, column 2 starts at 20 + 2
            // * 160 = 340.
            Position = new Vector2(info.MarginLeft + column * (info.Width + info.Spacing),
                                   info.MarginTop + row * (info.Height + info.Spacing));
            Size = new Vector2(info.Width, info.Height);
        }

        private int LevelNumber
        {
            get { return _level + 1; }
        }

        private LevelRepository LevelRepository
        {
            get { return _screen.ScreenManager.LevelRepository; }
        }

        public override bool HandleTap(Vector2 positionInParent, PlayerIndex playerIndex)
        {
            if (!Contains(positionInParent))
            {
                return false;
            }

            // one chest animation at a time, and one level start
            if (_screen.IsAnimationActive || _isSelectPending || _isSelected)
            {
                return true;
            }

            // Called on every accepted tap, for locked and open levels alike.
            _screen.CheckLevelForRequiringUpsell(LevelNumber);

            // Pans the sound by the tile's centre in HUD space.
            float positionPanForAudio = _screen.Camera.ToAudioPositionFromHUD(AbsolutePosition + Size / 2);
            LevelOpenStatus levelOpenStatus = LevelRepository.GetLevelOpenStatus(LevelNumber);

            if (levelOpenStatus == LevelOpenStatus.Locked)
            {
                // The tile shows the animation frames only when the trigger returns true.
                _isAnimating = _screen.TriggerChestLockedShakeAnimation();
                _screen.TriggerChestLockedShakeAudio(positionPanForAudio);

                // plays the error sound
                _screen.LevelSelected(playerIndex, LevelNumber, _info);
            }
            else
            {
                _isAnimating = _screen.TriggerChestOpenAnimation();
                _screen.TriggerChestOpenAudio(positionPanForAudio);
                if (levelOpenStatus == LevelOpenStatus.Completed)
                {
                    _screen.TriggerChestMoneyAudio(positionPanForAudio);
                }

                // The level is not started yet. Update starts it once the screen's animation is no
                // longer active.
                _isSelectPending = true;
                _playerIndex = playerIndex;
            }

            return true;
        }

        public override void Update(GameTime gameTime)
        {
            if (_isAnimating && !_screen.IsAnimationActive)
            {
                if (_isSelectPending)
                {
                    // the chest is open: start the level (the tile keeps showing the open chest)
                    _isSelectPending = false;
                    // If the screen is exiting, no level is started. _isSelected stays false, so
                    // the next Update clears _isAnimating and the tile returns to its status
                    // chest.
                    if (!_screen.IsExiting)
                    {
                        // Once set, this stays true: the tile keeps the selected border and the
                        // open chest, and ignores further taps.
                        _isSelected = true;
                        _screen.LevelSelected(_playerIndex, LevelNumber, _info);
                    }
                }
                else if (!_isSelected)
                {
                    // A lock shake has finished, so the tile goes back to its status chest and
                    // normal border.
                    _isAnimating = false;
                }
            }

            // gleams on the gold wipeout star
            if (IsWipeoutStarShown() && LevelRepository.GetLevelWipeoutStatus(LevelNumber) &&
                RandomHelper.NextFloat() > Dashboard.GleamProbabilityMustExceed)
            {
                // AbsolutePosition includes the page offset set by the page control, so the gleam
                // follows a sliding page.
                Vector2 starCentre = AbsolutePosition + GetStarCentreLocal();
                _screen.ScreenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.Gleam, starCentre);
            }

            base.Update(gameTime);
        }

        private bool IsWipeoutStarShown()
        {
            return LevelRepository.GetLevelParIsWipeoutableFlag(LevelNumber) &&
                   LevelRepository.GetLevelOpenStatus(LevelNumber) != LevelOpenStatus.Locked;
        }

        private Vector2 GetStarCentreLocal()
        {
            // The centre sits 27 pixels in from the right and top edges (inset 5 + offset 22). A
            // tile 150 wide gives (123, 27).
            return new Vector2(Size.X - _tileInset - _starOffset, _tileInset + _starOffset);
        }

        private Texture2D GetChestTexture(LevelOpenStatus levelOpenStatus)
        {
            switch (levelOpenStatus)
            {
                case LevelOpenStatus.Locked:
                    return _screen.ChestLock;

                case LevelOpenStatus.Completed:
                    switch (LevelRepository.GetLevelChestStatus(LevelNumber))
                    {
                        case LevelChestStatus.Gold:
                            return _screen.ChestGold;
                        case LevelChestStatus.Silver:
                            return _screen.ChestSilver;
                        case LevelChestStatus.Bronze:
                            return _screen.ChestBronze;
                        // A completed level with no bronze, silver or gold chest shows the open
                        // chest.
                        default:
                            return _screen.ChestNoLock;
                    }

                default:
                    return _screen.ChestNoLock;
            }
        }

        public override void Draw(GameScreen screen, SpriteBatch spriteBatch, Vector2 parentOrigin, GameTime gameTime)
        {
            Vector2 origin = parentOrigin + Position;
            float alpha = _screen.TransitionAlpha;
            LevelOpenStatus levelOpenStatus = LevelRepository.GetLevelOpenStatus(LevelNumber);

            // Inset 5 pixels on each side: a 150 x 150 cell gives a 140 x 140 tile starting 5
            // pixels in.
            Rectangle tileRect = new Rectangle((int)(origin.X + _tileInset), (int)(origin.Y + _tileInset),
                                               (int)(Size.X - 2 * _tileInset), (int)(Size.Y - 2 * _tileInset));

            // tile and border
            spriteBatch.Draw(_screen.BlueSquare, tileRect, Color.White * alpha);
            Texture2D border = (_isAnimating || _isSelected) ? _screen.LevelPanelBorderSmallSelected : _screen.LevelPanelBorderSmall;
            spriteBatch.Draw(border, tileRect, Color.White * alpha);

            // level number
            SpriteFont font = _screen.ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;
            string number = LevelNumber.ToString(CultureInfo.InvariantCulture);
            Vector2 numberSize = font.MeasureString(number);
            Color numberColor = (levelOpenStatus == LevelOpenStatus.Locked) ? Color.Gray : Dashboard.MenuTitleColor;
            // Drawing with half the unscaled size as origin centres the number on the point at any
            // scale.
            spriteBatch.DrawString(font, number, new Vector2(tileRect.Center.X, tileRect.Top + _numberOffsetY),
                                   numberColor * alpha, 0f, numberSize / 2, _numberScale, SpriteEffects.None, 0);

            // chest: the animation frame while this tile plays it, else the chest for the level's status
            Texture2D chestTexture;
            Rectangle? chestSourceRect = null;
            // Frames are used while the screen's animation is active or IsAnimationDirty returns
            // true; otherwise the chest for the level's status is drawn.
            if (_isAnimating && (_screen.IsAnimationActive || _screen.IsAnimationDirty()))
            {
                _screen.GetAnimationFrame(out chestTexture, out chestSourceRect);
            }
            else
            {
                chestTexture = GetChestTexture(levelOpenStatus);
            }
            DrawFitted(spriteBatch, chestTexture, chestSourceRect, new Vector2(tileRect.Center.X, tileRect.Top + _chestOffsetY),
                       _chestBox, Color.White * alpha);

            // wipeout star
            if (IsWipeoutStarShown())
            {
                Texture2D star = LevelRepository.GetLevelWipeoutStatus(LevelNumber) ? _screen.GoldStar : _screen.BlueStar;
                DrawFitted(spriteBatch, star, null, origin + GetStarCentreLocal(), _starBox, Color.White * alpha);
            }
        }

        /// <summary>
        /// Draws the texture (or its source rectangle) centred, as large as fits the box, keeping its shape
        /// </summary>
        private static void DrawFitted(SpriteBatch spriteBatch, Texture2D texture, Rectangle? sourceRect, Vector2 centre,
                                       Vector2 box, Color color)
        {
            Rectangle source = sourceRect ?? texture.Bounds;
            // The smaller ratio keeps the shape. For example, a 200 x 100 source in a 100 x 80 box
            // gives min(0.5, 0.8) = 0.5, drawn as 100 x 50.
            float scale = Math.Min(box.X / source.Width, box.Y / source.Height);
            // The origin at the source's middle puts the texture's centre on the given point.
            spriteBatch.Draw(texture, centre, source, color, 0f, new Vector2(source.Width, source.Height) / 2, scale,
                             SpriteEffects.None, 0);
        }
    }
}
