/*
 * Shows one leaderboard and a summary sign for the local player. Initialize subscribes to five
 * leaderboard manager events, and LoadContent loads textures, builds the panel and two scroll
 * arrow sprites, then asks the manager to read the chosen board. Results come back through the
 * event handlers: data and value updates feed UpdateLeaderboardEntries, which fills the panel, and
 * read failures set a flag that Draw checks. PageDown and PageUp set a locked paging flag, which
 * the data, values and page-error handlers clear. Tombstoning keeps only the board type and the
 * live error flag, which Resurrect restores before LoadContent runs.
 */
using GP.Controls;
using GP.Live_Integration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GP
{
    [SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "<Pending>")]
    public class LeaderboardsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Created in LoadContent and disposed in UnloadContent; it also decides whether each
        /// scroll arrow is shown.
        /// </summary>
        LeaderBoardsPanel _leaderboardsPanel;   //the panel containing the names and scores of the leaderboards entries
        int _previousLeaderboardEntryNumber;    //debugging
        /// <summary>
        /// Reassigned from the leaderboard manager on every data update, and in Draw on every frame
        /// for the known board types; it stays null until the manager has data for the board.
        /// </summary>
        public LeaderboardGeneric Leaderboard;
        List<Sprite> _gUIControls;             //the buttons drawn above the leaderboard panel control
        Sprite _gUIScrollBarUp, _gUIScrollBarDown;  //the button textures for scrolling up and down
        /// <summary>
        /// True until the first data update has been handled. It decides whether the empty-board
        /// check runs, it is passed to the panel's AddEntries, and it keeps Draw showing the
        /// retrieving text instead of a "not scored yet" message until data has arrived.
        /// </summary>
        bool _firstFetch = true;
        bool _pagingInProgress;             //is paging in progress?
        /// <summary>
        /// Guards _pagingInProgress. The manager's event handlers clear that flag, and PageDown and
        /// PageUp test and set it.
        /// </summary>
        readonly object _pagingInProgressLock = new object();   //used to lock the public IsPagingInProgress()
        /// <summary>
        /// Keeps the enum's default value when the parameterless constructor is used. LoadContent
        /// overwrites it with the restored type after a resurrection.
        /// </summary>
        private LeaderboardGenericID _leaderboardId;    //which Leaderboard type is this?
        /// <summary>
        /// Holds the board type read by Resurrect until LoadContent copies it into _leaderboardId.
        /// </summary>
        LeaderboardGenericID _ressurectedType;
        /// <summary>
        /// Set only on the first fetch, when the board reports a total size of zero and neither
        /// paging direction is possible. Draw then shows the empty message for that board.
        /// </summary>
        bool _isCompletelyEmptyBoard;
        /// <summary>
        /// Set when the manager reports that the initial read failed, or restored from tombstone
        /// state. While it is true, Draw hides the panel and shows the cannot-connect message.
        /// </summary>
        bool _liveError;

        /// <summary>
        /// Assigned in LoadContent from the screen manager's content manager.
        /// </summary>
        public Texture2D LevelPanelBorderSmall { get; set; }
        public Texture2D ScrollArrowUp { get; set; }
        public Texture2D ScrollArrowDown { get; set; }
        public Texture2D LeaderGold { get; set; }
        public Texture2D LeaderBlue { get; set; }
        public Texture2D SignWoodA { get; set; }
        public Texture2D SignWoodB { get; set; }

        /// <summary>
        /// Anchor for the summary text, offset from the top-left corner of the top sign post; the
        /// German variant starts 30 pixels further right.
        /// </summary>
        private static readonly Vector2 topLeft_SummaryTextPos_EN = new Vector2(Dashboard.destRect_TopSignPost.X + 120,
                                                      Dashboard.destRect_TopSignPost.Y + 5);

        private static readonly Vector2 topLeft_SummaryTextPos_DE = new Vector2(Dashboard.destRect_TopSignPost.X + 150,
                                                      Dashboard.destRect_TopSignPost.Y + 5);

        /// <summary>
        /// Chooses the summary anchor from the first two letters of the culture name. For example,
        /// "de-DE" gives "de" and the German position, while "fr-FR" falls to the default label and
        /// gets the English position. The culture name must have at least two characters or
        /// Substring throws.
        /// </summary>
        private static Vector2 GetSummaryPos()
        {
            string cultureSimple = GP.Localisation.LocalisationManager.CultureSimple;
            string first2Letters = cultureSimple.Substring(0, 2);
            switch (first2Letters)
            {
                default:
                case "en":
                    return topLeft_SummaryTextPos_EN;
                case "de":
                    return topLeft_SummaryTextPos_DE;
            }
        }

        #region Constructor
        /// <summary>
        /// Passes the localised title and two fixed arguments to MenuScreen. No board type is set,
        /// so _leaderboardId keeps the enum's default.
        /// </summary>
        public LeaderboardsMenuScreen()
            : base(GP.Localisation.MenuResource.LeaderboardsMenu_Title, true, 6)
        {
            _positionTopMenuItem = Dashboard.menuItemTopLeft_LeaderboardsMenuScreen;
            _hasBackButton = true;
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but it records which board to show.
        /// </summary>
        public LeaderboardsMenuScreen(LeaderboardGenericID type)
            : base(GP.Localisation.MenuResource.LeaderboardsMenu_Title, true, 6)
        {
            _leaderboardId = type;
            _positionTopMenuItem = Dashboard.menuItemTopLeft_LeaderboardsMenuScreen;
            _hasBackButton = true;
        }
        #endregion

        #region Initialization
        public override void Initialize()
        {
            // The base setup runs first, so _screenManager is available for the subscriptions
            // below.
            base.Initialize();
            // Handlers are attached here so they are in place before LoadContent starts the read.
            // UnloadContent detaches the same five handlers.
            _screenManager.LeaderboardManager.OnLeaderboardDataChanged += new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardDataChanged);
            // The images-changed handler has an empty body, so image updates have no effect on
            // this screen.
            _screenManager.LeaderboardManager.OnLeaderboardDataImagesChanged += new EventHandler<EventArgs>(LeaderboardManager_OnLeaderboardImagesChanged);
            _screenManager.LeaderboardManager.OnLeaderboardDataValuesChanged += new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardDataValuesChanged);
            _screenManager.LeaderboardManager.OnLeaderboardPageErrored += new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardPageErrored);
            _screenManager.LeaderboardManager.OnLeaderboardInitialReadErrored += new EventHandler<EventArgs>(LeaderboardManager_LeaderboardInitialReadErrored);

            cz.ConfigureForMenuUsage();
            // Clears the effects in both effect managers so that effects from earlier screens are
            // not drawn behind this menu.
            _screenManager.EffectsManager.DeleteAllEffects();
            _screenManager.EffectsManagerMenus.DeleteAllEffects();
        }

        /// <summary>
        /// Only sets the flag; Draw reads it on the next frame to switch to the cannot-connect
        /// message.
        /// </summary>
        void LeaderboardManager_LeaderboardInitialReadErrored(object sender, EventArgs e)
        {
            _liveError = true;
        }

        /// <summary>
        /// Restores the board type and error flag from tombstone state. If the state is not a
        /// LeaderboardsMenuScreenTombstoneState, tss is null and reading tss.Type throws.
        /// IsResurrected tells LoadContent to use the restored type.
        /// </summary>
        internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
        {
            LeaderboardsMenuScreenTombstoneState tss = tombStoneState as LeaderboardsMenuScreenTombstoneState;
            _ressurectedType = (LeaderboardGenericID)tss.Type;
            _liveError = tss.LiveError;
            _screenManager = sm;
            IsResurrected = true;
        }

        internal override TombStoneState GetTombStoneState()
        {
            LeaderboardsMenuScreenTombstoneState lmsts = new LeaderboardsMenuScreenTombstoneState();
            // The enum is stored as an int; Resurrect casts it back to LeaderboardGenericID.
            lmsts.Type = (int)_leaderboardId;
            lmsts.LiveError = _liveError;
            return lmsts;
        }

        private void InitializeLeaderboard(LeaderboardGenericID type)
        {
            _screenManager.LeaderboardManager.InitializeLeaderboard(type); //on completion or error the event handler methods handle the rest
        }

        /// <summary>
        /// Steps run in this order: gestures, restored board type, panel, textures, base content,
        /// arrow sprites, and the read request last. The read is last so the panel exists before
        /// any data event can reach UpdateLeaderboardEntries.
        /// </summary>
        public override void LoadContent()
        {
            EnabledGestures = GestureType.Tap | GestureType.DragComplete | GestureType.Flick | GestureType.VerticalDrag;

            ContentManager content = ScreenManager.Game.Content;

            if (IsResurrected)
            {
                // Must happen before InitializeLeaderboard at the end of this method, which reads
                // _leaderboardId.
                _leaderboardId = _ressurectedType;
            }
            // The panel takes this screen, its camera and the screen manager, then is placed and
            // sized from Dashboard constants.
            _leaderboardsPanel = new LeaderBoardsPanel(this, this.Camera, _screenManager);
            _leaderboardsPanel.Position = Dashboard.topLeft_LeaderboardEntries;
            _leaderboardsPanel.Size = Dashboard.LeaderBoardGamerTagControlSize;

            ScrollArrowUp = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\scroll_arrow_up");
            ScrollArrowDown = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\scroll_arrow_down");
            LevelPanelBorderSmall = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\menu_panel_border_small");
            LeaderBlue = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\LeaderBlue");
            LeaderGold = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\LeaderGold");
            SignWoodA = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\LeaderWood");
            SignWoodB = ScreenManager.ContentManager.Load<Texture2D>("Textures\\Menus\\LeaderWoodB");

            base.LoadContent();

            #region SignPost Buttons

            _gUIControls = new List<Sprite>(4);


            // Both arrow sprites are drawn at 80% scale.
            float initScale = 0.8f;

            float dimX = 65f;
            float dimY = 65f;

            // The touch box is a 65 by 65 square centred on the scrollbar X. Division binds
            // tighter than subtraction, so if the scrollbar X were 400, xHit would be 400 - 32.5 =
            // 367.5.
            float xHit = Dashboard.levelsMenu_ScrollbarTop.X-dimX / 2f;
            // Half the box height above the sprite's Y; it is added to each sprite's Y below so
            // the box is centred vertically on that arrow.
            float yHit = -dimY / 2f;

            _gUIScrollBarUp = new Sprite("up arrow", ExprState.None, Dashboard.topLeft_LeaderboardScrollArrowUp.X,
                                                 Dashboard.topLeft_LeaderboardScrollArrowUp.Y,
                                                 initScale,
                                                 this,
                                                 _screenManager);
            _gUIScrollBarUp.Load(ScrollArrowUp, null, AppearanceType.Bounce);
            // The touch box uses HUD coordinates, which matches the HUD camera matrix that Draw
            // uses for these sprites.
            _gUIScrollBarUp.SetTouchRectangleHUDCoords(xHit, _gUIScrollBarUp.Position.Y + yHit, dimX, dimY);
            _gUIScrollBarUp.SetFade(1f);
            // This visibility is only the starting state; Draw sets it again on every frame from
            // the panel's scroll state.
            _gUIScrollBarUp.IsVisible = true;

            _gUIControls.Add(_gUIScrollBarUp);

            _gUIScrollBarDown = new Sprite("down arrow", ExprState.None, Dashboard.topLeft_LeaderboardScrollArrowDown.X,
                                                      Dashboard.topLeft_LeaderboardScrollArrowDown.Y,
                                                      initScale,
                                                      this,
                                                      _screenManager);
            _gUIScrollBarDown.Load(ScrollArrowDown, null, AppearanceType.Bounce);
            _gUIScrollBarDown.SetTouchRectangleHUDCoords(xHit, _gUIScrollBarDown.Position.Y + yHit, dimX, dimY);
            _gUIScrollBarDown.SetFade(1f);
            _gUIScrollBarDown.IsVisible = true;

            _gUIControls.Add(_gUIScrollBarDown);

            #endregion

            // Results arrive later through the subscribed event handlers, not as a return value.
            InitializeLeaderboard(_leaderboardId);
        }

        public override void UnloadContent()
        {
            // Disposes the panel and removes the handlers. Removing with new delegate instances
            // works because delegates with the same target and method compare equal.
            base.UnloadContent();
            _leaderboardsPanel.Dispose();
            _screenManager.LeaderboardManager.OnLeaderboardDataChanged -= new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardDataChanged);
            _screenManager.LeaderboardManager.OnLeaderboardDataImagesChanged -= new EventHandler<EventArgs>(LeaderboardManager_OnLeaderboardImagesChanged);
            _screenManager.LeaderboardManager.OnLeaderboardDataValuesChanged -= new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardDataValuesChanged);
            _screenManager.LeaderboardManager.OnLeaderboardPageErrored -= new EventHandler<LeaderboardDataEventArgs>(LeaderboardManager_OnLeaderboardPageErrored);
            _screenManager.LeaderboardManager.OnLeaderboardInitialReadErrored -= new EventHandler<EventArgs>(LeaderboardManager_LeaderboardInitialReadErrored);
        }

        /// <summary>
        /// Gets the manager's current data for this screen's board and does nothing if none exists
        /// yet. On the first call, a board with zero total size and no paging either way is marked
        /// empty and returns without touching the panel. Otherwise the entries go to the panel, and
        /// _firstFetch is cleared after they are added.
        /// </summary>
        private void UpdateLeaderboardEntries(LeaderboardDataEventArgs e)
        {
            bool redrawEntries = false;
            Leaderboard = _screenManager.LeaderboardManager.GetLeaderboardGeneric(_leaderboardId);
            if (Leaderboard != null)
            {
                Logging.WriteLine("LOG: Leaderboard entries changed, {0} entries", Leaderboard.EntriesGeneric.Count);
                _previousLeaderboardEntryNumber = Leaderboard.EntriesGeneric.Count;

                if (_firstFetch == true)
                {
                    // For example, a brand new board reporting a total size of 0 with CanPageDown
                    // and CanPageUp both false is treated as completely empty. If either paging
                    // flag is true, the entries are still added.
                    if (Leaderboard.TotalLeaderboardSize == 0 && !e.CanPageDown && !e.CanPageUp)
                    {
                        _isCompletelyEmptyBoard = true;
                        _firstFetch = false;
                        return;
                    }
                    redrawEntries = true;
                }
                else
                {
                    redrawEntries = true;
                }

                if (redrawEntries)
                {
                    // _firstFetch is still true here on the first pass; it is cleared only after
                    // this call.
                    _leaderboardsPanel.AddEntries(Leaderboard, _firstFetch);
                }
                else if (e.CanPageDown)
                {
                    PageDown();
                }
                else if (e.CanPageUp)
                {
                    PageUp();
                }
                _firstFetch = false;
            }
        }

        void LeaderboardManager_OnLeaderboardDataChanged(object sender, LeaderboardDataEventArgs e)
        {
            // The flag is cleared before the entries are updated, so a new page request can be
            // made as soon as data lands.
            lock (_pagingInProgressLock)
            {
                _pagingInProgress = false;
            }
            UpdateLeaderboardEntries(e);
        }


        void LeaderboardManager_OnLeaderboardImagesChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A failed page clears the paging flag so the player can try again; the panel's entries
        /// are left unchanged.
        /// </summary>
        void LeaderboardManager_OnLeaderboardPageErrored(object sender, LeaderboardDataEventArgs e)
        {
            Logging.WriteLine("Leaderboard page errored");
            lock (_pagingInProgressLock)
            {
                _pagingInProgress = false;
            }
        }

        /// <summary>
        /// Treated the same way as a data change: the paging flag is unlocked, then the panel is
        /// refilled.
        /// </summary>
        void LeaderboardManager_OnLeaderboardDataValuesChanged(object sender, LeaderboardDataEventArgs e)
        {
            Logging.WriteLine("Leaderboard data values changed");
            lock (_pagingInProgressLock)
            {
                _pagingInProgress = false;
            }
            UpdateLeaderboardEntries(e);
        }

        /// <summary>
        /// If the contents cannot fit on the screen AND scrolling up is possible, draw the scroll up button - ie. there are entries above.
        /// </summary>
        /// <returns></returns>
        private bool ScrollArrowTopNeedsDrawn()
        {
            // Draw calls this on every frame to decide whether the up arrow sprite is visible.
            return _leaderboardsPanel.ScrollArrowTopNeedsDrawn();
        }

        /// <summary>
        /// If the contents cannot fit on the screen AND scrolling down is possible, draw the scroll down button - ie there are more entries below.
        /// </summary>
        /// <returns></returns>
        private bool ScrollArrowBottomNeedsDrawn()
        {
            return _leaderboardsPanel.ScrollArrowBottomNeedsDrawn();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // ControllingPlayer is cleared on every call, before the panel and the base menu
            // handle the input.
            ControllingPlayer = null;

            // The panel sees the gestures before the base menu processes them.
            _leaderboardsPanel.HandleInput(input);

            base.HandleInput(input, gameTime);
        }
        #endregion

        #region UpdateAndDraw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Elapsed time in seconds drives the arrow sprites' animation.
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The panel updates first, then the arrow sprites, then the base menu.
            _leaderboardsPanel.Update(gameTime);
            foreach (Sprite item in this._gUIControls)
            {
                item.Update(elapsedSeconds);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            float elapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Set when the local gamer tag is found among the fetched entries. It decides whether
            // the "not yet scored" message replaces the default text.
            bool scoreFound = false;

            base.Draw(gameTime);

            SpriteBatch sb = ScreenManager.SpriteBatch;
            SpriteFont sf = ScreenManager.SpriteFonts.MenuSpriteFont;

            // The panel is drawn only when there are some live permissions, the title update was
            // not refused, and no live error has been reported. These are exactly the opposite
            // conditions of the failure branch further down.
            if (_screenManager.GamerManager.LivePermissions != Microsoft.Xna.Framework.GamerServices.LivePermissions.None
                && _screenManager.GamerManager.TitleUpdateWasRefused == false
                && _liveError == false)
            {
                Control.BatchDraw(this, _leaderboardsPanel, cz, _screenManager.GraphicsDevice, sb, Vector2.Zero, gameTime);
            }

            // Make the text displayed over the level select Wooden Signs control. Upon first loading this screen, it cannot be known which level the user will be highlighting.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            // The top sign is always drawn, even when the connection has failed.
            sb.Draw(SignWoodA, Dashboard.destRect_TopSignPost, Color.White * TransitionAlpha);

            #region Up/Down arrows
            // Arrows appear only when the panel reports more entries in that direction.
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

            foreach (Sprite item in this._gUIControls)
            {
                // Arrows fade with the screen transition. For example, a TransitionPosition of 0.5
                // and a TransitionAlpha of 0.5 give a fade of 0.25.
                item.Draw(elapsedSeconds, sb, sf, (1f - TransitionPosition) * TransitionAlpha);
            }
            #endregion

            //Populate the level summary window 
            string summary = string.Format("Retrieving Leaderboards...");
            // Matches the 0.8 scale passed to DrawString, so measured sizes agree with what is
            // drawn.
            float contentScale = 0.8f;
            Vector2 summary_centre = GetSummaryPos();

            // Failure branch: any one of these conditions replaces the board summary with the
            // cannot-connect text.
            if (_screenManager.GamerManager.LivePermissions == Microsoft.Xna.Framework.GamerServices.LivePermissions.None
                || _screenManager.GamerManager.TitleUpdateWasRefused == true
                || _liveError == true)
            {
                // Wrapped lines must fit within the sign's width minus 140 pixels, which leaves
                // room for the text's left offset.
                int boundingBoxWidth = Dashboard.destRect_TopSignPost.Width - 140;
                Rectangle destRect = Dashboard.destRect_TopSignPost;

                summary = GP.Localisation.LiveIntegrationResource.CannotConnect;
                Texture2D woodTexture = SignWoodB;
      
                // Splits the message into lines that fit the width at the 0.8 scale.
                List<string> summaryComponents = summary.PixelPerfectWordWrap(sf, contentScale, boundingBoxWidth);
                
                if(summaryComponents.Count > 1)
                {
                    //draw the first line on the first wooden sign, each further line on its own sign below
                    Rectangle rect = destRect;
                    // Half of the measured height becomes the origin, so the first line is centred
                    // vertically on the summary anchor.
                    Vector2 size1 = sf.MeasureString(summaryComponents[0]) * contentScale;

                    Vector2 origin1 = new Vector2(0, size1.Y / 2);
                    sb.DrawString(sf, summaryComponents[0], summary_centre, Color.Wheat * TransitionAlpha, 0, origin1, 0.8f, SpriteEffects.None, 0);

                    for (int i = 1; i < summaryComponents.Count; i++)
                    {
                        // Each extra line gets its own sign, placed 15 pixels up into the previous
                        // one. For example, signs 100 pixels high starting at Y 20 put the next
                        // sign at Y 105.
                        rect = new Rectangle(rect.X, rect.Y + rect.Height - 15, rect.Width, rect.Height);
                        sb.Draw(woodTexture, rect, Color.White * TransitionAlpha);
                        // woodTexture starts as SignWoodB, so the extra signs go B, A, B and so on
                        // below the top sign, which is A.
                        woodTexture = woodTexture == SignWoodA ? SignWoodB : SignWoodA;

                        Vector2 size3 = sf.MeasureString(summaryComponents[i]) * contentScale;

                        Vector2 origin3 = new Vector2(0, size3.Y / 2);
                        // Each line starts 120 pixels from its sign's left edge and is centred on
                        // the sign's vertical middle.
                        Vector2 start3 = new Vector2(rect.X + 120, rect.Y + rect.Height / 2);
                        sb.DrawString(sf, summaryComponents[i], start3, Color.Wheat * TransitionAlpha, 0, origin3, 0.8f, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    // A single line is drawn directly on the top sign at the language-specific
                    // anchor.
                    Vector2 size1 = sf.MeasureString(summary) * contentScale;
                    Vector2 origin1 = new Vector2(0, size1.Y / 2);
                    sb.DrawString(sf, summary, summary_centre, Color.Wheat * TransitionAlpha, 0, origin1, 0.8f, SpriteEffects.None, 0);
                }
            }
            else
            {
                // Each known board type builds its own summary. If nothing below changes it, the
                // text stays "Retrieving Leaderboards...".
                switch (_leaderboardId)
                {
                    // The total score board. The rank text ends with the count of entries fetched
                    // so far, not the board's total size.
                    case LeaderboardGenericID.BestTotalScoreForWholeGame: //Scores
                        Leaderboard = _screenManager.LeaderboardManager.GetLeaderboardGeneric(LeaderboardGenericID.BestTotalScoreForWholeGame);
                        if (Leaderboard != null)
                        {
                            if (_isCompletelyEmptyBoard)
                            {
                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_ScoreBoardEmpty;
                            }
                            else
                            {
                                foreach (LeaderboardEntryGeneric item in Leaderboard.EntriesGeneric)
                                {
                                    // Entries are only compared when a gamer tag exists.
                                    if (_screenManager.GamerManager.GamerTag != null)  //null when there is no live connection
                                    {
                                        {
                                            if (_screenManager.GamerManager.GamerTag == item.GamerTag)
                                            {
                                                scoreFound = true;

                                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_TotalScore;
                                                // Invariant culture keeps the digits the same in
                                                // every language.
                                                summary += item.Rating.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += "   ";
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_Rank;
                                                summary += item.Rank.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_X_OF_Y;
                                                summary += Leaderboard.EntriesGeneric.Count.ToString();
                                                // Stops at the first entry whose gamer tag matches.
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Until the first fetch has been handled, the retrieving text
                                // stays instead of this message.
                                if (scoreFound == false && _firstFetch == false)
                                {
                                    summary = GP.Localisation.MenuResource.LeaderboardsMenu_HaventScoredYet;
                                }
                            }
                        }

                        break;

                    // The gold chests board. The summary is built as for the score board, using
                    // the gold resource strings.
                    case LeaderboardGenericID.MostGoldChests: //Gold
                        Leaderboard = _screenManager.LeaderboardManager.GetLeaderboardGeneric(LeaderboardGenericID.MostGoldChests);
                        if (Leaderboard != null)
                        {
                            if (_isCompletelyEmptyBoard)
                            {
                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_GoldBoardEmpty;
                            }
                            else
                            {
                                foreach (LeaderboardEntryGeneric item in Leaderboard.EntriesGeneric)
                                {
                                    if (_screenManager.GamerManager.GamerTag != null)//null when there is no live connection
                                    {
                                        {
                                            if (_screenManager.GamerManager.GamerTag == item.GamerTag)
                                            {
                                                scoreFound = true;
                                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_TotalGold;
                                                summary += item.Rating.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += "   ";
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_Rank;
                                                summary += item.Rank.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_X_OF_Y;
                                                summary += Leaderboard.EntriesGeneric.Count.ToString();
                                            }
                                        }
                                    }
                                }
                                // As with scores, this message appears only after the first fetch
                                // has been handled.
                                if (scoreFound == false && _firstFetch == false)
                                {
                                    summary = GP.Localisation.MenuResource.LeaderboardsMenu_NoGoldYet;
                                }
                            }
                        }
                        break;

                    // The wipeouts board. The summary is built the same way, using the wipeout
                    // resource strings.
                    case LeaderboardGenericID.MostWipeouts: //Wipeouts
                        Leaderboard = _screenManager.LeaderboardManager.GetLeaderboardGeneric(LeaderboardGenericID.MostWipeouts);
                        if (Leaderboard != null)
                        {
                            if (_isCompletelyEmptyBoard)
                            {
                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_WipeoutBoardEmpty;
                            }
                            else
                            {
                                foreach (LeaderboardEntryGeneric item in Leaderboard.EntriesGeneric)
                                {
                                    if (_screenManager.GamerManager.GamerTag != null)//null when there is no live connection
                                    {
                                        {
                                            if (_screenManager.GamerManager.GamerTag == item.GamerTag)
                                            {
                                                scoreFound = true;
                                                summary = GP.Localisation.MenuResource.LeaderboardsMenu_TotalWipeouts;
                                                summary += item.Rating.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += "   ";
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_Rank;
                                                summary += item.Rank.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                                summary += GP.Localisation.MenuResource.LeaderboardsMenu_X_OF_Y;
                                                summary += Leaderboard.EntriesGeneric.Count.ToString();
                                            }
                                        }
                                    }
                                }
                                // As with the other boards, this message waits until the first
                                // fetch has been handled.
                                if (scoreFound == false && _firstFetch == false)
                                {
                                    summary = GP.Localisation.MenuResource.LeaderboardsMenu_NoWipeoutsYet;
                                }
                            }
                        }
                        break;

                    default:
                        // Shown for any board type without its own case.
                        summary = GP.Localisation.MenuResource.LeaderboardsMenu_UnkownErrorBoardType;
                        break;
                }

                // Unlike the failure branch, the origin is zero, so the anchor is the text's
                // top-left corner rather than its vertical middle.
                sb.DrawString(sf, summary,
                    GetSummaryPos(), Color.Wheat * TransitionAlpha, 0,
                    Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            }

            // The back button is drawn inside the same HUD batch, before it ends.
            DrawBackButton(gameTime);
            sb.End();
        }
        #endregion

        #region GamerTagControl - Not in use.

        /// <summary>
        /// Has an empty body, so selecting a gamer tag does nothing on this screen.
        /// </summary>
        internal void GamerTagSelected(PlayerIndex playerIndex, LeaderBoardGamerTagControl leaderBoardGamerTagControl)
        {
        }

        #endregion

        /// <summary>
        /// Reads the flag under the same lock the writers use, giving callers a consistent value.
        /// </summary>
        public bool IsPagingInProgress
        {
            get
            {
                lock (_pagingInProgressLock)
                {
                    return _pagingInProgress;
                }
            }
        }

        /// <summary>
        /// The test and the set happen together under the lock, so a second call made while a
        /// request is pending does nothing. The flag stays set until the data-changed,
        /// values-changed or page-error handler clears it.
        /// </summary>
        internal void PageDown()
        {
            //a lock is used here to ensure that the player cannot spawn more than one request while a request is already in progress
            lock (_pagingInProgressLock)
            {

                if (!_pagingInProgress)
                {
                    _screenManager.LeaderboardManager.PageDownLeaderboard();
                    _pagingInProgress = true;
                }
            }
        }

        /// <summary>
        /// Mirrors PageDown, but asks the manager for the previous page.
        /// </summary>
        internal void PageUp()
        {
            //a lock is used here to ensure that the player cannot spawn more than one request while a request is already in progress
            lock (_pagingInProgressLock)
            {
                if (!_pagingInProgress)
                {
                    _screenManager.LeaderboardManager.PageUpLeaderboard();
                    _pagingInProgress = true;
                }
            }
        }
    }
}
