/*
 * Draws one entry of the levels menu. Draw picks an icon from the level's open and chest status
 * each frame, draws a bordered panel and the icon, and in its isSelected branch also draws a large
 * background icon, the wrapped title, best-time lines and a framed thumbnail before calling the
 * base Draw. Load must run before Draw, because it sets the thumbnail, its centre origin and the
 * wrapped title lines that Draw indexes. SplitMessage breaks a message into two lines that fit a
 * given width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GerbilPhysics;

namespace GP
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen.
    /// </summary>
    class LevelMenuEntry : MenuEntry
    {
        /// <summary>
        /// Reassigned on every Draw from the level's current status, so it never carries over a
        /// stale icon.
        /// </summary>
        Texture2D _icon;
        Texture2D _thumbnail;
        /// <summary>
        /// Centre of the thumbnail, set in Load. Draw uses it as the sprite origin and to offset
        /// the border rectangles so they surround the centred image.
        /// </summary>
        Vector2 _origin;
        /// <summary>
        /// Draw only draws each best-time line when it is non-null.
        /// </summary>
        string _bestTimeLine1;              // temporary text holding area  
        string _bestTimeLine2;              // temporary text holding area  
        float _bestTimeLine2_XStartCoord;   // temporary x position  holding area  
        /// <summary>
        /// Used both to draw panel text and to scale measurements in SplitMessage, so measured
        /// widths match what is drawn.
        /// </summary>
        float _panelTextScale = 0.8f;

        #region Initialization


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public LevelMenuEntry(string levelName, int levelNumber, bool centerHorizontally) : base(levelName, levelNumber, centerHorizontally)
        {
        }

        #endregion

        #region Drawing
        
        /// <summary>
        /// determines how much vertical space each menu item takes up
        /// </summary>
        /// <param name="screen"></param>
        /// <returns></returns>
        public override int GetHeight(MenuScreen screen)
        {
            // For example, a font line spacing of 32 gives an entry height of 80 pixels.
            return screen.ScreenManager.SpriteFonts.MenuSpriteFont.LineSpacing + 48;
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public override void Draw(GameScreen menuScreen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // The cast throws InvalidCastException for any other screen type. The level textures
            // it reads exist only on LevelsMenuScreen.
            var screen = (LevelsMenuScreen)menuScreen;
            SpriteFont sf = screen.ScreenManager.SpriteFonts.MenuSpriteFont;
            SpriteBatch sb = screen.ScreenManager.SpriteBatch;
            var sm = screen.ScreenManager;

            isSelected = false;
            // Status is read from the repository on every frame, so the icon follows changes
            // without a reload.
            var levelOpenStatus = screen.ScreenManager.LevelRepository.GetLevelOpenStatus(this.Level);
            var levelChestStatus = screen.ScreenManager.LevelRepository.GetLevelChestStatus(this.Level);
            switch (levelOpenStatus)
            {
                case LevelOpenStatus.Locked:
                    _icon = screen.LevelLockedTexture;
                    break;
                case LevelOpenStatus.Unlocked:
                    _icon = screen.LevelUnlockedTexture;
                    break;
                // A completed level shows its chest tier badge. A status with no case falls back
                // to the plain completed texture.
                case LevelOpenStatus.Completed:
                    switch (levelChestStatus)
                    {
                        case LevelChestStatus.None:
                            _icon = screen.LevelCompletedTexture;
                            break;
                        case LevelChestStatus.Bronze:
                            _icon = screen.ScreenManager.LevelBadge_Bronze;
                            break;
                        case LevelChestStatus.Silver:
                            _icon = screen.ScreenManager.LevelBadge_Silver;
                            break;
                        case LevelChestStatus.Gold:
                            _icon = screen.ScreenManager.LevelBadge_Gold;
                            break;
                        default:
                            _icon = screen.LevelCompletedTexture;
                            break;
                    }
                    break;
                default:
                    _icon = screen.LevelCompletedTexture;
                    break;
            }

            Color panelFadeColor = GP.Render.Render.Dashboard.levelsMenu_PanelColor * (1f - screen.TransitionPosition);
            // The 82 by 106 panel's top-left corner sits 40 pixels left of and 40 pixels above the
            // entry position.
            Rectangle rectWithShadow = new Rectangle(
                (int)position.X - 40,
                (int)position.Y - 40,
                82,
                106);
            Color buttonOutlinePixelColor;
            // Multiplying by one minus TransitionPosition fades the outline: 0 gives full colour,
            // 1 makes it transparent.
            if (isSelected)
                buttonOutlinePixelColor = Color.Red * (1f - screen.TransitionPosition);
            else
                buttonOutlinePixelColor = Color.White * (1f - screen.TransitionPosition);
            Vector2 offsetShadowXY = new Vector2((float)rectWithShadow.X - 5, (float)rectWithShadow.Y - 3);
            // draw border:
            if (isSelected)
                sb.Draw(screen.LevelPanelBorderSmallSelected, rectWithShadow, buttonOutlinePixelColor);
            else
                sb.Draw(screen.LevelPanelBorderSmall, rectWithShadow, buttonOutlinePixelColor);
            Color panelTextDrawColorAlpha = Color.White * screen.TransitionAlpha;
            Color panelIconDrawColorAlpha;

            float panelIconScaling, panelIconScaling2, panelIconFadeMultiplier;
            Vector2 origin;
            float rotation = 0f;
            // The icon grows by up to 20 percent of _selectionFade. For example, a fade of 0.5
            // gives 0.1, so a completed icon's scale becomes 0.45 times 1.1, which is 0.495.
            float scaleModulus = _selectionFade * 0.2f;

            if (levelOpenStatus == LevelOpenStatus.Completed)
            {
                panelIconScaling = 0.45f;
                panelIconScaling2 = 1.5f;
                panelIconFadeMultiplier = 0.7f;

                panelIconScaling *= 1f + scaleModulus;

                // draw icon for panel:
                origin = new Vector2(sf.MeasureString(_text).X / 2 * panelIconScaling + 52, -5);
            }
            else
            {
                panelIconScaling = 0.3f;
                panelIconScaling2 = 1f;
                panelIconFadeMultiplier = 0.5f;

                panelIconScaling *= 1f + scaleModulus;

                // draw icon for panel:
                origin = new Vector2(sf.MeasureString(_text).X / 2 * panelIconScaling + 55, -35);
            }
            screen.ScreenManager.SpriteBatch.Draw(_icon, position,
            null, panelTextDrawColorAlpha, rotation, origin, panelIconScaling, SpriteEffects.None, 1);

            if (isSelected)
            {
                Color textColor = GP.Render.Render.Dashboard.MenuEntrySelected * screen.TransitionAlpha;
                Color titleColor = GP.Render.Render.Dashboard.MenuTitleColor * screen.TransitionAlpha;
                panelIconDrawColorAlpha = Color.White * screen.TransitionAlpha * panelIconFadeMultiplier;
                // A centre origin places the large icon centred on the dashboard's panel icon
                // point.
                Vector2 panelIconOrigin = new Vector2(_icon.Width / 2, _icon.Height / 2);

                // draw large bg icon:
                screen.ScreenManager.SpriteBatch.Draw(_icon, GP.Render.Render.Dashboard.levelsMenu_PanelIcon,
                   null, panelIconDrawColorAlpha, 00f, panelIconOrigin, panelIconScaling2, SpriteEffects.None, 1);

                // draw menu item text:
                var xOffset = 40;
                // The title and best-time text use fixed screen coordinates, not the entry
                // position.
                var textPos = new Vector2(750, 290);
                sb.DrawString(screen.ScreenManager.SpriteFonts.MenuSpriteFont,
                    _textLongWordWrapped[0], textPos, titleColor, 0,
                    Vector2.Zero, _panelTextScale, SpriteEffects.None, 1);
                // Only the first two wrapped lines are drawn. The second sits 40 times 0.83, which
                // is 33.2 pixels, below the first.
                if (_textLongWordWrapped.Count == 2)
                    sb.DrawString(screen.ScreenManager.SpriteFonts.MenuSpriteFont,
                        _textLongWordWrapped[1], new Vector2(textPos.X, textPos.Y + xOffset * 0.83f), titleColor, 0,
                        Vector2.Zero, _panelTextScale, SpriteEffects.None, 1);
                var textPosStep = new Vector2(100, 515);
                if (_bestTimeLine1 != null) {
                    sb.DrawString(sf, _bestTimeLine1, textPosStep, textColor, 0,
                                    Vector2.Zero, _panelTextScale, SpriteEffects.None, 1);
                }
                if (_bestTimeLine2 != null)
                {
                    // The second best-time line is drawn 30 pixels below the first, at the x
                    // position stored with it.
                    var textPosTime2 = new Vector2(_bestTimeLine2_XStartCoord, textPosStep.Y + 30);
                    sb.DrawString(sf, _bestTimeLine2, textPosTime2, textColor, 0,
                                Vector2.Zero, _panelTextScale, SpriteEffects.None, 1);
                }
                // draw lvl completion thumbnail:
                var thumbnailFadeColorAlpha = Color.White * screen.TransitionAlpha;
                var thumbnailOutline = Color.LightGray * screen.TransitionAlpha;
                var thumbnailOutlineShadow = Color.DarkGray * screen.TransitionAlpha;
                int borderSize = 3;
                int shadOffset = 2;
                if (_thumbnail != null)
                {
                    // The outline is the thumbnail's top-left corner pushed out by 3 pixels on
                    // each side, and the shadow by 2 more. For a 200 by 120 thumbnail this gives a
                    // 206 by 126 outline and a 210 by 130 shadow.
                    Rectangle overlay = new Rectangle((int)(GP.Render.Render.Dashboard.levelsMenu_PanelThumbnailCentre.X - _origin.X - borderSize), (int)(GP.Render.Render.Dashboard.levelsMenu_PanelThumbnailCentre.Y - _origin.Y - borderSize), _thumbnail.Width + 2 * borderSize, _thumbnail.Height + 2 * borderSize);
                    Rectangle overlayShadow = new Rectangle((int)(GP.Render.Render.Dashboard.levelsMenu_PanelThumbnailCentre.X - _origin.X - borderSize - shadOffset), (int)(GP.Render.Render.Dashboard.levelsMenu_PanelThumbnailCentre.Y - _origin.Y - borderSize - shadOffset), _thumbnail.Width + 2 * (borderSize+shadOffset), _thumbnail.Height + 2 * (borderSize + shadOffset));
                    // The shadow, then the outline, then the thumbnail are drawn in that order, so
                    // each one covers the middle of the one before.
                    screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.BlankTexture, overlayShadow, thumbnailOutlineShadow);
                    screen.ScreenManager.SpriteBatch.Draw(screen.ScreenManager.BlankTexture, overlay, thumbnailOutline);
                    screen.ScreenManager.SpriteBatch.Draw(_thumbnail, GP.Render.Render.Dashboard.levelsMenu_PanelThumbnailCentre,
                        null, thumbnailFadeColorAlpha, 0, _origin, 1.0f, SpriteEffects.None, 1);
                }
            }

            // The base Draw receives the same isSelected value that this method used.
            base.Draw(screen, position, isSelected, gameTime);
        }



        /// <summary>
        /// used to draw anything special when this menu entry is loaded
        /// </summary>
        /// <param name="menuScreen"></param>
        public void Load(MenuScreen menuScreen, Texture2D thumbnailTexture)
        {
            var screen = (LevelsMenuScreen)menuScreen;
            SpriteFont sf = screen.ScreenManager.SpriteFonts.MenuSpriteFont;

            // A null thumbnail is allowed. _origin is then left unchanged, and Draw skips the
            // thumbnail block.
            _thumbnail = thumbnailTexture;
            if (_thumbnail != null)
                _origin = new Vector2(_thumbnail.Width / 2, _thumbnail.Height / 2);
            // Level is 1-based, so level 1 reads index 0. A level number outside the list throws.
            string title = screen.ScreenManager.LevelRepository.LevelList[this.Level - 1];
            // Draw reads element 0 of this list, so Load must have run before the first Draw.
            _textLongWordWrapped = ExtensionMethods.WordWrapAsList(title, 20);
        }
        #endregion

        private void SplitMessage(string wholeMessage, float maxWidth, SpriteFont sf, ref string line1, ref string line2, ref float line2_X)
        {
            line1 = wholeMessage;
            line2 = null;
            line2_X = 400;
            Vector2 size = sf.MeasureString(line1) * _panelTextScale;
            int i = line1.Length;
            int nooOfIterations = 0;
            // Each pass shortens line1 by one character, because i is reset to the new length.
            // line2 is always rebuilt from the full message, so it holds every moved character in
            // order.
            while (size.X > maxWidth)
            {
                line1 = wholeMessage.Substring(0, i - 1);
                line2 = wholeMessage.Substring(i - 1);
                size = sf.MeasureString(line1) * _panelTextScale;
                i = line1.Length;
                nooOfIterations++;
                if (nooOfIterations > 100)
                    break;
            }
            if (line2 != null)
            {
                var size2 = sf.MeasureString(line2) * _panelTextScale;
                line2_X = maxWidth - size2.X + 95;
            }
        }
    }
}
