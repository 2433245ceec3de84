/*
 * Base class for menu screens. It keeps an ordered list of menu entries, sends touch, directional
 * and select/cancel input to them, plays menu sounds, and draws them so they slide in and out
 * during screen transitions. Optional extras are a back button and four volume buttons that change
 * effects and music volume in steps of 10. When the title uses physics, it also runs a small
 * physics scene: a ground strip, the title built once as letter blocks, an optional gerbil, one
 * later topper block, and bombs on a random timer, with all actors culled to a fixed area.
 * Initialize must run before LoadContent, because LoadContent and input handling use the audio
 * managers it fetches; subclasses must set the volume flag and button rectangles before
 * LoadContent, which builds the buttons from them.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using GP.Audio;
using GP.Constraints;
using GP.Helpers;
using GP.Joints;
using GP.Localisation;
using GP.Primitives;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common.PolygonManipulation;


namespace GP
{
    /// <summary>
    /// Abstract menu screen that derives from GameScreen; subclasses fill _menuEntries and may
    /// override the entry callbacks and MenuTitlePayload.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// Entries in display order; _selectedEntry indexes into this list, and in Draw only
        /// entries with Level 0 are stacked down the screen from _positionTopMenuItem.
        /// </summary>
        protected List<MenuEntry> _menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Lines drawn by DrawTextStrings; an item whose Text is null takes a smaller vertical gap
        /// instead of a line of text.
        /// </summary>
        protected List<MenuScreenString> _strings = new List<MenuScreenString>();
        /// <summary>
        /// Extra vertical space added after each Level 0 entry's own height when entries are
        /// stacked in Draw.
        /// </summary>
        protected float _lineHeightAdjustment;
        /// <summary>
        /// Vertical step between lines in DrawTextStrings, in HUD units; a null line uses a fifth
        /// of two steps (40 / 2.5 = 16 by default).
        /// </summary>
        protected float _stringVerticalSpacingHUDCoords = 40f;
        protected bool _stringCentreHorizontally = true;
        /// <summary>
        /// Brush for the debug outlines of touch rectangles; created in LoadContent, and Draw
        /// checks it for null before use.
        /// </summary>
        LineBrush _lineBrushRed;
        const int _menuEntryPadding = 1;
        /// <summary>
        /// Index of the highlighted entry; the up and down input in HandleInput wraps it around the
        /// list.
        /// </summary>
        protected int _selectedEntry = 0;
        protected string _menuTitle;
        protected Vector2 _positionTopMenuItem;
        /// <summary>
        /// Becomes true after the first physics update, so the title payload and the first gerbil
        /// are created only once for each screen instance.
        /// </summary>
        protected bool _runOnceIntro = false;
        protected bool _menuTitleDoesntExist;
        protected bool _menuTitleUsesPhysics;
        protected bool _menuTitleHasGerbilAction;

        /// <summary>
        /// Seconds until the next bomb; the constructor replaces this with firstBombDelay, and each
        /// bomb resets it to a random 14 to 21 seconds.
        /// </summary>
        float _bombTimer = 7.0f;
        /// <summary>
        /// Counts down to the single topper block; after spawning it is set to float.MaxValue so no
        /// further topper appears.
        /// </summary>
        float _topperTimer = 3.0f;
        /// <summary>
        /// Countdowns between sparkle effects on the selected entry: 0.16 s for Level 0 entries and
        /// 0.2 s for other levels.
        /// </summary>
        protected float _sparkleTimer = 0.16f;
        protected float _sparkleTimerLevel = 0.2f;

        /// <summary>
        /// When _hasBackButton is true, _backButtonMenuEntry is created in LoadContent; every use
        /// in this class except DrawBackButton checks this flag first.
        /// </summary>
        protected bool _hasBackButton;
        /// <summary>
        /// Nothing in this class sets this; a subclass must set it before LoadContent for the
        /// volume buttons to be created, handled and drawn.
        /// </summary>
        protected bool _hasVolumeButtons;

        /// <summary>
        /// Each rectangle is both the touch area passed to a volume MenuEntry and, through its X
        /// and Y, the draw position in DrawVolumeEntries; subclasses must set them before
        /// LoadContent.
        /// </summary>
        protected Rectangle _volumeButtonEffectsMinusPos = Rectangle.Empty;
        protected Rectangle _volumeButtonEffectsPlusPos = Rectangle.Empty;
        protected Rectangle _volumeButtonMusicMinusPos = Rectangle.Empty;
        protected Rectangle _volumeButtonMusicPlusPos = Rectangle.Empty;

        /// <summary>
        /// Latches shared by every button, so each touch-enter or touch-leave makes only one sound,
        /// not one per frame; the two touch flags are cleared whenever no touch is active.
        /// </summary>
        protected bool _touchSoundPlayed = false;
        protected bool _unTouchSoundPlayed = false;
        protected bool _selectSoundPlayed = false;

        /// <summary>
        /// Volume buttons; they exist only when _hasVolumeButtons was true at LoadContent time.
        /// </summary>
        MenuEntry _volumeEffectsMinusMenuEntry;
        MenuEntry _volumeEffectsPlusMenuEntry;
        MenuEntry _volumeMusicMinusMenuEntry;
        MenuEntry _volumeMusicPlusMenuEntry;

        /// <summary>
        /// Sound icon drawn next to each volume row; loaded only with the volume buttons.
        /// </summary>
        protected Texture2D _soundIconTexture;
        protected Vector2 _effectsSoundIconPos;
        protected Vector2 _musicSoundIconPos;
        protected Vector2 _volumeEffectsTextPos;
        protected Vector2 _volumeMusicTextPos;
        protected Vector2 _volumeEffectsValuePos;
        protected Vector2 _volumeMusicValuePos;
        protected Vector2 _volumeEffectsPercentSignPos;
        protected Vector2 _volumeMusicPercentSignPos;

        /// <summary>
        /// Both are taken from the game's service container in Initialize; the volume handlers and
        /// the sounds depend on them.
        /// </summary>
        protected AudioManager _audioManager;
        protected MusicManager _musicManager;

        /// <summary>
        /// Read-only access to the entry list itself, so callers can add or remove entries in
        /// place.
        /// </summary>
        protected List<MenuEntry> MenuEntries
        {
            get { return _menuEntries; }
        }

        /// <summary>
        /// Menu with no title: menuTitleDoesNotExist is true, so Draw skips the title, and because
        /// physics is off no bombs spawn despite the zero bomb delay; a back button is included.
        /// </summary>
        public MenuScreen()
            : this("", false, false, 0.0f, 1, true, true)
        {
        }

        /// <summary>
        /// Titled menu with gerbil action, a 7 second first bomb delay, no shaded letters and a
        /// back button.
        /// </summary>
        public MenuScreen(string menuTitle, bool menuTitleUsesPhysics)
            : this(menuTitle, menuTitleUsesPhysics, true, 7.0f, 0, false, true)
        {
        }

        public MenuScreen(string menuTitle, bool menuTitleUsesPhysics, int lettersToShadeOnLeft)
            : this(menuTitle, menuTitleUsesPhysics, true, 7.0f, lettersToShadeOnLeft, false, true)
        {
        }

        /// <summary>
        /// Full public form short of the back-button choice; the title is always drawn and the back
        /// button is included.
        /// </summary>
        public MenuScreen(string menuTitle, bool menuTitleUsesPhysics, bool menuTitleHasGerbilAction, float firstBombDelay, int lettersToShadeOnLeft)
            : this(menuTitle, menuTitleUsesPhysics, menuTitleHasGerbilAction, firstBombDelay, lettersToShadeOnLeft, false, true)
        {
        }

        /// <summary>
        /// Same as the previous constructor, but the caller chooses whether a back button is
        /// created.
        /// </summary>
        public MenuScreen(string menuTitle, bool menuTitleUsesPhysics, bool menuTitleHasGerbilAction, float firstBombDelay, int lettersToShadeOnLeft, bool hasBackButton)
            : this(menuTitle, menuTitleUsesPhysics, menuTitleHasGerbilAction, firstBombDelay, lettersToShadeOnLeft, false, hasBackButton)
        {
        }




        /// <summary>
        /// Private constructor that every other constructor chains to; it only stores settings, and
        /// content and services are set up later in Initialize and LoadContent.
        /// </summary>
        MenuScreen(string menuTitle, bool menuTitleUsesPhysics, bool menuTitleHasGerbilAction, 
            float firstBombDelay, int lettersToShadeOnLeft, bool menuTitleDoesNotExist, bool hasBackButton)
        {
            this._menuTitle = menuTitle;
            this._lettersToShadeOnLeft = lettersToShadeOnLeft;
            this._menuTitleUsesPhysics = menuTitleUsesPhysics;
            this._menuTitleHasGerbilAction = menuTitleHasGerbilAction;
            this._menuTitleDoesntExist = menuTitleDoesNotExist;
            this._bombTimer = firstBombDelay;
            this._hasBackButton = hasBackButton;
            // Half-second transitions; Draw squares TransitionPosition to ease the slide.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);


            // Level 0 entries are drawn downward from this point unless a subclass changes it.
            _positionTopMenuItem = Dashboard.menuItemTopLeft;
        }

        /// <summary>
        /// Calls the base first, then fetches the audio and music managers, which HandleInput and
        /// the volume handlers use without null checks.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _audioManager = GerbilPhysicsGame.GameServices.GetService(typeof(AudioManager)) as AudioManager;
            _musicManager = GerbilPhysicsGame.GameServices.GetService(typeof(MusicManager)) as MusicManager;

            // world initializations
            Vector2 low_bound = new Vector2(-900f, -1300f);
            // Actors whose bounds fall outside the box from (-900, -1300) to (2200, 1100) are
            // removed by the Cull call in Update; the top edge reaches far above the screen so
            // that falling blocks spawned above it are kept.
            Vector2 up_bound = new Vector2(2200f, 1100f);
            _cullArea = new AABB(low_bound, up_bound);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The ground is created only for physics titles, so the letter blocks, gerbils and
            // bombs spawned in Update have something to land on.
            if (_menuTitleUsesPhysics)
            {
                Ground ground = new Ground("Ground", 630f, 200f, 1040f, 16f, false, false, true, 1.0f, 0.2f, Color.White, Color.White,
                    Color.White, World, this, this.ScreenManager, Category.Cat1, false);
                ground.Load(null, null);
                _actors.Add(ground);
            }

            // The back button's touch rectangle depends on culture; its Selected event goes
            // through the event-handler overload of OnCancel, which by default exits the screen.
            if (_hasBackButton)
            {
                _backButtonMenuEntry = new MenuEntry(this, MenuResource.Button_Back, 0, false, true,
                    GetBackButtonMidRect());
                _backButtonMenuEntry.Selected += OnCancel;
            }

            // Creates the four volume buttons from the rectangles the subclass set beforehand; the
            // effects buttons draw their text at 1.8 scale and the music buttons at 2.0.
            if (_hasVolumeButtons)
            {
                _soundIconTexture = _screenManager.ContentManager.Load<Texture2D>("Textures/Menus/SoundIcon");

                _volumeEffectsMinusMenuEntry = new MenuEntry(this, MenuResource.Button_Minus, 0, false, true,
                    _volumeButtonEffectsMinusPos);
                _volumeEffectsMinusMenuEntry.Selected += OnEffectsMinus;
                _volumeEffectsMinusMenuEntry.ButtonTextScale = 1.8f;

                _volumeEffectsPlusMenuEntry = new MenuEntry(this, MenuResource.Button_Plus, 0, false, true,
                    _volumeButtonEffectsPlusPos);
                _volumeEffectsPlusMenuEntry.Selected += OnEffectsPlus;
                _volumeEffectsPlusMenuEntry.ButtonTextScale = 1.8f;

                _volumeMusicMinusMenuEntry = new MenuEntry(this, MenuResource.Button_Minus, 0, false, true,
                    _volumeButtonMusicMinusPos);
                _volumeMusicMinusMenuEntry.Selected += OnMusicMinus;
                _volumeMusicMinusMenuEntry.ButtonTextScale = 2.0f;

                _volumeMusicPlusMenuEntry = new MenuEntry(this, MenuResource.Button_Plus, 0, false, true,
                    _volumeButtonMusicPlusPos);
                _volumeMusicPlusMenuEntry.Selected += OnMusicPlus;
                _volumeMusicPlusMenuEntry.ButtonTextScale = 2.0f;
            }

            // Debug brush: a 5-unit red line, loaded on the game's graphics device.
            _lineBrushRed = new LineBrush(5.0f, Color.IndianRed);
            _lineBrushRed.Load(GerbilPhysicsGame.GraphicsDevice);
        }

        /// <summary>
        /// Dispose runs before the base unload; then each burning bomb's fuse audio is stopped and
        /// its timeout handler removed, so no bomb calls back into this screen after unloading.
        /// </summary>
        public override void UnloadContent()
        {
            Dispose();

            base.UnloadContent();

            foreach (Bomb bomb in _bombsBurning)
            {
                bomb.StopFuseAudio();
                bomb.OnTimeout -= OnBomb_Timeout;
            }

            _bombsBurning.Clear();
        }

        /// <summary>
        /// Touch entries react on release: while a touch is down, entries under it are marked
        /// touched and entries it has left are unmarked, and on the first frame without a touch
        /// every entry still marked is selected. Directional and select/cancel input is handled
        /// afterwards in the same call.
        /// </summary>
        public override void HandleInput(InputState input, GameTime gameTime)
        {
            Vector2 touchPosition = Vector2.Zero;
            PlayerIndex playerIndex;

            // IsMenuTouch reports the current touch position; the else branch below runs on every
            // frame with no touch, which is where touched entries are selected.
            if (input.IsMenuTouch(out touchPosition))
            {
                // Inverting the HUD camera matrix maps the screen touch into the same HUD space as
                // TouchRectangleHUD, so the Contains tests compare like with like.
                Vector2 touchPos = Vector2.Transform(touchPosition, Matrix.Invert(cz.CameraMatrixHUD));

                for (int i = 0; i < _menuEntries.Count; ++i)
                {
                    MenuEntry menuEntry = _menuEntries[i];

                    if (menuEntry.TouchRectangleHUD.Contains(touchPos))
                    {
                        // Example of how the shared latches work: the finger moves from entry 0 to
                        // entry 1. Entry 0 is no longer hit but still touched, so the cancel sound
                        // plays and the touch latch clears; entry 1 is then hit and the move sound
                        // plays once.
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                        }

                        OnTouchEntry(i, PlayerIndex.One);
                    }
                    else if (menuEntry.IsTouched)
                    {
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                            _audioManager.PlaySound(SoundItemID.MenuCancel, 1.0f, 0.0f, 0.0f);
                        }
                        OnUnTouchEntry(i, PlayerIndex.One);
                    }
                }

                // The back button is hit-tested with ContainsInflated instead of Contains; on the
                // first touch it also removes the Gleam particle effects from the menu effects
                // manager.
                if (_hasBackButton)
                {
                    if (_backButtonMenuEntry.TouchRectangleHUD.ContainsInflated(touchPos))
                    {
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            ScreenManager.EffectsManagerMenus.DeleteParticleEffectsForType(ParticleEffectType.Gleam);
                        }

                        _backButtonMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else if (_backButtonMenuEntry.IsTouched)
                    {
                        // Leaving the back button updates the latches but plays no cancel sound,
                        // unlike the list entries.
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                        }
                        _backButtonMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                }

                // Each volume button follows the same enter/leave pattern as the entries: a move
                // sound on entering, then OnTouchEntry, or OnUnTouchEntry once it has been left.
                if (_hasVolumeButtons)
                {
                    // Effects volume
                    if (_volumeEffectsMinusMenuEntry.TouchRectangleHUD.Contains(touchPos))
                    {
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                        }
                        _volumeEffectsMinusMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else if (_volumeEffectsMinusMenuEntry.IsTouched)
                    {
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                        }
                        _volumeEffectsMinusMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                    if (_volumeEffectsPlusMenuEntry.TouchRectangleHUD.Contains(touchPos))
                    {
                        if (!_touchSoundPlayed)
                        {
                            _touchSoundPlayed = true;
                            _unTouchSoundPlayed = false;
                            _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                        }
                        _volumeEffectsPlusMenuEntry.OnTouchEntry(PlayerIndex.One);
                    }
                    else if (_volumeEffectsPlusMenuEntry.IsTouched)
                    {
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                        }
                        _volumeEffectsPlusMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }

                    // Music volume
                    if (_volumeMusicMinusMenuEntry.TouchRectangleHUD.Contains(touchPos))
                    {
                        // When music is disabled the music buttons ignore touches entirely, which
                        // matches DrawVolumeEntries hiding them.
                        if (MusicManager.MusicManagerIsEnabled)
                        {
                            if (!_touchSoundPlayed)
                            {
                                _touchSoundPlayed = true;
                                _unTouchSoundPlayed = false;
                                _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            }
                            _volumeMusicMinusMenuEntry.OnTouchEntry(PlayerIndex.One);
                        }
                    }
                    else if (MusicManager.MusicManagerIsEnabled && _volumeMusicMinusMenuEntry.IsTouched)
                    {
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                        }
                        _volumeMusicMinusMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                    if (_volumeMusicPlusMenuEntry.TouchRectangleHUD.Contains(touchPos))
                    {
                        if (MusicManager.MusicManagerIsEnabled)
                        {
                            if (!_touchSoundPlayed)
                            {
                                _touchSoundPlayed = true;
                                _unTouchSoundPlayed = false;
                                _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
                            }
                            _volumeMusicPlusMenuEntry.OnTouchEntry(PlayerIndex.One);
                        }
                    }
                    else if (_volumeMusicPlusMenuEntry.IsTouched && MusicManager.MusicManagerIsEnabled)
                    {
                        if (!_unTouchSoundPlayed)
                        {
                            _unTouchSoundPlayed = true;
                            _touchSoundPlayed = false;
                        }
                        _volumeMusicPlusMenuEntry.OnUnTouchEntry(PlayerIndex.One);
                    }
                }
            }
            else
            {
                // With no touch down, both latches reset so the next touch plays its sounds again.
                _touchSoundPlayed = false;
                _unTouchSoundPlayed = false;

                // Every entry still marked as touched at release is selected; the select sound
                // plays at most once, guarded by _selectSoundPlayed.
                for (int i = 0; i < _menuEntries.Count; ++i)
                {
                    MenuEntry menuEntry = _menuEntries[i];
                    if (menuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        OnSelectEntry(i, PlayerIndex.One);
                    }
                }

                // Selecting the back button raises its Selected event, which leads to OnCancel; no
                // select sound is played for it here.
                if (_hasBackButton)
                {
                    if (_backButtonMenuEntry.IsTouched)
                    {
                        _backButtonMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                }

                // An else-if chain, so at most one volume button is selected per release, checked
                // in the order effects minus, effects plus, music minus, music plus.
                if (_hasVolumeButtons)
                {
                    // Effects volume
                    if (_volumeEffectsMinusMenuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _volumeEffectsMinusMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                    else if (_volumeEffectsPlusMenuEntry.IsTouched)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _selectSoundPlayed = true;
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _volumeEffectsPlusMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }

                    // Music volume
                    else if (_volumeMusicMinusMenuEntry.IsTouched)
                    {
                        if (MusicManager.MusicManagerIsEnabled)
                        {
                            if (!_selectSoundPlayed)
                            {
                                _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                            }
                            _volumeMusicMinusMenuEntry.OnSelectEntry(PlayerIndex.One);
                        }
                    }
                    else if (_volumeMusicPlusMenuEntry.IsTouched && MusicManager.MusicManagerIsEnabled)
                    {
                        if (!_selectSoundPlayed)
                        {
                            _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
                        }
                        _volumeMusicPlusMenuEntry.OnSelectEntry(PlayerIndex.One);
                    }
                }
            }

            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer, out playerIndex))
            {
                ControllingPlayer = playerIndex;

                // Wraps to the last entry: with 3 entries, moving up from 0 gives -1, which
                // becomes 2. With an empty list it becomes -1, which the range guard in
                // OnSelectEntry ignores.
                _selectedEntry--;

                if (_selectedEntry < 0)
                    _selectedEntry = _menuEntries.Count - 1;

                _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer, out playerIndex))
            {
                ControllingPlayer = playerIndex;

                // Wraps to the first entry: with 3 entries, moving down from 2 gives 3, which
                // becomes 0.
                _selectedEntry++;

                if (_selectedEntry >= _menuEntries.Count)
                    _selectedEntry = 0;

                _audioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0.0f, 0.0f);
            }

            // Accept or cancel the menu? We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                ControllingPlayer = playerIndex;
                OnSelectEntry(_selectedEntry, playerIndex);
                _audioManager.PlaySound(SoundItemID.MenuSelect, 1.0f, 0.0f, 0.0f);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ControllingPlayer = playerIndex;
                _audioManager.PlaySound(SoundItemID.MenuCancel, 1.0f, 0.0f, 0.0f);
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Forwards a touch to the entry at entryIndex; out-of-range indices are ignored.
        /// Subclasses override these hooks to react to particular entries.
        /// </summary>
        protected virtual void OnTouchEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (entryIndex < 0 || entryIndex >= _menuEntries.Count)
                return;

            _menuEntries[entryIndex].OnTouchEntry(playerIndex);
        }

        /// <summary>
        /// Forwards a touch-leave to the entry; out-of-range indices are ignored.
        /// </summary>
        protected virtual void OnUnTouchEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (entryIndex < 0 || entryIndex >= _menuEntries.Count)
                return;

            _menuEntries[entryIndex].OnUnTouchEntry(playerIndex);
        }

        /// <summary>
        /// Forwards selection to the entry, which raises its own Selected handlers; an index of -1
        /// from an empty list is ignored.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            if (entryIndex < 0 || entryIndex >= _menuEntries.Count)
                return;

            _menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Default cancel closes this screen with its transition; subclasses override it to do
        /// something else.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Handler that ends the whole game, not just this screen.
        /// </summary>
        protected void OnForceQuitSelected(PlayerIndex playerIndex)
        {
            ScreenManager.Game.Exit();
        }

        /// <summary>
        /// Adapter that lets OnCancel be attached to a MenuEntry Selected event; it passes along
        /// the player who triggered it.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Lowers effects volume by 10 only while at least 10 remain, so 10 becomes 0 and 0 stays
        /// 0; an explosion sample plays so the player hears the new level.
        /// </summary>
        protected void OnEffectsMinus(object sender, PlayerIndexEventArgs e)
        {
            if (_audioManager.EffectsVolume >= 10)
            {
                _audioManager.EffectsVolume -= 10;

                _audioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Raises effects volume by 10 only while it is at most 90, so 90 becomes 100 and 100 stays
        /// 100; starting from a multiple of 10, the value stays in 0 to 100.
        /// </summary>
        protected void OnEffectsPlus(object sender, PlayerIndexEventArgs e)
        {
            if (_audioManager.EffectsVolume <= 90)
            {
                _audioManager.EffectsVolume += 10;

                _audioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Music volume uses the same 10-step rules as the effects handlers, on MusicVolumePercent,
        /// without a sample sound.
        /// </summary>
        protected void OnMusicMinus(object sender, PlayerIndexEventArgs e)
        {
            if (_musicManager.MusicVolumePercent >= 10)
            {
                _musicManager.MusicVolumePercent -= 10;
            }
        }

        protected void OnMusicPlus(object sender, PlayerIndexEventArgs e)
        {
            if (_musicManager.MusicVolumePercent <= 90)
            {
                _musicManager.MusicVolumePercent += 10;
            }
        }

        /// <summary>
        /// Per frame: tick the sparkle timers, update the back button and entries and spawn
        /// sparkles on the selected one, then, for physics titles, run the title scene while this
        /// screen is uncovered, focused and the game is not paused.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Frame time in seconds; every timer in this method counts down by it.
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The sparkle timers run down on every frame even with nothing selected, so a newly
            // selected entry sparkles on the next frame.
            _sparkleTimer -= time;
            _sparkleTimerLevel -= time;

            if (_hasBackButton)
                _backButtonMenuEntry.Update(this, false, gameTime);

            for (int i = 0; i < _menuEntries.Count; i++)
            {
                // Nothing counts as selected while the screen is not active, for example during a
                // transition or when another screen has focus.
                bool isSelected = IsActive && (i == _selectedEntry);

                _menuEntries[i].Update(this, isSelected, gameTime);

                if (isSelected)
                {
                    // Level 0 entries get stars just left of their text: with Position.X 400 and
                    // Origin.X 100 they appear at 400 - 120 - 10 = 270, at the entry's Y.
                    if (_menuEntries[i].Level == 0)
                    {
                        if (_sparkleTimer < 0.0f)
                        {
                            _sparkleTimer = 0.16f;

                            Vector2 pos = new Vector2(_menuEntries[i].Position.X - _menuEntries[i].Origin.X * 1.2f - 10f,
                                _menuEntries[i].Position.Y);

                            _screenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.MenuStars_01,
                                pos);
                        }
                    }
                    else
                    {
                        // Entries on other levels get a ring of stars centred on their position,
                        // every 0.2 s.
                        if (_sparkleTimerLevel < 0.0f)
                        {
                            _sparkleTimerLevel = 0.2f;

                            Vector2 pos = new Vector2(_menuEntries[i].Position.X, _menuEntries[i].Position.Y);

                            _screenManager.EffectsManagerMenus.CreateParticleEffect(
                                ParticleEffectType.MenuStarsRing_01,
                                pos);
                        }
                    }
                    
                }
            }

            // All scene timers and actor updates are inside this check, so while covered,
            // unfocused or paused the bombs, topper and blocks freeze in place.
            if (_menuTitleUsesPhysics)
            {
                if (!coveredByOtherScreen && !otherScreenHasFocus && !_screenManager.IsGamePaused)
                {
                    _bombTimer -= time;
                    _topperTimer -= time;

                    // Builds the title once; a gerbil is added only when the screen has gerbil
                    // action and MenuTitlePayload returned true.
                    if (!_runOnceIntro)
                    {
                        bool retVal = MenuTitlePayload();

                        if ((_menuTitleHasGerbilAction) && (retVal))
                        {
                            // A 64-unit steel circle gerbil dropped from y = -200 at x = 130, with
                            // friction and restitution set to zero and a random colour.
                            var blockDef = new BlockDefinition
                            {
                                tagName = "LeftIron",
                                x = 130,
                                y = -200,
                                blockWidth = 64,
                                blockHeight = 64,
                                blockStyle = BlockStyle.Circle,
                                blockPersonality = BlockPersonality.Gerbil,
                                blockMaterial = Material.Steel,
                                massOverride = 2.0f,
                                frictionOverride = 0.0f,
                                restitutionOverride = 0.0f,
                                color = GetRandomGerbilColor(),
                                borderColor = Color.Orange,
                                isFailureBlock = false,
                                isIgnoredByThreshold = true,
                                isSilent = false,
                                letter = null,
                                letterColBottom = Color.Red,
                                collisionCategory = Category.Cat1,
                                isWithoutMarker = true,
                                physicsSimulator = World,
                                gameScreen = this,
                                screenManager = _screenManager
                            };

                            var gerbil = new Block(blockDef);
                            gerbil.Load(null, null);
                            _actors.Add(gerbil);
                        }

                        _runOnceIntro = true;
                    }

                    // Once _topperTimer passes zero (3 seconds of active time), one 72-unit wooden
                    // block, circle or rectangle at random, drops from x between 130 and 1000 and
                    // y about 400 to 500 above zero.
                    if ((_topperTimer < 0.0f) && (_menuTitleHasGerbilAction))
                    {
                        BlockStyle ss;
                        if (RandomHelper.NextBool())
                        {
                            ss = BlockStyle.Circle;
                        }
                        else
                        {
                            ss = BlockStyle.Rectangle;
                        }

                        var blockDef = new BlockDefinition
                        {
                            tagName = "Toppers",
                            x = RandomHelper.NextInt(130, 1000),
                            y = -300 - RandomHelper.NextInt(100, 200),
                            blockWidth = 72,
                            blockHeight = 72,
                            blockStyle = ss,
                            blockPersonality = BlockPersonality.Gerbil,
                            blockMaterial = Material.Wood,
                            massOverride = 2.0f,
                            frictionOverride = 0.0f,
                            restitutionOverride = 0.0f,
                            color = GetRandomGerbilColor(),
                            borderColor = Color.Orange,
                            isFailureBlock = false,
                            isIgnoredByThreshold = true,
                            isSilent = false,
                            letter = null,
                            letterColBottom = Color.Red,
                            collisionCategory = Category.Cat1,
                            isWithoutMarker = true,
                            physicsSimulator = World,
                            gameScreen = this,
                            screenManager = _screenManager
                        };

                        var gerbil = new Block(blockDef);
                        gerbil.Load(null, null);
                        _actors.Add(gerbil);
                        // Setting float.MaxValue keeps the timer from going negative again, so
                        // only one topper is spawned.
                        _topperTimer = float.MaxValue;
                    }

                    // Bombs need no gerbil action; the first comes after firstBombDelay and each
                    // later one after 7 times a random 2 to 3, that is 14 to 21 seconds.
                    if (_bombTimer < 0.0f)
                    {
                        // create a bomb
                        Vector2 randomPosition = new Vector2(RandomHelper.NextFloat(200f, 1000f),
                            RandomHelper.NextFloat(160.0f, 165.0f));

                        // The bomb is named from its position's string; it sits near y = 160 to
                        // 165 and is loaded with the dashboard bomb texture and three countdown
                        // textures.
                        var bombulous = new Bomb(randomPosition.ToString(), randomPosition, 3, World, this, ScreenManager);
                        bombulous.Load(Dashboard.DimsTexturesGameBomb, _screenManager.BombTextureCountdown02, _screenManager.BombTextureCountdown01, _screenManager.BombTextureCountdown00);

                        // OnBomb_Timeout removes the bomb from _bombsBurning, which is why the
                        // loops below walk the list backwards.
                        bombulous.OnTimeout += OnBomb_Timeout;

                        _bombsBurning.Add(bombulous);

                        _bombTimer = (7f) * RandomHelper.NextFloat(2.0f, 3.0f);
                    }

                    // Iterating backwards keeps the loop valid if a timeout raised while updating
                    // removes that bomb from the list.
                    for (int i = _bombsBurning.Count - 1; i >= 0; i--)
                    {
                        _bombsBurning[i].Update(time);
                    }

                    for (int i = _explosionSprites.Count - 1; i >= 0; i--)
                    {
                        _explosionSprites[i].Update(time);
                    }

                    // Update all bodies
                    //
                    foreach (Actor actor in _actors)
                    {
                        actor.Update(time);
                    }

                    // Allow each body to do some last minute
                    // stuff after physics has been updated.
                    //
                    foreach (Actor actor in _actors)
                    {
                        actor.UpdateAfterPhysics(time);
                    }

                    // Remove any bodies behind us.
                    //
                    _actors.Cull(ref _cullArea);
                    _actors.RemoveInactive();
                }
            }
        }

        /// <summary>
        /// Builds the title as physics letter blocks and returns the flag CreateLetterBlocks sets
        /// through ref; Update uses that flag to decide whether to add the gerbil. Subclasses may
        /// override it to build a different title.
        /// </summary>
        protected virtual bool MenuTitlePayload()
        {
            bool retVal = false;
            CreateLetterBlocks(_menuTitle, Vector2.One,
                710f, _screenManager.CurveWobble, 1.0f, Category.Cat1, Color.LightGray,
                Dashboard.LetterTopLeft, Dashboard.LetterBottomLeft, Dashboard.LetterTopRight, Dashboard.LetterBottomRight,
                false,
                ref retVal);
            return retVal;
        }

        /// <summary>
        /// Unsubscribes first, so a repeated timeout from the same bomb cannot run this again, then
        /// stops tracking the bomb and replaces it with an explosion.
        /// </summary>
        void OnBomb_Timeout(Bomb sender, Vector2 position)
        {
            sender.OnTimeout -= OnBomb_Timeout;

            _bombsBurning.Remove(sender);

            CreateExplosionAnimation(sender);
        }

        /// <summary>
        /// Draws the title (plain text or the physics scene), then the stacked entries, debug
        /// outlines and volume controls in one HUD sprite batch.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont bigfont = ScreenManager.SpriteFonts.MenuSpriteFont;
            SpriteFont font2 = ScreenManager.SpriteFonts.MenuSpriteFontKidzpace;
            SpriteFont font3 = ScreenManager.SpriteFonts.MenuSpriteFontLargeWhite;
            Vector2 position = _positionTopMenuItem;

            // Squaring eases the slide: at TransitionPosition 0.5 the offset is 0.25, so entries
            // sit 64 units left while transitioning on and 128 units right while transitioning
            // off; xFactor carries the same shift to the volume controls.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float xFactor;

            if (ScreenState == ScreenState.TransitionOn)
            {
                xFactor = transitionOffset * 256.0f * -1;
                position.X -= transitionOffset * 256.0f;
            }
            else
            {
                xFactor = transitionOffset * 512.0f;
                position.X += transitionOffset * 512.0f;
            }

            // Actual title lines
            if (!_menuTitleDoesntExist)
            {
                // Text title: drawn centred at (633, 110), lifted by up to 100 units during the
                // transition, at scale 0.98 × 0.7 = 0.686, or 0.77 × 0.7 = 0.539 when the title is
                // longer than 30 characters.
                if (!_menuTitleUsesPhysics)
                {
                    float factor = 0.98f;

                    if ((_menuTitle != null) && (_menuTitle.Length > 30))
                    {
                        factor = 0.77f;
                    }

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                        cz.CameraMatrixHUD);

                    Vector2 titlePosition = new Vector2(633.0f, 110.0f);
                    Vector2 titleOrigin = font2.MeasureString(_menuTitle) / 2f;
                    Color titleColor = Dashboard.MenuTitleColor *
                                       TransitionAlpha;
                    titlePosition.Y -= transitionOffset * 100.0f;
                    spriteBatch.DrawString(font2, _menuTitle, titlePosition, titleColor, 0, titleOrigin, factor * 0.7f,
                        SpriteEffects.None, 0);

                    spriteBatch.End();
                }
                else
                {
                    // BackToFront sorting lets layer depth decide overlap, so the ground texture
                    // at depth 0.035 is ordered against the actors whatever the draw order.
                    ScreenManager.SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null,
                        cz.CameraMatrixHUD);

                    foreach (Actor body in _actors)
                    {
                        body.Draw(time, ScreenManager.SpriteBatch, null, TransitionAlpha);
                    }

                    var col = Color.White * TransitionAlpha;

                    ScreenManager.SpriteBatch.Draw(_screenManager.GroundTexture, Dashboard.DimsTexturesMenusGround, null,
                        col, 0, Vector2.Zero, SpriteEffects.None, 0.035f);

                    for (int i = _bombsBurning.Count - 1; i >= 0; i--)
                    {
                        _bombsBurning[i].Draw(time, ScreenManager.SpriteBatch, ScreenManager.SpriteFonts.DetailsFont, TransitionAlpha);
                    }

                    if (_explosionSprites != null)
                    {
                        for (int i = _explosionSprites.Count - 1; i >= 0; i--)
                        {
                            _explosionSprites[i].Draw(time, ScreenManager.SpriteBatch, null, TransitionAlpha);
                        }
                    }

                    ScreenManager.SpriteBatch.End();

                    // The base draw and the in-game particle effects run after this batch has
                    // ended, so they can open their own batches.
                    base.Draw(gameTime);

                    // Draw (and update) each in-game particle effect...
                    _screenManager.EffectsManager.Draw(gameTime);
                }
            }

            // Draw each menu entry in turn.
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                cz.CameraMatrixHUD);

            // Only Level 0 entries are drawn and advance the position, by their height plus
            // _lineHeightAdjustment; entries on other levels are not drawn by this loop.
            for (int i = 0; i < _menuEntries.Count; i++)
            {
                MenuEntry menuEntry = _menuEntries[i];

                if (menuEntry.Level == 0)
                {
                    bool isSelected = IsActive && (i == _selectedEntry);

                    menuEntry.Draw(this, position, isSelected, gameTime);

                    position.Y += menuEntry.GetHeight(this) + _lineHeightAdjustment;
                }

                // With physics debugging on, every entry that has a non-empty touch rectangle is
                // outlined in red, whatever its level.
                if (_screenManager.DebugPhysicsEnabled)
                {
                    if ((menuEntry.TouchRectangleHUD.Width > 0) && (_lineBrushRed != null))
                    {
                        DrawingHelper.DrawDebugRectangle(menuEntry.TouchRectangleHUD, spriteBatch, _lineBrushRed);
                    }
                }
            }

            // The volume controls are drawn in the same open batch as the entries, with the same
            // horizontal slide.
            if (_hasVolumeButtons)
            {
                DrawVolumeEntries(spriteBatch, font3, Dashboard.MenuEntryNotSelected * TransitionAlpha, xFactor,
                    gameTime);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Draws _strings down from one spacing below topLeftHUDCoords. With the default spacing of
        /// 40, lines land at +40 and +80, and a null line between them adds only 16. When centring
        /// is on, each line is centred horizontally and shifted up by half a spacing; otherwise its
        /// top-left is the anchor.
        /// </summary>
        protected void DrawTextStrings(SpriteBatch sb, SpriteFont sf, Vector2 topLeftHUDCoords, float alphaMultiplier)
        {
            Vector2 pos = topLeftHUDCoords;
            pos.Y += _stringVerticalSpacingHUDCoords;

            Vector2 origin = Vector2.Zero;

            foreach (MenuScreenString item in _strings)
            {
                if (item.Text == null)
                {
                    pos.Y += _stringVerticalSpacingHUDCoords/2.5f;
                    continue;
                }

                if (_stringCentreHorizontally)
                {
                    origin = new Vector2(sf.MeasureString(item.Text).X/2f, _stringVerticalSpacingHUDCoords/2f);
                }
                sb.DrawString(sf, item.Text, pos, item.Color * alphaMultiplier, 0f, origin,
                    item.Scale * 0.7f, SpriteEffects.None, 0);
                pos.Y += _stringVerticalSpacingHUDCoords;
            }
        }

        /// <summary>
        /// Fixed HUD layouts of the back button's parts for each supported culture; the EN and DE
        /// tables hold the same values, so both branches give the same result.
        /// </summary>
        static readonly Rectangle destRect_BackButtonL_EN = new Rectangle(90, 210, 12, 50);
        static readonly Rectangle destRect_BackButtonMid_EN = new Rectangle(102, 208, 124, 56);
        static readonly Rectangle destRect_BackButtonR_EN = new Rectangle(222, 210, 12, 50);
        static readonly Vector2 topLeft_BackButtonPos_EN = new Vector2(destRect_BackButtonMid_EN.X,
            destRect_BackButtonMid_EN.Y);

        static readonly Rectangle destRect_BackButtonL_DE = new Rectangle(90, 210, 12, 50);
        static readonly Rectangle destRect_BackButtonMid_DE = new Rectangle(102, 208, 124, 56);
        static readonly Rectangle destRect_BackButtonR_DE = new Rectangle(222, 210, 12, 50);
        static readonly Vector2 topLeft_BackButtonPos_DE = new Vector2(destRect_BackButtonMid_DE.X,
            destRect_BackButtonMid_DE.Y);

        /// <summary>
        /// Chooses the back button's top-left from the first two letters of CultureSimple, which
        /// must therefore have at least two characters; cultures other than en and de use the EN
        /// layout.
        /// </summary>
        static Vector2 GetBackButtonPos()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            string culture2 = culture.Substring(0, 2);
            switch (culture2)
            {
                case "en":
                    return topLeft_BackButtonPos_EN;
                case "de":
                    return topLeft_BackButtonPos_DE;
            }
            return topLeft_BackButtonPos_EN;
        }

        /// <summary>
        /// Same culture choice as GetBackButtonPos, returning the middle rectangle that LoadContent
        /// uses as the back button's touch area.
        /// </summary>
        static Rectangle GetBackButtonMidRect()
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            string culture2 = culture.Substring(0, 2);
            switch (culture2)
            {
                case "en":
                    return destRect_BackButtonMid_EN;
                case "de":
                    return destRect_BackButtonMid_DE;
            }
            return destRect_BackButtonMid_EN;
        }

        /// <summary>
        /// Draw never calls this, so the back button appears only where other code calls it; it
        /// requires _hasBackButton, because otherwise the entry was never created.
        /// </summary>
        public void DrawBackButton(GameTime gameTime)
        {
            _backButtonMenuEntry.Draw(this, GetBackButtonPos(), false, gameTime);
        }

        /// <summary>
        /// Must run between SpriteBatch Begin and End. Every element is shifted by xFactor to slide
        /// with the menu; labels are right-aligned to their position (origin at full width), values
        /// are centred (half width), and the percent sign and icon are left-aligned. All music
        /// parts are skipped when music is disabled.
        /// </summary>
        protected void DrawVolumeEntries(SpriteBatch spriteBatch, SpriteFont font, Color color,
            float xFactor, GameTime gameTime)
        {
            // Effects volume
            _volumeEffectsMinusMenuEntry.Draw(this,
                new Vector2(_volumeButtonEffectsMinusPos.X + xFactor, _volumeButtonEffectsMinusPos.Y), false, gameTime);
            _volumeEffectsPlusMenuEntry.Draw(this,
                new Vector2(_volumeButtonEffectsPlusPos.X + xFactor, _volumeButtonEffectsPlusPos.Y), false, gameTime);

            // Music volume
            if (MusicManager.MusicManagerIsEnabled)
            {
                _volumeMusicMinusMenuEntry.Draw(this,
                    new Vector2(_volumeButtonMusicMinusPos.X + xFactor, _volumeButtonMusicMinusPos.Y), false, gameTime);
                _volumeMusicPlusMenuEntry.Draw(this,
                    new Vector2(_volumeButtonMusicPlusPos.X + xFactor, _volumeButtonMusicPlusPos.Y), false, gameTime);
            }

            string txt = MenuResource.SettingsMenu_Effects;
            var measuredString = font.MeasureString(txt);

            spriteBatch.DrawString(font, txt,
                new Vector2(_volumeEffectsTextPos.X + xFactor, _volumeEffectsTextPos.Y),
                color, 0,
                new Vector2(measuredString.X, 0), 0.75f, SpriteEffects.None, 0);

            txt = _audioManager.EffectsVolume.ToString();
            measuredString = font.MeasureString(txt);

            spriteBatch.DrawString(font, txt, 
                new Vector2(_volumeEffectsValuePos.X + xFactor, _volumeEffectsValuePos.Y), color, 0,
                new Vector2(measuredString.X/2, 0), 0.75f, SpriteEffects.None, 0);

            txt = "%";

            spriteBatch.DrawString(font, txt,
                new Vector2(_volumeEffectsPercentSignPos.X + xFactor, _volumeEffectsPercentSignPos.Y), color, 0,
                Vector2.Zero, 0.75f, SpriteEffects.None, 0);

            spriteBatch.Draw(_soundIconTexture, new Vector2(_effectsSoundIconPos.X + xFactor, _effectsSoundIconPos.Y),
                null, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);

            // Music volume
            if (MusicManager.MusicManagerIsEnabled)
            {
                txt = MenuResource.SettingsMenu_Music;
                measuredString = font.MeasureString(txt);

                spriteBatch.DrawString(font, txt,
                    new Vector2(_volumeMusicTextPos.X + xFactor, _volumeMusicTextPos.Y), color,
                    0,
                    new Vector2(measuredString.X, 0), 0.75f, SpriteEffects.None, 0);

                txt = _musicManager.MusicVolumePercent.ToString();
                measuredString = font.MeasureString(txt);

                spriteBatch.DrawString(font, txt,
                    new Vector2(_volumeMusicValuePos.X + xFactor, _volumeMusicValuePos.Y), color, 0,
                    new Vector2(measuredString.X/2, 0), 0.75f, SpriteEffects.None, 0);

                txt = "%";

                spriteBatch.DrawString(font, txt,
                    new Vector2(_volumeMusicPercentSignPos.X + xFactor, _volumeMusicPercentSignPos.Y), color, 0,
                    Vector2.Zero, 0.75f, SpriteEffects.None, 0);

                spriteBatch.Draw(_soundIconTexture, new Vector2(_musicSoundIconPos.X + xFactor, _musicSoundIconPos.Y),
                    null, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Created in LoadContent only when _hasBackButton is set; otherwise it stays null.
        /// </summary>
        MenuEntry _backButtonMenuEntry;

        /// <summary>
        /// One line for DrawTextStrings; Scale is multiplied by 0.7 at draw time, and Color by the
        /// alpha passed in.
        /// </summary>
        protected struct MenuScreenString
        {
            public string Text;
            public float Scale;
            public Color Color;
        }
    }
}
