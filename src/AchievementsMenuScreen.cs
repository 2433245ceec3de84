/*
 * Lists the player's achievements in a scrolling AchievementsPanel under a wooden sign that shows
 * either a summary line or a wrapped "cannot connect" message. Achievement data is pulled from the
 * screen manager's AchievementManager on every Update. The panel is refilled when the count of
 * achievements or the count of earned ones changes, and also on the manager's data-changed event
 * and on a graphics device reset. Two arrow sprites are shown or hidden each frame according to
 * whether the panel reports that it can scroll further. The panel is drawn after the sign's sprite
 * batch has ended, and only when achievements are available and Live permissions are not
 * NeitherIsGranted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using GP.Controls;
using GP.Localisation;
using GP.Live_Integration;

namespace GP
{
    public class AchievementsMenuScreen : MenuScreen
    {
        private AchievementsPanel _achievementsPanel;
        public List<AchievementGeneric> Achievements;
        public Texture2D PanelBorderSmall;
        public Texture2D ScrollArrowUp, ScrollArrowDown, SignWoodA, SignWoodB, Separator, LeaderBlue, GamerScore;
        List<Sprite> _gUIControls;
        Sprite _gUIScrollBarUp, _gUIScrollBarDown;
        /// <summary>
        /// Count seen on the previous Update; starting at 0 means an empty list never triggers a
        /// refill.
        /// </summary>
        int _numAchievements = 0;
        /// <summary>
        /// Starts at -1 so the first Update that finds achievements always refills the panel, even
        /// when none are earned, because 0 differs from -1.
        /// </summary>
        int _totalEarned = -1;

        public AchievementsMenuScreen() : base(Localisation.MenuResource.AchievementsMenu_Title, true,7)
        {

            _hasBackButton = true;
            _positionTopMenuItem = Dashboard.menuItemTopLeft_AchievementssMenuScreen;
        }



        /// <summary>
        /// Clears both effects managers so no effects from earlier screens keep running here. The
        /// device-reset handler is added once, at this point.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            cz.ConfigureForMenuUsage();
            _screenManager.EffectsManager.DeleteAllEffects();
            _screenManager.EffectsManagerMenus.DeleteAllEffects();
            _screenManager.OnGraphicsDeviceReset += OnGraphicsDeviceReset;
        }

        public override void LoadContent()
        {
            // Vertical drag and flick are enabled alongside tap and drag-complete, for scrolling
            // the panel.
            EnabledGestures = GestureType.Tap | GestureType.DragComplete | GestureType.VerticalDrag | GestureType.Flick;
            ContentManager content = ScreenManager.Game.Content;

            // The panel's position and size are set before any entries are added.
            _achievementsPanel = new AchievementsPanel(this, Camera, _screenManager);
            _achievementsPanel.Position = Dashboard.topLeft_AchievementsEntries;
            _achievementsPanel.Size = Dashboard.achievementDetailControlSize;
            ScrollArrowUp = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\scroll_arrow_up");
            ScrollArrowDown = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\scroll_arrow_down");

            GamerScore = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\GamerScore");
            PanelBorderSmall = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\menu_panel_border_small");
               LeaderBlue = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LeaderBlue");
             SignWoodA = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LeaderWood");
             SignWoodB = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LeaderWoodB");
             Separator = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\IronBar");
            // Subscribing here lets data that arrives from the manager after the screen opens
            // refill the panel.
            _screenManager.AchievementManager.OnAchievementDataChanged += AchievementManager_OnAchievementDataChanged;
            base.LoadContent();

            // Must come after the scroll arrow textures have loaded, because the sprites load
            // those textures.
            AddGuiSprites();
        }

        /// <summary>
        /// Rebuilds the arrow sprite list from scratch, so calling it again on a device reset
        /// replaces the old sprites. Each arrow has a 65 by 65 touch area centred on the
        /// scrollbar's X and on the arrow's own Y; a scrollbar X of 1200 and an arrow Y of 300 give
        /// a touch rectangle with its top-left corner at (1167.5, 267.5).
        /// </summary>
        void AddGuiSprites()
        {
            _gUIControls = new List<Sprite>(4);
            float scale = 0.8f;
            float width = 65;
            float height = 65;
            float left = Dashboard.levelsMenu_ScrollbarTop.X - width / 2;
            float heightAdjustment = -height / 2;

            //up arrow

            _gUIScrollBarUp = new Sprite("up arrow", ExprState.None, Dashboard.topLeft_AchievementsScrollArrowUp.X, Dashboard.topLeft_AchievementsScrollArrowUp.Y, scale, this, _screenManager);
            _gUIScrollBarUp.Load(ScrollArrowUp, null, AppearanceType.Bounce);
            _gUIScrollBarUp.SetTouchRectangleHUDCoords(left, _gUIScrollBarUp.Position.Y + heightAdjustment, width, height);
            _gUIScrollBarUp.SetFade(1);
            _gUIScrollBarUp.IsVisible = true;
            _gUIControls.Add(_gUIScrollBarUp);

            //down arrow

            _gUIScrollBarDown = new Sprite("down arrow",ExprState.None, Dashboard.topLeft_AchievementsScrollArrowDown.X, Dashboard.topLeft_AchievementsScrollArrowDown.Y, scale, this, _screenManager);
            _gUIScrollBarDown.Load(ScrollArrowDown, null, AppearanceType.Bounce);
            _gUIScrollBarDown.SetTouchRectangleHUDCoords(left, _gUIScrollBarDown.Position.Y + heightAdjustment, width, height);
            _gUIScrollBarDown.SetFade(1);
            _gUIScrollBarDown.IsVisible = true;
            _gUIControls.Add(_gUIScrollBarDown);
        }

        private void OnGraphicsDeviceReset(object sender, EventArgs e)
        {
            // Entries are refilled and the sprites rebuilt after a graphics device reset.
            UpdateAchievements();
            AddGuiSprites();
        }
        /// <summary>
        /// Adds each earned achievement to the running _totalEarned and hands the whole list to the
        /// panel. It does nothing when the list is null or empty.
        /// </summary>
        void UpdateAchievements()
        {
            Achievements = _screenManager.AchievementManager.AchievementsGeneric;
            if (Achievements != null && Achievements.Count > 0)
            {
                foreach (AchievementGeneric ach in Achievements)
                {
                    _totalEarned += ach.IsEarned ? 1 : 0;
                }
                _achievementsPanel.AddEntries(Achievements);
            }
        }

        void AchievementManager_OnAchievementDataChanged(object sender, EventArgs e)
        {
            UpdateAchievements();
        }

        bool ScrollArrowTopNeedsDrawn()
        {
            return _achievementsPanel.ScrollArrowTopNeedsDrawn();
        }

        bool ScrollArrowBottomNeedsDrawn()
        {
            return _achievementsPanel.ScrollArrowBottomNeedsDrawn();
        }


        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // As on the other menu screens, clearing ControllingPlayer before the base call lets
            // input from any player reach the menu.
            ControllingPlayer = null;

        
            // The panel sees the input before the base menu handling does.
            _achievementsPanel.HandleInput(input);
            base.HandleInput(input, gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            bool numAchievementsChanged = false;

            // Pulled fresh every frame, so the manager's list can change while the screen is open.
            Achievements = _screenManager.AchievementManager.AchievementsGeneric;
            if (Achievements != null)
            {
                if (Achievements.Count != _numAchievements)
                {
                    numAchievementsChanged = true;
                    _numAchievements = Achievements.Count;
                }
                // The earned count is recounted from zero each frame. A change in the earned count
                // refills the panel just as a change in the total count does; for example, earning
                // one achievement moves the count from 3 to 4, so the entries are rebuilt.
                int totalEarned = 0;
                foreach (AchievementGeneric ach in Achievements)
                {
                    totalEarned += ach.IsEarned ? 1 : 0;
                }
                if (totalEarned != _totalEarned)
                {
                    numAchievementsChanged = true;
                    _totalEarned = totalEarned;
                }
                if (numAchievementsChanged)
                {
                    _achievementsPanel.AddEntries(Achievements);
                }
            }
            // The panel and the arrow sprites update every frame, whether or not the entries
            // changed.
            _achievementsPanel.Update(gameTime);
            foreach (Sprite c in _gUIControls)
            {
                c.Update(elapsedTime);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {


            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont fontMedium = ScreenManager.SpriteFonts.MenuSpriteFont;

            base.Draw(gameTime);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            spriteBatch.Draw(SignWoodA, Dashboard.destRect_TopSignPost, Color.White * TransitionAlpha);



            // The text's X offset inside the sign is 120 pixels, or 150 when the simple culture is
            // "fr".
            int xAdjustment = 120;
            if (LocalisationManager.CultureSimple == "fr")
            {
                xAdjustment = 150;
            }
            Vector2 position = new Vector2(Dashboard.destRect_TopSignPost.X + xAdjustment, Dashboard.destRect_TopSignPost.Y + Dashboard.destRect_TopSignPost.Height / 2);
            string strLine;
            Vector2 stringSize;
            Vector2 origin;

            float strScale = 0.8f;
            Vector2 size = new Vector2(Dashboard.destRect_TopSignPost.Width, Dashboard.destRect_TopSignPost.Height);
            // The message branch runs when Live permissions are NeitherIsGranted, or when there is
            // no achievement list or it is empty. The condition at the bottom of Draw is its exact
            // inverse, so the panel only appears when this branch is skipped.
            if (_screenManager.AchievementManager.LivePermissions == LivePermissions.NeitherIsGranted || _screenManager.AchievementManager.AchievementsGeneric == null || _screenManager.AchievementManager.AchievementsGeneric.Count <= 0)
            {
                int woodWidth = Dashboard.destRect_TopSignPost.Width - 140;
                strLine = Localisation.LiveIntegrationResource.CannotConnect;

                // The width left for text is the sign's width minus 140 pixels.
                var lines = strLine.PixelPerfectWordWrap(fontMedium, strScale, woodWidth); 
                Texture2D woodSign = SignWoodB;
                // When the message wraps, each extra line gets its own sign below the previous
                // one. Signs alternate between wood B and wood A, starting with B, because the
                // first sign, drawn with A, is already on screen.
                if (lines.Count > 1)
                {
                    Rectangle srcRect1 = Dashboard.destRect_TopSignPost;

                    stringSize = fontMedium.MeasureString(lines[0]) * strScale;
                    origin = new Vector2(0, stringSize.Y / 2);
                    spriteBatch.DrawString(fontMedium, lines[0], position, Color.Wheat * TransitionAlpha, 0.0f, origin, 0.8f, SpriteEffects.None, 0);
                    for (int i = 1; i < lines.Count; i++)
                    {
                        // Each new sign overlaps the one above by 15 pixels: with Y = 100 and
                        // Height = 80, the second sign sits at Y 165 and the third at 230.
                        srcRect1 = new Rectangle(srcRect1.X, srcRect1.Y + srcRect1.Height - 15, srcRect1.Width, srcRect1.Height);

                        spriteBatch.Draw(woodSign, srcRect1, Color.White * TransitionAlpha);
                        woodSign = woodSign == SignWoodA ? SignWoodB : SignWoodA;

                        stringSize = fontMedium.MeasureString(lines[i]) * strScale;
                        origin = new Vector2(0, stringSize.Y / 2);
                        // The text is placed 120 pixels in from each new sign and centred
                        // vertically; the French offset applies only to the first line.
                        position = new Vector2(srcRect1.X + 120, srcRect1.Y + srcRect1.Height / 2);
                        spriteBatch.DrawString(fontMedium, lines[i], position, Color.Wheat * TransitionAlpha, 0.0f, origin, 0.8f, SpriteEffects.None, 0);
                    }
                }
                else
                {

                    stringSize = fontMedium.MeasureString(strLine) * strScale;
                    origin = new Vector2(0, stringSize.Y / 2);
                    spriteBatch.DrawString(fontMedium, strLine, position, Color.Wheat * TransitionAlpha, 0.0f, origin, 0.8f, SpriteEffects.None, 0);
                }
            }
            else
            {
                
                string text = _screenManager.AchievementManager.SummaryString;
                // The summary is split on "(G)". The part before it is drawn first, then the
                // GamerScore icon, then the part after it.
                var strs = text.Split(new string[] { "(G)" }, StringSplitOptions.None);
                stringSize = fontMedium.MeasureString(strs[0]) * 0.9f;
                origin = new Vector2(0, stringSize.Y / 2);
                spriteBatch.DrawString(fontMedium, strs[0], position, Color.Wheat * TransitionAlpha, 0.0f, origin, 0.9f, SpriteEffects.None, 0);

                // The icon is drawn at scale 0.8 with its origin at its centre, so its centre lies
                // half a scaled width past the first text. For example, with text 200 wide and an
                // icon 40 wide, the centre is at position.X + 216.
                spriteBatch.Draw(GamerScore, new Vector2(position.X + stringSize.X + GamerScore.Width * 0.8f / 2, position.Y), null, Color.Wheat * TransitionAlpha, 0, new Vector2(GamerScore.Width, GamerScore.Height) / 2, 0.8f, SpriteEffects.None, 0);

                Vector2 size2 = fontMedium.MeasureString(strs[1]) * 0.9f;
                origin.Y = size2.Y / 2;
                // The second text starts after the full scaled icon width; with the same numbers
                // it starts at position.X + 232.
                position.X = position.X + stringSize.X + GamerScore.Width * 0.8f;
                spriteBatch.DrawString(fontMedium, strs[1], position, Color.Wheat * TransitionAlpha, 0.0f, origin, 0.9f, SpriteEffects.None, 0);

            }

            Color tint = Color.White * TransitionAlpha;
            // Arrow visibility is recomputed every frame from the panel's scroll state, before the
            // sprites are drawn.
            if (ScrollArrowTopNeedsDrawn())
            {
                _gUIScrollBarUp.IsVisible = true;
            }
            else
            {
                _gUIScrollBarUp.IsVisible = false;
            }
            if (ScrollArrowBottomNeedsDrawn())
            {

                _gUIScrollBarDown.IsVisible = true;
            }
            else
            {
                _gUIScrollBarDown.IsVisible = false;
            }
            foreach (Sprite item in _gUIControls)
            {
                // The sprites fade with both the transition position and the transition alpha.
                item.Draw(elapsedTime, spriteBatch, fontMedium, (1.0f - TransitionPosition) * TransitionAlpha);
            }
            DrawBackButton(gameTime);
            spriteBatch.End();

            // BatchDraw runs after End, so the panel is drawn outside this screen's batch and
            // after everything else on the screen.
            if ((_screenManager.AchievementManager.LivePermissions != LivePermissions.NeitherIsGranted && _screenManager.AchievementManager.AchievementsGeneric != null && _screenManager.AchievementManager.AchievementsGeneric.Count > 0))
            {
                Control.BatchDraw(this, _achievementsPanel, cz, _screenManager.GraphicsDevice, spriteBatch, Vector2.Zero, gameTime);
            }
        }
    }
}
