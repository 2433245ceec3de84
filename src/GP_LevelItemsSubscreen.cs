/*
 * Shows a paged level-selection menu. LoadContent splits the repository's levels into pages of up
 * to twelve, six columns by two rows, and builds one LevelDescriptionPanel per page inside a
 * PageFlipControl. It also loads the textures and mascot sprites the screen draws. The current
 * page is kept in two ways: a LevelSelectionData record is saved through the storage manager on
 * unload and read back on a fresh start, and a tombstone state is captured by GetTombStoneState
 * and restored by Resurrect before LoadContent runs. Each Update advances the animation
 * controller, the page control, the scroll arrow sprites and the mascots, showing one mascot
 * chosen from the selected entry and the repository's perfect-completion flag. Draw renders the
 * signposts, a score summary, the page dots and arrows in one sprite batch, then the page control
 * and the menu particle effects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Animations;
using GP.Controls;
using GP.Storage;
using GP.Localisation;

namespace GP
{
    /// <summary>
    /// A menu screen whose body is a page-flip control of level panels. Besides updating, input and
    /// drawing, it exposes chest animation and sound triggers and the current animation frame
    /// through public and internal members.
    /// </summary>
    internal class LevelsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Taken from the screen manager in LoadContent. It supplies the level count, file paths,
        /// open status and the totals shown in the summary line.
        /// </summary>
        private LevelRepository _levelRepository;
        /// <summary>
        /// A separate content manager handed to every level panel and unloaded in UnloadContent.
        /// The screen's own textures come from the shared manager instead.
        /// </summary>
        private ContentManager _localContentManager;
        /// <summary>
        /// Holds one LevelDescriptionPanel per page. Its CurrentPage is the value written both to
        /// storage and to the tombstone state.
        /// </summary>
        private GP.Controls.PageFlipControl _rootControl;
        /// <summary>
        /// Built in LoadContent from the shared animation repository. The chest triggers start its
        /// transitions, and Update advances it each frame.
        /// </summary>
        private AnimationController _animationController;
        /// <summary>
        /// Stored record of the last page viewed. It is loaded only on a fresh start, copied from
        /// the page control every Update and saved on unload.
        /// </summary>
        private LevelSelectionData _levelSelectionData;

        private int _medalCount;
        private string _medalCountString;

        /// <summary>
        /// Top-left of the level entries, set from Dashboard in the constructor next to the base
        /// class's menu position.
        /// </summary>
        protected Vector2 _positionTopLevelMenuItem;

        public Texture2D LevelLockedTexture;
        public Texture2D LevelUnlockedTexture;
        public Texture2D LevelCompletedTexture;

        public Texture2D BlueSquare;
        public Texture2D ChestGold;
        public Texture2D ChestSilver;
        public Texture2D ChestBronze;
        public Texture2D ChestLock;
        public Texture2D ChestNoLock;
        public Texture2D ChestOpen;
        public Texture2D BlueStar;
        public Texture2D GoldStar;
        public Texture2D SignPost;
        public Texture2D MascotVeryEasyTexture;
        public Texture2D MascotEasyTexture;
        public Texture2D MascotMediumTexture;
        public Texture2D MascotHardTexture;
        public Texture2D MascotVeryHardTexture;
        public Texture2D MascotWizardTexture;
        /// <summary>
        /// The six mascot sprites share one position. Update leaves at most one of them visible per
        /// frame.
        /// </summary>
        private Sprite _mascotVeryEasy;
        private Sprite _mascotEasy;
        private Sprite _mascotMedium;
        private Sprite _mascotHard;
        private Sprite _mascotVeryHard;
        private Sprite _mascotWizard;
        public Texture2D ScrollArrowUp;
        public Texture2D ScrollArrowDown;
        private Texture2D LevelArrow;
        public Texture2D LevelPanelBorderSmall;
        public Texture2D LevelPanelBorderSmallSelected;
        public Texture2D LevelPanelBorderLarge;

        /// <summary>
        /// Summary-line positions measured from the top signpost; the French one starts 30 pixels
        /// further right. GetSummaryPos picks between them.
        /// </summary>
        private static readonly Vector2 topLeft_SummaryTextPos_EN = new Vector2(Dashboard.destRect_TopSignPost.X + 120, Dashboard.destRect_TopSignPost.Y + 5);
        private static readonly Vector2 topLeft_SummaryTextPos_FR = new Vector2(Dashboard.destRect_TopSignPost.X + 150, Dashboard.destRect_TopSignPost.Y + 5);
        private LevelInfo[] _levelInfos;
        private List<Sprite> _gUIControls;
        private Sprite _gUIScrollBarUp;
        private Sprite _gUIScrollBarDown;
        /// <summary>
        /// Page read from the tombstone by Resurrect. LoadContent uses it instead of the stored
        /// selection data when the screen was resurrected.
        /// </summary>
        private int _ressurectedPage;
        private Texture2D LevelDotDark;
        private Texture2D LevelDotBright;
        private Texture2D LevelDotShine;
        /// <summary>
        /// Centres of the dot and shine textures, so both draw centred on the same dot position.
        /// </summary>
        private Vector2 _levelDotOrigin;
        private bool _chestOpening;
        private bool _chestShaking;
        private Vector2 _levelDotShineOrigin;

        public LevelsMenuScreen()
        : base(MenuResource.LevelsMenu_Title, true, false, 3.0f, 6, true)
        {
            _positionTopMenuItem = Dashboard.menuItemTopLeft_LevelsMenuScreen;
            _positionTopLevelMenuItem = Dashboard.menuItemTopLeft_LevelsMenuScreenLevels;
            _ressurectedPage = 0;

        }

        /// <summary>
        /// Trial Mode 
        /// If just completed last level in trial, pop up upsell screen
        /// </summary>
        public void CheckLevelForRequiringUpsell(int level)
        {
            if (ScreenManager.GamerManager.IsTrialMode)
            {
                //if the player has completed the trial levels so far pop up upsell screen
                if (level == 12)
                {
                    // With level 12 and a count of 11 from GetTotalComplete(11), the upsell popup
                    // is shown for player one. Any other count, such as 10, shows nothing.
                    int numberOfTrialLevelsComplete = _screenManager.LevelRepository.GetTotalComplete(11);

                    if (numberOfTrialLevelsComplete == 11 )
                    {
                        _screenManager.GamerManager.TrialModeExpiredPopupUpsellDisplay(PlayerIndex.One);
                    }
                }
            }
        }

#region events
        internal void LevelSelected(PlayerIndex playerIndex, int level, LevelInfo info)
        {

            // A locked level only plays the menu error sound. Any other status starts loading the
            // level at once, with no confirmation step.
            LevelOpenStatus levelStatus = _levelRepository.GetLevelOpenStatus(level);
            if (levelStatus != LevelOpenStatus.Locked)
            {
                // Menu gleam particles are removed before the gameplay screen is loaded. The
                // back-button behaviour passed to LoadingScreen names this menu.
                _screenManager.EffectsManagerMenus.DeleteParticleEffectsForType(ParticleEffectType.Gleam);
                //doesnt require any confirmation so start the level
                LoadingScreen.Load(ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, playerIndex,
                                   new GameplayScreen(level));
            }
            else
            {
                //play error sound
                _audioManager.PlaySound(GP.Audio.SoundItemID.MenuError, 1.0f, 0.0f, 0.0f);
            }
        }
#endregion

#region init/load/unload/resurrect
        public override void Initialize()
        {
            base.Initialize();




            this.cz.ConfigureForMenuUsage();


            // Both the gameplay and the menu effects managers are emptied after base
            // initialisation, so the screen starts with no particle effects left from earlier
            // screens.
            _screenManager.EffectsManager.DeleteAllEffects();
            _screenManager.EffectsManagerMenus.DeleteAllEffects();

        }

        /// <summary>
        /// Set required state in the screen being resurrected
        /// </summary>
        internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
        {
            // The page stored by GetTombStoneState is held here until LoadContent builds the page
            // control and applies it.
            LevelsMenuScreenTombStoneState typedTs = tombStoneState as LevelsMenuScreenTombStoneState;
            _ressurectedPage = typedTs.CurrentPage;

            _screenManager = sm;
            // IsResurrected makes LoadContent take the page from the tombstone rather than from
            // stored selection data.
            IsResurrected = true;
        }

        /// <summary>
        /// Give the specific TS object a chance to populate with required properties
        /// </summary>
        internal override TombStoneState GetTombStoneState()
        {
            LevelsMenuScreenTombStoneState tsLevelsMenu = new LevelsMenuScreenTombStoneState();

            // Only the current page is captured; everything else is rebuilt by LoadContent.
            tsLevelsMenu.CurrentPage = _rootControl.CurrentPage;

            return tsLevelsMenu;
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            int numFolders = 0;
            int startNum = 0;

            EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.FreeDrag;

            ContentManager content = ScreenManager.Game.Content;

            _animationController = new AnimationController(_screenManager.AnimationRepository);

            //create root panel layout control for entries 
            _rootControl = new PageFlipControl(Camera, ScreenManager);
            _rootControl.Position = Vector2.Zero;
            // The page control covers the full 1280 by 720 area, and each page panel is later
            // given this same size.
            _rootControl.Size = new Vector2(1280, 720);

            // The starting page comes from the tombstone after resurrection. Otherwise it comes
            // from stored selection data, which falls back to a new record when no file exists or
            // loading throws.
            if (IsResurrected)
            {
                _rootControl.CurrentPage = _ressurectedPage;
            }
            else
            {
                _levelSelectionData = LoadLevelSelectionData();
                _rootControl.CurrentPage = _levelSelectionData.PanelNumber;
            }

            //get reference to cached current level repository
            _levelRepository = ScreenManager.LevelRepository;
            // Check there is no levels where user has won but there is no present to open...annoying
            _levelRepository.CheckLevelStatusAndSave();

            // Created on the game's service provider, so content loaded through it can be released
            // on its own in UnloadContent.
            _localContentManager = new ContentManager(GerbilPhysicsGame.GameServices);

            // The page count is the level count divided by twelve, rounded up. For example, 30
            // levels give 30 / 12 = 2 with remainder 6, so 3 pages.
            numFolders = _levelRepository.LevelCount / 12;
            if ((_levelRepository.LevelCount % 12) > 0)
            {
                numFolders++;
            }

            _levelInfos = new LevelInfo[numFolders];

            //Level Descriptions Panel
            for (int i = 0; i < numFolders; i++)
            {
                // Every page gets the same 6 by 2 grid, which holds at most the 12 levels per page
                // used in the count above.
                _levelInfos[i].Name = "NotUsed";
                _levelInfos[i].Description = "NoDescription";
                _levelInfos[i].Image = "";
                _levelInfos[i].LevelImage = @"Levels\LevelSelectEntry";
                _levelInfos[i].LevelColumns = 6;
                _levelInfos[i].LevelRows = 2;
                _levelInfos[i].NumLevels = 12;
                // Do NOT set NumLevels to 12 if there is less then 12
                if ((i == (numFolders - 1)) && ((_levelRepository.LevelCount % 12) > 0))
                {
                    // Only the last page can be short: with 30 levels, page 2 gets 30 % 12 = 6.
                    // When the count divides evenly, every page keeps 12.
                    _levelInfos[i].NumLevels = (_levelRepository.LevelCount % 12);
                }
                // StartNum is the running total of the earlier pages. With 30 levels the pages
                // start at 0, 12 and 24, and together they cover every level once.
                _levelInfos[i].StartNum = startNum;
                startNum += _levelInfos[i].NumLevels;

                // Margins and entry size are stored in the LevelInfo handed to the page panel
                // below.
                _levelInfos[i].MarginLeft = 155.0f;
                _levelInfos[i].MarginTop = 275.0f;
                _levelInfos[i].Width = 150.0f;
                _levelInfos[i].Height = 165.0f;
                _levelInfos[i].Spacing = 0.0f;
            }

            foreach (LevelInfo i in _levelInfos)
            {
                // Panels are added in array order, so page index i shows the levels starting at
                // _levelInfos[i].StartNum.
                LevelDescriptionPanel levelDescPanel = new LevelDescriptionPanel(this, _localContentManager, i,
                                                                                 _levelRepository);
                levelDescPanel.Size = _rootControl.Size;
                _rootControl.AddChild(levelDescPanel);
            }

            // These textures come from the shared content manager, not the local one, so unloading
            // the local manager in UnloadContent leaves them loaded.
            LevelLockedTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\level_locked");
            LevelUnlockedTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\level_unlocked");
            LevelCompletedTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\level_completed");
            LevelDotDark = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LevelDotA");
            LevelDotBright = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LevelDotB");
            LevelDotShine = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LevelDotShine");
            // Half the texture width and height, using integer division, gives the centre used as
            // the draw origin.
            _levelDotOrigin = new Vector2(LevelDotDark.Width / 2, LevelDotDark.Height / 2);
            _levelDotShineOrigin = new Vector2(LevelDotShine.Width / 2, LevelDotShine.Height / 2);

            BlueSquare = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\BlueSquare");
            ChestGold = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\ChestGold");
            ChestSilver = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\ChestSilver");
            ChestBronze = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\ChestBronze");
            ChestLock = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\ChestLock");
            ChestNoLock = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\ChestA");
            BlueStar = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\StarEmpty");
            GoldStar = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\GoldStar");
            SignPost = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LeaderWood");
            MascotVeryEasyTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotTutorial");
            MascotEasyTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotAll");
            MascotMediumTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotBronze");
            MascotHardTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotSilver");
            MascotVeryHardTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotGold");
            MascotWizardTexture = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotWizard");
            ScrollArrowUp = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\scroll_arrow_up");
            ScrollArrowDown = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\scroll_arrow_down");
            LevelArrow = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\LevelArrow");
            LevelPanelBorderSmall =
                ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\menu_panel_border_small");
            LevelPanelBorderSmallSelected =
                ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\menu_panel_border_small_sel");

            // base.LoadContent runs after the textures are loaded and before the mascots and the
            // selected entry are set up below.
            base.LoadContent();

            // create mascot 'characters'
            Vector2 mascotPos;

            mascotPos = new Vector2(15, 10);

            float mascotFrameScale = 0.6f;
            float mascotCamScale = 0.72f;

            _mascotVeryEasy = new Sprite("mascot very easy", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            _mascotVeryEasy.Load(Dashboard.DimsTexturesMenusMascots, MascotVeryEasyTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            _mascotEasy = new Sprite("mascot easy", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            _mascotEasy.Load(Dashboard.DimsTexturesMenusMascots, MascotEasyTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            _mascotMedium = new Sprite("mascot med", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            _mascotMedium.Load(Dashboard.DimsTexturesMenusMascots, MascotMediumTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            _mascotHard = new Sprite("mascot hard", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            _mascotHard.Load(Dashboard.DimsTexturesMenusMascots, MascotHardTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            _mascotVeryHard = new Sprite("mascot vhard", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            _mascotVeryHard.Load(Dashboard.DimsTexturesMenusMascots, MascotVeryHardTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            _mascotWizard = new Sprite("mascot wizard", mascotPos.X, mascotPos.Y, mascotCamScale, this, _screenManager);
            // The wizard takes its own frame dimensions from Dashboard, unlike the other five
            // mascots.
            _mascotWizard.Load(Dashboard.DimsTexturesMenusMascotsWizard, MascotWizardTexture, null, AppearanceType.SimpleFade, mascotFrameScale);

            // Selection starts at the last-played value minus one, clamped to the range 0 to
            // MenuEntries.Count - 2. A last-played value of 0 gives 0, and with 13 entries a
            // last-played value of 20 gives 19, clamped to 11.
            _selectedEntry = _levelRepository.LevelLastPlayed - 1;
            if (_selectedEntry < 0)
            {
                _selectedEntry = 0;
            }
            if (_selectedEntry >= (int)(MenuEntries.Count - 1))
            {
                _selectedEntry = MenuEntries.Count - 2;
            }

            //create special controls for this screen
            _gUIControls = new List<Sprite>(4);

            //create buttons for scroll bars
            float levelMenu_ScrollbarButtonScale = 0.6f;


            float levelsMenu_TouchRect_TapLength = 65f;
            float levelsMenu_TouchRect_TapDepth = 65f;

            // The up arrow's 65 by 65 touch rectangle is centred on the top scrollbar X and begins
            // half its depth above the sprite's Y. A sprite at Y 100, for example, gets a
            // rectangle starting at Y 67.5.
            float touchRect_upPos_x = Dashboard.levelsMenu_ScrollbarTop.X - levelsMenu_TouchRect_TapLength / 2;
            float touchrect_upPos_y = 0 - levelsMenu_TouchRect_TapDepth / 2;

            _gUIScrollBarUp = new Sprite("up arrow", ExprState.None, Dashboard.levelsMenu_ScrollbarTop.X, Dashboard.levelsMenu_ScrollbarTop.Y,
                                         levelMenu_ScrollbarButtonScale, this, _screenManager);
            _gUIScrollBarUp.Load(ScrollArrowUp, null, AppearanceType.Bounce);
            _gUIScrollBarUp.SetTouchRectangleHUDCoords(touchRect_upPos_x, _gUIScrollBarUp.Position.Y + touchrect_upPos_y, levelsMenu_TouchRect_TapLength, levelsMenu_TouchRect_TapDepth);
            _gUIScrollBarUp.SetFade(1.0f);
            _gUIScrollBarUp.IsVisible = true;
            _gUIControls.Add(_gUIScrollBarUp);


            _gUIScrollBarDown = new Sprite("down arrow", ExprState.None, Dashboard.levelsMenu_ScrollbarBottom.X, Dashboard.levelsMenu_ScrollbarBottom.Y,
                                         0.6f, this, _screenManager);
            _gUIScrollBarDown.Load(ScrollArrowDown, null, AppearanceType.Bounce);
            _gUIScrollBarDown.SetTouchRectangleHUDCoords(touchRect_upPos_x, _gUIScrollBarDown.Position.Y + touchrect_upPos_y, levelsMenu_TouchRect_TapLength, levelsMenu_TouchRect_TapDepth);
            _gUIScrollBarDown.SetFade(1.0f);
            _gUIScrollBarDown.IsVisible = true;
            _gUIControls.Add(_gUIScrollBarDown);
        }


        /// <summary>
        /// Load current level selection data:
        /// => last panel viewed
        /// </summary>
        private LevelSelectionData LoadLevelSelectionData()
        {
            LevelSelectionData lsd = new LevelSelectionData();

            // Without a stored file, or when loading throws, the newly constructed record is
            // returned unchanged. PanelNumber then keeps whatever that constructor gives it.
            if (_screenManager.StorageManager.FileExists(lsd.GetType()))
            {
                try
                {
                    lsd = (LevelSelectionData)_screenManager.StorageManager.Load(lsd.GetType());
                }
                catch (Exception excep)
                {
                    Logging.WriteLine("LOG: WARNING: LevelsMenuScreen.LoadLevelSelectionData failed:", excep.Message);
                }
            }

            return lsd;
        }

        /// <summary>
        /// Plays the chest opening animation
        /// </summary>
        public bool TriggerChestOpenAnimation()
        {
            // Moves the controller from the closed-chest state to the open-chest state. The method
            // always returns true.
            _animationController.Trigger(ExprState.ChestClosed, ExprState.ChestOpen);

            return true;
        }

        /// <summary>
        /// Plays the chest opening sound
        /// </summary>
        public void TriggerChestOpenAudio(float positionPanForAudio)
        {
            _screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.ChestOpen, 1.0f, 0.0f, positionPanForAudio);
        }


        /// <summary>
        /// Plays the locked chest shake animation
        /// </summary>
        public bool TriggerChestLockedShakeAnimation()
        {
            // Moves the controller from the locked-chest state to the rattled state. The method
            // always returns true.
            _animationController.Trigger(ExprState.ChestLocked, ExprState.ChestRattled);

            return true;
        }

        /// <summary>
        /// Plays the locked chest rattle sound
        /// </summary>
        public void TriggerChestLockedShakeAudio(float positionPanForAudio)
        {
            _screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.ChestRattle, 1.0f, 0.0f, positionPanForAudio);
        }

        /// <summary>
        /// Plays the chest money sound
        /// </summary>
        public void TriggerChestMoneyAudio(float positionPanForAudio)
        {
            _screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.ChestMoney, 1.0f, 0.0f, positionPanForAudio);
        }

#endregion

#region update/handle/draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            float elapsedTimeSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;


            // The controller is only built in LoadContent, so this check skips it until then.
            if (null != _animationController)
            {
                _animationController.Update(elapsedTimeSeconds);
            }


            _rootControl.Update(gameTime);
            // The page is copied every frame, so the record is current whenever
            // SaveLevelSelectionData runs.
            _levelSelectionData.PanelNumber = _rootControl.CurrentPage;



            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);





            //update all gui controls
            foreach (Sprite gucon in _gUIControls)
            {
                gucon.Update(elapsedTimeSeconds);
            }


            // update mascot location
            SetAllMascotsInvisible();

            // pick the mascot matching the difficulty band of the selected level
            int mascotBand = _selectedEntry / 10;
            // Bands are ten entries wide and capped at 3. Entry 25 gives band 2 and the hard
            // mascot; entry 47 gives 4, which is capped to 3 and shows the very hard mascot.
            if (mascotBand > 3)
            {
                mascotBand = 3;
            }
            if (mascotBand == 0)
            {
                _mascotEasy.IsVisible = true;
            }
            else if (mascotBand == 1)
            {
                _mascotMedium.IsVisible = true;
            }
            else if (mascotBand == 2)
            {
                _mascotHard.IsVisible = true;
            }
            else if (mascotBand == 3)
            {
                _mascotVeryHard.IsVisible = true;
            }

            // the first few levels are the tutorial
            if (_selectedEntry <= 2)
            {
                // Entries 0 to 2 override the band and show the very easy mascot instead.
                SetAllMascotsInvisible();
                _mascotVeryEasy.IsVisible = true;
            }

            // show the game complete wizard if all levels have been completed and complete perfectly
            if (_levelRepository.GetLevelPerfectlyCompleteFlag())
            {
                // The perfect-completion flag overrides both choices above, so the wizard is shown
                // whenever it is set.
                SetAllMascotsInvisible();
                _mascotWizard.IsVisible = true;
            }

            // update the mascots to fade just like the other controls
            _mascotVeryEasy.Update(elapsedTimeSeconds);
            _mascotEasy.Update(elapsedTimeSeconds);
            _mascotMedium.Update(elapsedTimeSeconds);
            _mascotHard.Update(elapsedTimeSeconds);
            _mascotVeryHard.Update(elapsedTimeSeconds);
            _mascotWizard.Update(elapsedTimeSeconds);
        }

        /// <summary>
        /// Hides all the mascots
        /// </summary>
        private void SetAllMascotsInvisible()
        {
            _mascotVeryEasy.IsVisible = false;
            _mascotEasy.IsVisible = false;
            _mascotMedium.IsVisible = false;
            _mascotHard.IsVisible = false;
            _mascotVeryHard.IsVisible = false;
            _mascotWizard.IsVisible = false;
        }

        /// <summary>
        /// Validates user input and acts upon detected events
        /// </summary>
        public override void HandleInput(InputState input, GameTime gameTime)
        {
            // The page control receives input before the base menu does.
            _rootControl.HandleInput(input);

            base.HandleInput(input, gameTime);
        }

        /// <summary>
        /// Draws the header, menu and footer.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);  //NOTE: TransitionAlpha gets reset in base class

            float elapsedTimeSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = _screenManager.SpriteFonts.MenuSpriteFontKidzpace;

            // Deferred sorting draws in call order and ignores the layer depths given, so each
            // later call appears on top of earlier ones.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            //Page decorations - these could be properties of a layout control
            spriteBatch.Draw(SignPost, Dashboard.destRect_TopSignPost, null, Color.White * TransitionAlpha, 0.0f,
                               Vector2.Zero, SpriteEffects.None, 0.002f);
            spriteBatch.Draw(SignPost, Dashboard.destRect_BottomSignPost, null, Color.White * TransitionAlpha, 0.0f,
                               Vector2.Zero, SpriteEffects.None, 0.002f);

            Color color = Color.White * TransitionAlpha;

            string pad = " ";
            // The summary reads label, value three times, with single spaces between. The numbers
            // use the invariant culture, so their formatting does not follow the current language.
            string bunnyStuff = MenuResource.LevelsMenu_TotalScore;
            bunnyStuff += pad;
            bunnyStuff += _screenManager.LevelRepository.GetTotalScore().ToString(CultureInfo.InvariantCulture);
            bunnyStuff += pad;
            bunnyStuff += MenuResource.LevelsMenu_Golds;
            bunnyStuff += pad;
            bunnyStuff += _screenManager.LevelRepository.GetTotalGold().ToString(CultureInfo.InvariantCulture);
            bunnyStuff += pad;
            bunnyStuff += MenuResource.LevelsMenu_Wipeouts;
            bunnyStuff += pad;
            bunnyStuff += _screenManager.LevelRepository.GetTotalWipeouts().ToString(CultureInfo.InvariantCulture);
            // Drawn at scale 0.56 at the language-dependent position from GetSummaryPos, tinted by
            // the transition alpha like the rest of the screen.
            spriteBatch.DrawString(font, bunnyStuff, GetSummaryPos(), Color.Wheat * TransitionAlpha, 0, Vector2.Zero, 0.56f,
                               SpriteEffects.None, 0);

            //page flip dots
            Vector2 pageFlipDot = new Vector2(Dashboard.destRect_BottomSignPost.X, Dashboard.topLeft_LevelPageDots.Y);
            // The dots split the bottom signpost width into NumPages + 1 equal gaps. A 600-wide
            // signpost with 3 pages gives a gap of 150 and dots at X + 150, 300 and 450.
            int dotWidth = Dashboard.destRect_BottomSignPost.Width / (_rootControl.NumPages + 1);
            pageFlipDot.X += dotWidth;
            Texture2D dotDrawn = LevelDotDark;
            for (int i = 0; i < _rootControl.NumPages; i++)
            {
                // The current page draws the shine first and the bright dot over it at the same
                // centre. Every other page draws only the dark dot, and all dots use a scale of
                // 1.9.
                if (i == _rootControl.CurrentPage)
                {
                    dotDrawn = LevelDotBright;
                    spriteBatch.Draw(LevelDotShine, pageFlipDot, null, Color.White * TransitionAlpha, 0.0f, _levelDotShineOrigin,
                       1.0f, SpriteEffects.None, 0.0f);
                }
                else
                {
                    dotDrawn = LevelDotDark;
                }
                spriteBatch.Draw(dotDrawn, pageFlipDot, null, Color.White * TransitionAlpha, 0.0f, _levelDotOrigin,
                       1.9f, SpriteEffects.None, 0.0f);
                pageFlipDot.X += dotWidth;
            }


            //page flip arrows
            if (_rootControl.CurrentPage > 0)
            {
                // The left arrow appears only when an earlier page exists.
                spriteBatch.Draw(LevelArrow, Dashboard.destRect_LevelArrowLeft, Color.White * TransitionAlpha);
            }


            // The right arrow uses the same texture mirrored and appears unless the current page
            // is the last one.
            if (_rootControl.CurrentPage < _rootControl.NumPages - 1)
            {
                spriteBatch.Draw(LevelArrow, Dashboard.destRect_LevelArrowRight, null, Color.White * TransitionAlpha, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
            }

            DrawBackButton(gameTime);

            // The batch is ended here, before the page control and particle effects are drawn with
            // the SpriteBatch and graphics device.
            spriteBatch.End();

            // Draw the page-flipping control
            PanelControl.BatchDraw(this, _rootControl, this.cz, _screenManager.GraphicsDevice, spriteBatch, Vector2.Zero, gameTime);

            _screenManager.EffectsManagerMenus.Draw(gameTime);
        }

        private void GetStartAndEndLevelsToDraw(ref int startLevel, ref int endLevel, ref bool scrollArrowTopRequired, ref bool scrollArrowBottomRequired)
        {

            int numLevelsMaxOnScreen = 12;
            int tmpIndex = _selectedEntry / numLevelsMaxOnScreen;
            if( (_selectedEntry == (MenuEntries.Count - 1) ) && (0 == (_selectedEntry % numLevelsMaxOnScreen)) )
            {
                tmpIndex -=1;
            }

            startLevel = (tmpIndex) * numLevelsMaxOnScreen;
            endLevel = startLevel + numLevelsMaxOnScreen;

            if (startLevel < 0)
            {
                startLevel = 0;
            }
            if (endLevel > MenuEntries.Count - 1)
            {
                endLevel = MenuEntries.Count - 1;
            }

            if (startLevel > 0)
            {
                scrollArrowTopRequired = true;
            }
            else
            {
                scrollArrowTopRequired = false;
            }
            if (endLevel < (MenuEntries.Count - 1))
            {
                scrollArrowBottomRequired = true;
            }
            else
            {
                scrollArrowBottomRequired = false;
            }
        }

        /// <summary>
        /// Tidy Up.
        /// </summary>
        public override void UnloadContent()
        {
            // Selection data is saved first. Unloading the local manager then releases anything
            // that was loaded through it.
            SaveLevelSelectionData();

            base.UnloadContent();
            _localContentManager.Unload();
        }

        /// <summary>
        /// Stores the last panel viewed
        /// </summary>
        private void SaveLevelSelectionData()
        {
            // The page is synced once more before saving. Save failures are logged and not
            // rethrown, so unloading carries on.
            _levelSelectionData.PanelNumber = _rootControl.CurrentPage;

            try
            {
                _screenManager.StorageManager.Save(_levelSelectionData);
            }
            catch (Exception excep)
            {
                Logging.WriteLine("LOG: WARNING: LevelsMenuScreen.SaveLevelSelectionData failed:", excep.Message);
            }
        }


        internal Boolean IsAnimationActive
        {
            get
            {
                // Returns false until LoadContent has built the controller.
                return ((null != _animationController) && (_animationController.IsActive));
            }
        }

        /// <summary>
        /// Gets the texture and source rectangle of the current animation frame
        /// </summary>
        internal void GetAnimationFrame(out Texture2D texture, out Rectangle? sourceRect)
        {
            // The frame comes from the global sprite sheet: its texture, plus the source rectangle
            // named by the controller's current frame image.
            texture = _screenManager.SpriteSheetGlobal.Texture;
            sourceRect = _screenManager.SpriteSheetGlobal.SourceRectangle(_animationController.CurrentAnimationFrameImageName);
        }


        internal Boolean IsAnimationDirty()
        {
            // Requires the controller that LoadContent builds.
            return _animationController.IsImageDirty;
        }

#endregion

    //return localised position for summary text
    private static Vector2 GetSummaryPos()
    {
        string ci;

        ci = LocalisationManager.CultureSimple;

        // Only the first two letters of the culture name count. "fr" selects the French position,
        // and any other value, including "en", selects the English one.
        switch (ci.Substring(0, 2))
        {
            default:
            case "en":
                return topLeft_SummaryTextPos_EN;

            case "fr":
                return topLeft_SummaryTextPos_FR;
        }
    }
    }

    /// <summary>
    /// One page of the level selector, filled with LevelEntryControl children placed by row and
    /// column.
    /// </summary>
    internal class LevelDescriptionPanel : PanelControl
    {
        private const float MarginLeft = 20f;
        private const float MarginTop = 20f;

        /// <summary>
        /// Each innerpanel contract one pageflipcontrol row.
        /// </summary>
        public LevelDescriptionPanel(LevelsMenuScreen levelsMenuScreen, ContentManager content, LevelInfo info, LevelRepository levelRepository)
        {
            // Levels run from info.StartNum up to, but not including, StartNum + NumLevels. Both
            // loops stop once that bound is reached, so a short last page leaves later slots
            // empty. With StartNum 24 and NumLevels 6 on a 6 by 2 grid, row 0 gets levels 24 to 29
            // and row 1 is skipped.
            int level = info.StartNum;
            for (int row = 0; row < info.LevelRows; row++)
            {
                if (level >= (info.NumLevels + info.StartNum))
                {
                    break;  // We are done - so get out now
                }
                
                // Fill 'row' with LevelEntryControls
                for (int column = 0; column < info.LevelColumns; column++)
                {
                    // The level index is global rather than per page, so it indexes the
                    // repository's full LevelList directly.
                    string levelFilePath = levelRepository.LevelList[level];
                    LevelEntryControl levelEntryControl = new LevelEntryControl(levelsMenuScreen, level, 
                        null, row, column, info, levelFilePath);
                    this.AddChild(levelEntryControl);
                    level++;

                    if (level >= (info.NumLevels + info.StartNum))
                    {
                        break;  // We are done - Don't need any more segments, so break out of inner loop
                    }
                }
            }
        }
    }
}
