/*
 * Runs one playable level of a physics demolition game. The constructors and Initialize set up HUD
 * buttons, event subscriptions and timers. LoadContent then builds the level from its level file
 * in a fixed order, because later steps look up layers and actors that earlier steps created.
 * During play, HandlePlayerInput turns taps into HUD weapon selections, bomb undo or weapon use in
 * the world; Update advances timers, bombs, actors, payloads and the base update; Draw renders
 * sky, parallax layers, actors, HUD and buttons back to front. Static events from Threshold,
 * PlayTimer, LevelRepository and Actor report pass, fail, score and combo changes to handlers
 * here, and Dispose removes those subscriptions. GetTombStoneState saves the running state by tag
 * name, and Resurrect with LoadContentResurrection rebuilds it, skipping actors and joints whose
 * tags the saved state no longer holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using TimerInterpolator;

namespace GP
{
    /// <summary>
    /// _levelStatus gates much of the behaviour here. Input stops reaching the weapons once it is
    /// Passed or Failed. The pass handler refuses to run after a failure, and most failure handlers
    /// refuse to run after a pass. Update also uses it to decide whether the failure and hurry
    /// payloads run.
    /// </summary>
    public class GameplayScreen : GameScreen, IDisposable
    {
        /// <summary>
        /// Holds one sprite per background layer that carries a bird texture, and only in levels
        /// whose BirdEnabled property is true. Draw_BackgroundLayers draws each bird inside the
        /// batch of the layer whose name equals the sprite's LayerName, so birds keep the parallax
        /// of their layer.
        /// </summary>
        private System.Collections.Generic.List<Sprite> _birds;

        #region Timers and interpolators

        /// <summary>
        /// Updated each unpaused tick by Update_TimersAndInterpolators. LoadContent_Threshold
        /// schedules the one-second threshold reveal on this collection, so it must be created in
        /// Initialize before LoadContent runs.
        /// </summary>
        protected TimerInterpolator.TimerCollection _timerCollection;
        /// <summary>
        /// Advanced alongside the timer collection on each unpaused tick and created in Initialize.
        /// </summary>
        protected TimerInterpolator.InterpolatorCollection _interpolatorCollection;

        /// <summary>
        /// Total game time of the current run in milliseconds, overwritten at the start of every
        /// Update. GetTombStoneState adds it to the previous-sessions total, so the saved value
        /// covers all runs of the level.
        /// </summary>
        protected float _gameTimeTotalForThisPlaySession;
        /// <summary>
        /// Game time carried over from earlier runs through the tombstone. Weapon usage stamps add
        /// it, so stamps made before and after a resurrection lie on one timeline and their
        /// difference stays meaningful.
        /// </summary>
        private float _gameTimeTotalForPreviousSessions;

        #endregion

        #region Weapon availability and state

        /// <summary>
        /// Success threshold actor created by LoadContent_Threshold. It is null until LoadContent
        /// has run.
        /// </summary>
        public Threshold Threshold
        {
            get { return _threshold; }
        }

        /// <summary>
        /// Recomputed on every Update. It is true only when no bombs, exploders or disintegrators
        /// are left and no bomb is still burning.
        /// </summary>
        public bool NoWeaponsLeft
        {
            get { return _noWeaponsLeft; }
        }

        /// <summary>
        /// Milliseconds between the first and the last weapon use. Both stamps must be above zero,
        /// so after a single use, or none, it returns 1. Example: a first use at 5000 and a last
        /// use at 7500 give 2500.
        /// </summary>
        public float WeaponUsageTime
        {
            get
            {
                if (_weaponUsageTime_Last > 0f && _weaponUsageTime_First > 0f)
                {
                    return _weaponUsageTime_Last - _weaponUsageTime_First;
                }
                return 1f;
            }
        }

        /// <summary>
        /// Set in LoadContent_WeaponsAndHUDSprites when the level grants a starting count above
        /// zero or has a pickup of that kind. A disabled weapon gets no HUD slot, its touch
        /// rectangle is never tested, and world taps never fire it.
        /// </summary>
        private bool _bombsEnabled;
        private bool _explodersEnabled;
        private bool _disintsEnabled;
        /// <summary>
        /// Decides which weapon a world tap fires. HUD taps change it, loading defaults it with
        /// bomb first, then exploder, then disintegrator, and the tombstone saves it.
        /// </summary>
        private WeaponType _weaponSelectedType;

        /// <summary>
        /// Stays null when the level names no tutorial, when the view frequency setting hides it,
        /// or when its LoadContent returns false. The title fade's initial delay waits for it to be
        /// over.
        /// </summary>
        private TutorialSystem _tutorialSystem;
        /// <summary>
        /// Switched on by OnLevelPassed and drawn in the second HUD batch, before the end-of-level
        /// buttons so they appear above it.
        /// </summary>
        private LetterBox _letterBox;
        #endregion

        #region HUD components

        /// <summary>
        /// Points at whichever of the three HUD weapon sprites matches _weaponSelectedType, kept in
        /// step by SetWeaponSelectedSprite.
        /// </summary>
        private Sprite _weaponSelectedSprite;

        private Threshold _threshold;
        /// <summary>
        /// Optional second threshold built from a Main layer item named ThresholdFail and created
        /// with the success flag false.
        /// </summary>
        private Threshold _thresholdFail;

        private bool _noWeaponsLeft;

        /// <summary>
        /// Stamps in game milliseconds plus previous-session time. The first weapon use fills
        /// _weaponUsageTime_First, and every later use overwrites _weaponUsageTime_Last.
        /// </summary>
        private float _weaponUsageTime_First;
        private float _weaponUsageTime_Last;

        /// <summary>
        /// On a pass the overlay snapshots the score before and after the level is saved and is
        /// then triggered. While any part of it is displayed, Update keeps the pause button
        /// disabled.
        /// </summary>
        private ScoreOverlay _scoreOverlay;

        // Bomb counter is integer and a string
        private int _bombsLeft_Backer;
        /// <summary>
        /// The count text, its measured size and its draw position are cached and rebuilt only by
        /// the _bombsLeft setter, so drawing never has to format or measure the string.
        /// </summary>
        private string _bombsLeftString;
        private Vector2 _bombsLeftStringSize;
        private Vector2 _bombsLeftStringDrawPosition;
        /// <summary>
        /// Set to 0.52 seconds when a bomb goes off and counted down once per drawn frame in Draw.
        /// </summary>
        private float _bombFlashTimer;

        // Detonator counter is integer and a string
        private int _disintsLeft_Backer;
        private string _disintsLeftString;
        private Vector2 _disintsLeftStringSize;
        private Vector2 _disintsLeftStringDrawPosition;

        // Exploder counter is integer and a string
        private int _explodersLeft_Backer;
        private string _explodersLeftString;
        private Vector2 _explodersLeftStringSize;
        private Vector2 _explodersLeftStringDrawPosition;

        /// <summary>
        /// Every assignment reformats the count, measures it with _HUD_WeaponFont and right-aligns
        /// it, so its right edge sits at _HUD_BombPosition.X plus _offsetXWeaponCount. Example:
        /// slot X 177, text width 20 and offset 62 give a draw X of 219. The font must be set
        /// before the first assignment, and the slot position before the value is drawn.
        /// </summary>
        private int _bombsLeft
        {
            get { return _bombsLeft_Backer; }
            set
            {
                _bombsLeft_Backer = value;
                _bombsLeftString = _bombsLeft_Backer.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _bombsLeftStringSize = _HUD_WeaponFont.MeasureString(_bombsLeftString);
                _bombsLeftStringDrawPosition = new Vector2(_HUD_BombPosition.X - _bombsLeftStringSize.X + _offsetXWeaponCount, _HUD_BombPosition.Y);
            }
        }

        /// <summary>
        /// Same caching as the bomb count. The text is right-aligned against the disintegrator
        /// slot, so one-digit and two-digit counts share a right edge.
        /// </summary>
        private int _disintsLeft
        {
            get { return _disintsLeft_Backer; }
            set
            {
                _disintsLeft_Backer = value;
                _disintsLeftString = _disintsLeft_Backer.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _disintsLeftStringSize = _HUD_WeaponFont.MeasureString(_disintsLeftString);
                _disintsLeftStringDrawPosition = new Vector2(_HUD_DisintPosition.X - _disintsLeftStringSize.X + _offsetXWeaponCount, _HUD_DisintPosition.Y);
            }
        }

        /// <summary>
        /// Same caching as the bomb count, right-aligned against the exploder slot.
        /// </summary>
        private int _explodersLeft
        {
            get { return _explodersLeft_Backer; }
            set
            {
                _explodersLeft_Backer = value;
                _explodersLeftString = _explodersLeft_Backer.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _explodersLeftStringSize = _HUD_WeaponFont.MeasureString(_explodersLeftString);
                _explodersLeftStringDrawPosition = new Vector2(_HUD_ExploderPosition.X - _explodersLeftStringSize.X + _offsetXWeaponCount, _HUD_ExploderPosition.Y);
            }
        }

        #endregion

        #region Weapon components

        /// <summary>
        /// A single actor reused for every exploder tap. Each tap calls Explode at the tapped world
        /// position, so exploders need no per-use actor.
        /// </summary>
        private Exploder _exploderActor;

        /// <summary>
        /// Fuse length given to bombs rebuilt from the tombstone.
        /// </summary>
        private const float _bombFuseLength = 3f;
        #endregion

        #region Sprites not in base

        /// <summary>
        /// HUD icons that also own the touch rectangles. _spriteBomb also serves as the converter
        /// from screen to HUD or world coordinates for all three weapons.
        /// </summary>
        private Sprite _spriteBomb;
        private Sprite _spriteExploder;
        private Sprite _spriteDisint;

        /// <summary>
        /// Undo icon, made visible by Update_WeaponHUD only while at least one bomb is burning. Its
        /// touch rectangle handles the refund of burning bombs.
        /// </summary>
        private Sprite _spriteBombUndo;
        /// <summary>
        /// Made visible for 0.25 seconds after an undo tap. While its timer runs, the undo button
        /// is drawn gold.
        /// </summary>
        private Sprite _spriteBombUndoTapped;
        #endregion

        #region HUD fields

        #region HUD button controls

        private GameplayScreenButton _buttonSoldavan;

        /// <summary>
        /// Created at the Next position. On a pass or a fail it is relabelled and moved to the skip
        /// position, and it is hidden when no later level exists.
        /// </summary>
        private GameplayScreenButton _buttonSkip;
        private GameplayScreenButton _buttonPause;
        private GameplayScreenButton _buttonRetry;
        private GameplayScreenButton _buttonLevelSelect;
        #endregion

        /// <summary>
        /// Handles of the HUD glow text effects, -1 until one has been created. Each refresh
        /// deletes the old handle before creating a new effect, so at most one glow per HUD element
        /// remains.
        /// </summary>
        private int _handleBombGlowEffect = -1;
        private int _handleExploderGlowEffect = -1;
        private int _handleDisintGlowEffect = -1;
        private int _handleScoreGlowEffect = -1;
        private int _handleComboGlowEffect = -1;

        /// <summary>
        /// Written directly by the constructor. Only the _currentLevelNumber setter also updates
        /// the repository and rebuilds the title strings.
        /// </summary>
        private int _currentLevelNumber_Backer;
        private LevelStatus _levelStatus_Backer;
        #endregion

        #region Level definition fields

        /// <summary>
        /// Read from the FreezeAtStartup property. When true, the physics world starts disabled
        /// until a weapon takes effect, and a tombstone saved before play began restores the level
        /// frozen.
        /// </summary>
        protected bool _freezeAtStartup;

        protected string _currentLevelTitle;
        protected string _currentLevelTitleWithNumber;
        protected string _currentLevelTitleSiteNumber; // e.g. Site 19

        /// <summary>
        /// Kept invisible. Its timeout event calls OnLevelFailed_TimedOut. It starts running with
        /// the first weapon effect and stops on a pass or a fail.
        /// </summary>
        protected PlayTimer _playTimer;

        protected Level _level;

        /// <summary>
        /// Null unless the level or its background names a Weather value that exactly matches a
        /// ParticleEffectType member.
        /// </summary>
        protected ParticleEffectType? _levelWeatherParticleEffectType;

        protected bool _levelHasWeather;
        /// <summary>
        /// Read from SuppressLetters. When true, the failure and wipeout letter block lists are
        /// left empty, so the payloads release nothing.
        /// </summary>
        protected bool _levelHasFallingLettersSuppressed;

        /// <summary>
        /// Filled by LoadContent_PlayGuideMessages from rectangles on the Messages layer, using
        /// each item's name as the message text.
        /// </summary>
        private List<LevelMessage> _levelMessages = new List<LevelMessage>();
        /// <summary>
        /// Layers whose names start with Draw_Front_. They are drawn after the actors and removed
        /// from _level.Layers so they are not drawn twice.
        /// </summary>
        private List<Layer> _frontLayers = new List<Layer>(4);
        /// <summary>
        /// Union of every Draw_Foreground layer, drawn in the same batch as the actors. Its Visible
        /// flag also forces ground blocks to draw themselves when the foreground is hidden.
        /// </summary>
        protected Layer _foregroundLayer;

        /// <summary>
        /// Read from the SuccessIsInstant property and passed to each Threshold.
        /// </summary>
        protected bool _successIsInstant;
        #endregion

        #region Level number, title and status

        public int CurrentLevelNumber
        {
            get { return _currentLevelNumber; }
        }

        /// <summary>
        /// The setter pushes the number into the level repository and rebuilds both title strings.
        /// CurrentLevelTitle must already be loaded, which is why LoadContent_LevelObject reassigns
        /// the backer value through this setter after reading the level name.
        /// </summary>
        protected int _currentLevelNumber
        {
            get { return _currentLevelNumber_Backer; }
            set
            {
                _currentLevelNumber_Backer = value;
                this.ScreenManager.LevelRepository.CurrentLevelNumber = value;
                // Example: level 7 with the title Bridge gives "7. Bridge".
                _currentLevelTitleWithNumber = _currentLevelNumber_Backer.ToString(System.Globalization.CultureInfo.InvariantCulture) + ". " + CurrentLevelTitle;
                // Example: level 19 gives the localised DemolitionSite word, a space and 19.
                _currentLevelTitleSiteNumber = GP.Localisation.GameplayScreenResource.DemolitionSite + " " + _currentLevelNumber_Backer.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public string CurrentLevelTitle
        {
            get { return _currentLevelTitle; }
        }

        public string CurrentLevelTitleWithNumber
        {
            get { return _currentLevelTitleWithNumber; }
        }

        public string CurrentLevelTitleSiteNumber
        {
            get { return _currentLevelTitleSiteNumber; }
        }

        private int _nextLevelNumber
        {
            get { return _currentLevelNumber + 1; }
        }

        public LevelStatus LevelStatus
        {
            get { return _levelStatus; }
        }

        private LevelStatus _levelStatus
        {
            get { return _levelStatus_Backer; }
            set { _levelStatus_Backer = value; }
        }

        public bool LevelStatusWipeout
        {
            get { return _levelStatusWipeout; }
        }

        #endregion

        #region Level end fields

        /// <summary>
        /// Becomes true when a pass arrives with the cool, single or fast flag. It drives the 1000
        /// point bonus, the wipeout text and star, the wipeout payload and the hurry sound.
        /// </summary>
        private bool _levelStatusWipeout;
        private LevelStatusWipeoutReason _levelStatusWipeoutReason;
        private LevelStatusFailureReason _levelStatusFailureReason;

        #endregion

        #region Background and visual effects

        /// <summary>
        /// The 1x1 texture loaded by LoadContent_BasicTextures.
        /// </summary>
        public Texture2D _blankTexture;

        /// <summary>
        /// Set to null when the upper and lower sky colours match. In that case Draw_Sky only
        /// clears the screen to the upper colour.
        /// </summary>
        protected Texture2D _gradientSkyTexture;
        private Texture2D _chainTextureLink;
        private Texture2D _chainTextureFront;
        private Texture2D ButtonTopCornerQuit;
        private Texture2D ButtonTopCornerQuitPressed;

        protected Color _skyUpperColor;
        protected Color _skyLowerColor;

        /// <summary>
        /// Play area grown by 20 on the left and top and by 40 in width, but only by 2 in height,
        /// as LoadContent_Camera builds it.
        /// </summary>
        private Rectangle _skyRectangle;
        /// <summary>
        /// Auto-scroll offset that Draw_BackgroundLayers advances by elapsed/35 per drawn frame and
        /// wraps from above 18 to -18. Starting at 0 it takes about 630 seconds to reach 18.
        /// </summary>
        private float _motion;

        #endregion
        #region Pickup and weapon states

        /// <summary>
        /// Pickup kinds found on the Pickups layer, null when the level has no such layer. It
        /// enables the HUD slot of a weapon the level starts with none of, so collected pickups
        /// have somewhere to show.
        /// </summary>
        private List<PickupType> _pickupTypesUsed;

        /// <summary>
        /// Centres of the chain textures, so both textures rotate around their middles when
        /// DrawChains applies body rotation.
        /// </summary>
        private Vector2 _chainTextureFrontOrigin;
        private Vector2 _chainTextureLinkOrigin;

        /// <summary>
        /// Five-pixel brushes that outline the display and trigger rectangles in physics debug
        /// mode.
        /// </summary>
        private LineBrush _lineBrushPurple;
        private LineBrush _lineBrushYellow;
        #endregion

        #region Payloads
        /// <summary>
        /// Run-once flags for the wipeout, failure and hurry payloads. They are saved in the
        /// tombstone, so a resurrected level does not replay sounds or drops that already happened.
        /// </summary>
        private bool _runOnceWipeout;
        private bool _runOnceFailure;
        private bool _runOnceHurry;
        /// <summary>
        /// Stops OnLevelPassed from running its body twice, and is saved in the tombstone.
        /// </summary>
        private bool _runOnceOnLevelPassed = false;

        /// <summary>
        /// Seconds since the last weapon use. Update plays an idle sound each time it passes 40 and
        /// then restarts it.
        /// </summary>
        private float _timerSinceLastWeapon;
        #endregion

        #region LetterBlock and Effect state

        /// <summary>
        /// Letter block actors spelling one failure message, released by UpdatePayloadFailure.
        /// </summary>
        private List<Actor> _letterBlockMessageActors_Failure;
        /// <summary>
        /// Index of the chosen failure message, saved so a resurrected level spells the same
        /// message.
        /// </summary>
        private int _letterBlockMessageFailureChoice;

        /// <summary>
        /// Letter block actors spelling one success message, released by UpdatePayloadWipeout.
        /// </summary>
        private List<Actor> _letterBlockMessageActors_Wipeout;
        /// <summary>
        /// Index of the chosen success message, saved in the tombstone like the failure choice.
        /// </summary>
        private int _letterBlockMessageWipeoutChoice;

        #endregion

        #region State for Input
        /// <summary>
        /// Last input seen while playing. The debug tapn and tapr commands inject taps into it, so
        /// they only work after HandlePlayerInput has run at least once.
        /// </summary>
        protected InputState _inputState;
        /// <summary>
        /// Toggled through SetPlayerInput. When false, HandlePlayerInput runs only the base
        /// handling and ignores buttons and weapons.
        /// </summary>
        private bool _isPlayerInputEnabled = true;
        #endregion 

        #region Debug state

        /// <summary>
        /// Toggled by the debug time command to show the game-time and weapon-usage overlay.
        /// </summary>
        private bool _debugTimersEnabled = false;
        #endregion

        #region HUD state

        /// <summary>
        /// Font used to measure and draw the weapon counts. It must be assigned before any weapon
        /// count setter runs, because each setter measures with it.
        /// </summary>
        private SpriteFont _HUD_WeaponFont;

        /// <summary>
        /// Top-left slots stacked from y 85 in steps of 80 for each enabled weapon. A disabled
        /// weapon keeps Vector2.Zero.
        /// </summary>
        private Vector2 _HUD_BombPosition;
        private Vector2 _HUD_ExploderPosition;
        private Vector2 _HUD_DisintPosition;
        /// <summary>
        /// Recomputed by UpdateScorePosition whenever the score text or its scale changes.
        /// </summary>
        private Vector2 _HUD_ScorePosition;

        /// <summary>
        /// Tier chosen from the combo count on each score change and stepped down over time by
        /// Update_ScoreTemperature. It sets the score colour and scale and decides whether the glow
        /// pulses.
        /// </summary>
        private ScoreTemperature _scoreTemperature;
        private enum ScoreTemperature
        {
            Low,
            Medium,
            High
        }
        /// <summary>
        /// Seconds a Medium or High temperature lasts before stepping down one tier. The countdown
        /// only runs after two seconds without a score.
        /// </summary>
        private const float TimeBetweenTemperatureDrops = 3.1f;

        /// <summary>
        /// Set to 62 together with the font. Added to each slot X, it gives the right edge of the
        /// count text.
        /// </summary>
        private float _offsetXWeaponCount;

        /// <summary>
        /// Measured size of the score text. It is used to right-align the score and to centre its
        /// glow vertically.
        /// </summary>
        private Vector2 _scoreStringDimensions;
        /// <summary>
        /// Seconds since the last score change, reset to zero by OnScoreChanged.
        /// </summary>
        private float _timeSinceLastScore;

        /// <summary>
        /// Counts down while the level is failed or wiped out. The hurry sound plays when it drops
        /// below zero, and only once per level.
        /// </summary>
        private float _timerBetweenHurryMessages = 35f;
        /// <summary>
        /// Minimum gap between floating combo messages. It is counted down on every unpaused tick
        /// and reset to 0.6 each time a message is shown.
        /// </summary>
        private float _timerBetweenComboMessages = 0.6f;

        // we will override the base class as we wish to position score elements responsively
        private Vector2 _scoreOrigin = Vector2.Zero;
        /// <summary>
        /// Set to 1, 1.1 or 1.2 for Low, Medium and High temperature, and used both to draw the
        /// score and to position it.
        /// </summary>
        private float _scoreScale = 1f;
        private Color _scoreColor = Color.Wheat;

        private Color _weaponColor = Color.Wheat;

        private enum HUDButtonColor
        {
            Blue,
            Gold
        }
        private enum HUDButtonState
        {
            Up,
            Down
        }
        #endregion

        #region Level loading fields

        /// <summary>
        /// Title alpha, going from 1 down to 0 once the initial delay has run out.
        /// DrawHUDLevelTitle draws the titles only while it is above zero.
        /// </summary>
        protected float _crossfadeTimer = 1f;
        /// <summary>
        /// Seconds the title stays fully shown before fading. It only counts down once any tutorial
        /// is over.
        /// </summary>
        protected float _crossfadeTimerForInitialDelay = 2f;

        /// <summary>
        /// While the score is Medium or High and nothing has been scored for two seconds, the score
        /// glow is renewed each time this one-second timer runs out.
        /// </summary>
        private float _timerBetweenHUDGlowPulses = 1f;
        private float _timerBetweenTemperatureDrops = TimeBetweenTemperatureDrops; // compared against to decide when to step down to the next temperature

        /// <summary>
        /// Prefix given to texture items that a ground motor carries.
        /// LoadContent_ForegroundPostProcess removes items with this prefix from the foreground
        /// layer, so those items are drawn only by their ground actor.
        /// </summary>
        private const string _tagPrefixIfLinkedToGroundItem = "LinkedToGroundItem_";

        /// <summary>
        /// Saved state being restored. It is non-null only after Resurrect, and the creation checks
        /// and LoadContentResurrection read it.
        /// </summary>
        protected GameplayScreenTombStoneState _tombStoneState;

        #endregion

        #region Chain fields
        // temporary storage used to hold chain list - used for instantiating them because it requires instantiated blocks
        private List<PathItem> _chainListAsPathItem = new List<PathItem>();

        // temporary storage used to hold weld list - used for instantiating them because it requires instantiated blocks
        private List<PathItem> _weldListAsPathItem = new List<PathItem>();

        // List of body lists
        private ChainBodyList _chainListAsBodyList = new ChainBodyList();

        // List of active joints
        private JointList _jointList = new JointList();
        #endregion

        #region Flow control fields

        /// <summary>
        /// Filled with two firework effect types the first time the wipeout payload runs.
        /// </summary>
        private List<ParticleEffectType> _fireworkEffects = new List<ParticleEffectType>(4);

        /// <summary>
        /// Half a second after updates begin, a new random background fade texture is picked, and
        /// only once.
        /// </summary>
        private float _fadeMascotImageTimer = 0.5f;

        private int _failureCollisionAudioRemaining = 2; // used to restrict how often the alarm sounds for colliding with Red blocks (see below)
        /// <summary>
        /// True unless the screen was built by Retry. When false, LoadContent_PrepContentManager
        /// keeps the gameplay content manager loaded instead of unloading it.
        /// </summary>
        private bool _isNewContentManagerRequested;
        #endregion

        /// <summary>
        /// When true, the next Update runs even while the game is paused and then clears the flag.
        /// It starts true so the very first tick always runs, and UpdateForced sets it again.
        /// </summary>
        protected bool _forceASingleTickUpdate = true;
        #region Constructors

        /// <summary>
        /// Parameterless form: level 0 with a fresh content manager.
        /// </summary>
        public GameplayScreen() : this(0)
        {
        }

        /// <summary>
        /// Plays the given level with a fresh content manager. Moving to the next level and the
        /// debug play command use this form.
        /// </summary>
        public GameplayScreen(int levelNaturallyNumbered)
            : this(levelNaturallyNumbered, true)
        {
        }

        /// <summary>
        /// Only records the level number and the content manager choice. The level file is not read
        /// until LoadContent.
        /// </summary>
        public GameplayScreen(int levelNaturallyNumbered, bool isNewContentManagerRequested)
        {
            // just enable the major input gesture types we need
            EnabledGestures = GestureType.Tap |
                              GestureType.Hold |
                              GestureType.FreeDrag |
                              GestureType.Flick |
                              GestureType.Pinch;

            // Both transitions last 0.4 seconds. During them Draw_Transition fades the back buffer
            // by TransitionPosition.
            TransitionOnTime = TimeSpan.FromSeconds(0.4);   
            TransitionOffTime = TimeSpan.FromSeconds(0.4); 

            // Writes the backer directly, so the repository and the title strings are untouched
            // until LoadContent_LevelObject reassigns the number through the setter.
            _currentLevelNumber_Backer = levelNaturallyNumbered;     // 0 means not passed (demo mode)

            _isNewContentManagerRequested = isNewContentManagerRequested;
        }
        #endregion

        #region Loading

        /// <summary>
        /// Runs before LoadContent. It creates the exploder, play timer, timer collections, score
        /// overlay, letter box and the four bottom buttons, and subscribes to the score, combo,
        /// pause and timeout events that Dispose later removes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Starts the level timing event. OnLevelPassed and the failure handlers end it with
            // their own outcome text.
            FlurryEvents.Level_TimerStart(CurrentLevelNumber, "Not Handled", "Not Handled");

            // The debug host service may be absent. The l command is only registered when the host
            // is found, and Dispose only unregisters it when _host is set.
            _host = GerbilPhysicsGame.GameServices.GetService(typeof(PerformanceUtility.GameDebugTools.IDebugCommandHost)) as PerformanceUtility.GameDebugTools.IDebugCommandHost;
            // register new commands
            if (_host != null)
            {
                _host.RegisterCommand("l", "Level gameplay commands (use /? for details)", CommandExecuteLevel);
            }

            // Uses the controlling player when one is set, otherwise player one.
            if (ControllingPlayer.HasValue)
            {
                cz.ActivePlayerIndex = (PlayerIndex)ControllingPlayer;
            }
            else
            {
                cz.ActivePlayerIndex = PlayerIndex.One;
            }

            // playing status makes sure an early fail - the threshold not reached - does not occur before the components of the level are in place
            _levelStatus = LevelStatus.Playing; // playing

            _exploderActor = new Exploder("Exploder", Vector2.Zero, World, this, _screenManager);

            // Clears effects left by a previous screen and resets score and combo, so a retry or a
            // next level starts from zero.
            _screenManager.EffectsManager.DeleteAllEffects();
            _screenManager.EffectsManagerMenus.DeleteAllEffects();
            _screenManager.LevelRepository.SetScoreAbsolute(0);
            _screenManager.LevelRepository.SetComboCounterAbsolute(0);

            // Measures the reset score text so the score HUD is placed before the first draw.
            UpdateScorePosition();

            _playTimer = new PlayTimer("playTimer", Dashboard.HUD_PlayTimerLocation, this, _screenManager);
            _playTimer.Load(null, null, AppearanceType.SimpleFade);
            _playTimer.IsVisible = false; // disable for release; this is a debug feature for now

            // PlayTimer's timeout event is static. Dispose must remove this handler, or the static
            // event keeps the screen reachable and keeps calling it.
            PlayTimer.EventOnLevelTimedOut += OnLevelFailed_TimedOut;

            _timerCollection = new TimerInterpolator.TimerCollection();
            _interpolatorCollection = new TimerInterpolator.InterpolatorCollection();

            // The score and combo events are static on LevelRepository. Dispose removes both
            // handlers.
            GP.LevelRepository.EventOnScoreChanged += OnScoreChanged;
            GP.LevelRepository.EventOnComboChanged += OnComboChanged;

            // Pause and unpause stop and restart fuse audio and disable and re-enable the pause
            // button.
            _screenManager.OnPaused += OnPaused;
            _screenManager.OnUnpaused += OnUnpaused;

            _runOnceOnLevelPassed = false;

            _scoreOverlay = new ScoreOverlay(this);
            _scoreOverlay.Initialize();

            _letterBox = new LetterBox(this);
            _letterBox.Initialize();

            //  button bottom left pause
            GameplayScreenButtonDefinition    buttonDefPause = new GameplayScreenButtonDefinition {
                position = new Vector2(80f, 590f),
                widthMid = 90,
                height = 60,
                gPSButtonColor = GPSButtonColor.Blue,
                message = Localisation.GameplayScreenResource.ButtonSkip, 
                isUsingIcon = true
            };
            // Each button is built from its definition, wired to its press handler, initialised
            // and given up and down textures. Dispose unhooks all four handlers.
            _buttonPause = new GameplayScreenButton(this, buttonDefPause);
            _buttonPause.OnPress += OnButtonPausePressed;
            _buttonPause.Initialize();
            _buttonPause.LoadContent(
                _screenManager.ButtonPauseUp, _screenManager.ButtonPauseDown);

            //  centre bottom next/skip
            GameplayScreenButtonDefinition buttonDefSkip = new GameplayScreenButtonDefinition
            {
                position = GetButtonNextPos(),
                widthMid = 120,
                height = 90,
                gPSButtonColor = GPSButtonColor.Blue,
                message = Localisation.GameplayScreenResource.ButtonSkip,
                isUsingIcon = true
            };
            // Placed at the Next position here. OnLevelPassed and LevelFailedCommon move it to the
            // skip position and set its label.
            _buttonSkip = new GameplayScreenButton(this, buttonDefSkip);
            _buttonSkip.OnPress += OnButtonSkipPressed;
            _buttonSkip.Initialize();
            _buttonSkip.LoadContent(
                _screenManager.ButtonSkipNextUp, _screenManager.ButtonSkipNextDown);

            // button bottom right Retry level
            GameplayScreenButtonDefinition buttonDefRetry =     new GameplayScreenButtonDefinition
            {
                position = GetButtonRetryPos(),
                widthMid = 120,
                height = 90,
                gPSButtonColor = GPSButtonColor.Blue,
                message = Localisation.GameplayScreenResource.ButtonRetry,
                isUsingIcon = true
            };
            // Retry reloads the same level while keeping the gameplay content manager.
            _buttonRetry = new GameplayScreenButton(this, buttonDefRetry);
            _buttonRetry.OnPress += OnButtonRetryPressed;
            _buttonRetry.Initialize();
            _buttonRetry.LoadContent(
                _screenManager.ButtonRetryUp, _screenManager.ButtonRetryDown);

            // button bottom right Level Select
            GameplayScreenButtonDefinition buttonDefLevelSelect = new GameplayScreenButtonDefinition
            {
                position =  GetButtonLevelSelectPos(),
                widthMid = 120,
                height = 90,
                gPSButtonColor = GPSButtonColor.Blue,
                message = Localisation.GameplayScreenResource.ButtonLevelSelect,
                isUsingIcon = true
            };
            // Level Select leaves for the levels menu over the main menu and background screens.
            _buttonLevelSelect = new GameplayScreenButton(this, buttonDefLevelSelect);
            _buttonLevelSelect.OnPress += OnButtonLevelSelectPressed;
            _buttonLevelSelect.Initialize();
            _buttonLevelSelect.LoadContent(_screenManager.ButtonLevelSelectUp, _screenManager.ButtonLevelSelectDown);

            // Soldavan quit button loading
            ButtonTopCornerQuit = _screenManager.ContentManager.Load<Texture2D>(@"Textures\MenusKidz\ExitButton");
            ButtonTopCornerQuitPressed = _screenManager.ContentManager.Load<Texture2D>(@"Textures\MenusKidz\ExitButton_Pressed");

            //  button top right, Soldavan
            GameplayScreenButtonDefinition buttonDefSoldavan = new GameplayScreenButtonDefinition
            {
                position = new Vector2(1058f, 68f),
                widthMid = 65,
                height =   65,
                message = "Soldavan",
                isUsingIcon = true
            };
        }

        #region Event handlers

        /// <summary>
        /// Opens the pause menu titled with the numbered level name.
        /// </summary>
        private void OnButtonPausePressed(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new PauseMenuScreen(CurrentLevelTitleWithNumber, PauseMenuScreenType.GameplayScreen), PlayerIndex.One);
        }

        private void OnButtonSkipPressed(object sender, EventArgs e)
        {
            LevelChange_MoveToNext();
        }

        private void OnButtonRetryPressed(object sender, EventArgs e)
        {
            LevelChange_Retry();
        }

        private void OnButtonLevelSelectPressed(object sender, EventArgs e)
        {
            LevelChange_LevelSelect();
        }

        private void OnButtonSoldavanPressed(object sender, EventArgs e)
        {
            this.OnForceQuitSelected(PlayerIndex.One);
        }

        /// <summary>
        /// A joint will break when the crash meets or exceeds the break force
        /// </summary>
        /// <param name="joint">Joint.</param>
        /// <param name="breakValue">Break value.</param>
        public void OnJointBroken(FarseerPhysics.Dynamics.Joints.Joint joint, float breakValue)
        {
            // Chain, weld and pin joints carry their tag string as UserData. Removing the tag from
            // _jointList means the tombstone leaves it out, so a resurrected level does not
            // recreate the broken joint. Joints without a string tag are ignored.
            string jointTag = joint.UserData as string;

            if (jointTag != null)
            {
                _jointList.Remove(jointTag);
            }
        }

        /// <summary>
        /// Logs the tag of the actor owning a broken joint
        /// </summary>
        /// <param name="j">Joint.</param>
        /// <param name="f">Break value.</param>
        private void OnJointBroken_Debug(FarseerPhysics.Dynamics.Joints.Joint j, float f)
        {
            string jointTag;

            Actor actor = j.BodyA.UserData as Actor; // body will have set its own user data to its parent actor, could be null
            if (actor == null)
            {
                actor = j.BodyB.UserData as Actor;
            }

            if (actor != null)
            {
                jointTag = actor.TagName;
            }
            else
            {
                jointTag = "No tag found on either body";
            }

            // Logs the tag of whichever body's actor was found, or a placeholder text when neither
            // body has one.
            Logging.WriteLine("Joint broke: tag {0} float value {1}", jointTag, f);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion

        /// <summary>
        /// Returns to the main menu over a background screen.
        /// </summary>
        private void ConfirmGameCompleteAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, null, new BackgroundScreen(), new MainMenuScreen());
        }

        #endregion

        #region HUD event handlers

        /// <summary>
        /// Combo below 3 counts as Low, 3 to 5 as Medium, 6 or more as High. Each tier emits its
        /// own particle effect 35 to the right of the score and sets colour and scale before the
        /// score is re-measured and its glow renewed. The idle temperature countdown restarts
        /// because the time since the last score is reset.
        /// </summary>
        private void OnScoreChanged(object sender, EventArgs e)
        {
            _timeSinceLastScore = 0;

            // Captured before the tier changes, so a rise can be detected below.
            ScoreTemperature oldScoreTemperature = _scoreTemperature;
            Vector2 starOffset = new Vector2(35f, 0f);
            if (_screenManager.LevelRepository.ComboCounter < 3)
            {
                _screenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.HUD_Stars_01, _HUD_ScorePosition + starOffset);

                UpdateScoreColorScaleAndTemperature(ScoreTemperature.Low);
            }
            else if (_screenManager.LevelRepository.ComboCounter < 6)
            {
                _screenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.HUD_Blend_01, _HUD_ScorePosition + starOffset);

                UpdateScoreColorScaleAndTemperature(ScoreTemperature.Medium);
            }
            else
            {
                _screenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.HUD_Hearts_01, _HUD_ScorePosition + starOffset);

                UpdateScoreColorScaleAndTemperature(ScoreTemperature.High);
            }

            // Re-measured after the scale change, because the right-aligned X depends on text
            // width times scale.
            UpdateScorePosition();

            CreateHUDGlowEffectScore();


            // A sound plays only when the tier rises. Staying level or dropping plays nothing, and
            // Low has no sound. Example: going from Low straight to High plays the High sound.
            if (_scoreTemperature > oldScoreTemperature)
            {
                if (_scoreTemperature == ScoreTemperature.Medium)
                {
                    _screenManager.AudioManager.PlaySound(Audio.SoundItemID.ScoreTemperatureMedium, 1.0f, 0, 0);
                }
                else if (_scoreTemperature == ScoreTemperature.High)
                {
                    _screenManager.AudioManager.PlaySound(Audio.SoundItemID.ScoreTemperatureHigh, 1.0f, 0, 0);
                }
            }

        }

        /// <summary>
        /// Maps Low, Medium and High to scale 1, 1.1 and 1.2 with their dashboard colours. Any
        /// other value returns without changing anything. It does not re-measure the score
        /// position, so callers that change size call UpdateScorePosition afterwards.
        /// </summary>
        private void UpdateScoreColorScaleAndTemperature(ScoreTemperature newScoreTemperature)
        {
            switch (newScoreTemperature)
            {
                case ScoreTemperature.Low:
                    _scoreColor = Dashboard.HUD_ScoreColorComboLow;
                    _scoreTemperature = ScoreTemperature.Low;
                    _scoreScale = 1f;
                    break;
                case ScoreTemperature.Medium:
                    _scoreColor = Dashboard.HUD_ScoreColorComboMed;
                    _scoreTemperature = ScoreTemperature.Medium;
                    _scoreScale = 1.1f;
                    break;
                case ScoreTemperature.High:
                    _scoreColor = Dashboard.HUD_ScoreColorComboHigh;
                    _scoreTemperature = ScoreTemperature.High;
                    _scoreScale = 1.2f;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Replaces the score glow. The upward offset of half the scaled text height matches the
        /// half-height origin used when the score is drawn, so glow and text line up. Example: text
        /// height 40 at scale 1.2 lifts the glow by 24.
        /// </summary>
        private void CreateHUDGlowEffectScore()
        {
            _screenManager.EffectsManager.DeleteEffect_Text(_handleScoreGlowEffect);

            Vector2 offsetProvidingGrowTowardsXCenter = new Vector2(0f, -(_scoreStringDimensions.Y / 2f) * _scoreScale);

            _handleScoreGlowEffect = _screenManager.EffectsManager.CreateTextEffect_GlowHUD(_HUD_ScorePosition + offsetProvidingGrowTowardsXCenter, _screenManager.LevelRepository.ScoreString, _scoreColor, _scoreScale);
        }

        /// <summary>
        /// Chooses size, placement, colour and one of two random celebratory texts by the same 3
        /// and 6 combo thresholds the score uses, then rebuilds the combo count glow. The floating
        /// celebratory text is rate-limited, the count glow is not.
        /// </summary>
        private void OnComboChanged(object sender, EventArgs e)
        {
            // Positions are shifted by the top-right push vector, like the score.
            Vector2 locationOfCombo = new Vector2(890f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.X, 125f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.Y);

            float scaleOfCombo = 0.7f;
            Vector2 locationOfCelebratoryComboText = new Vector2(860f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.X, 145f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.Y);
            string celebratoryComboText = Localisation.GameplayScreenResource.ComboMedium_UpperText01;
            float comboTextSize01 = 0.4f;
            float comboTextSize02 = 0.3f;
            Color comboTextColor = Dashboard.HUD_ComboColorNumber;

            if (_screenManager.LevelRepository.ComboCounter < 3)
            {
                scaleOfCombo = 0.7f;
            }
            else if (_screenManager.LevelRepository.ComboCounter < 6)
            {
                scaleOfCombo = 0.75f;

                locationOfCelebratoryComboText = new Vector2(860f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.X, 145f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.Y);
                if (GP.Helpers.RandomHelper.NextBool())
                {
                    celebratoryComboText = Localisation.GameplayScreenResource.ComboMedium_UpperText01;
                }
                else
                {
                    celebratoryComboText = Localisation.GameplayScreenResource.ComboMedium_UpperText02;
                }
                comboTextSize01 = 0.5f;
                comboTextSize02 = 0.4f;
                comboTextColor = Dashboard.HUD_ComboColorTextMed;

            }
            else
            {
                scaleOfCombo = 0.8f;

                locationOfCelebratoryComboText = new Vector2(830f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.X, 145f + GerbilPhysicsGame.PushVectorToGetTopRightMovement.Y);
                if (GP.Helpers.RandomHelper.NextBool())
                {
                    celebratoryComboText = Localisation.GameplayScreenResource.ComboHigh_UpperText01;
                }
                else
                {
                    celebratoryComboText = Localisation.GameplayScreenResource.ComboHigh_UpperText02;
                }
                comboTextSize01 = 0.55f;
                comboTextSize02 = 0.45f;
                comboTextColor = Dashboard.HUD_ComboColorTextHigh;
            }

            // A floating message needs a combo of at least 3 and 0.6 seconds since the last one.
            // The timer is decremented in Update_TimersAndInterpolators.
            if (_timerBetweenComboMessages < 0 && _screenManager.LevelRepository.ComboCounter >= 3)
            {
                _timerBetweenComboMessages = 0.6f;

                _screenManager.EffectsManager.CreateTextEffect_FloatingHUD(locationOfCelebratoryComboText, celebratoryComboText, comboTextColor, comboTextSize01, comboTextSize02);
            }

            // The count glow is redrawn on every combo change, including resets to zero when a
            // weapon is used.
            _screenManager.EffectsManager.DeleteEffect_Text(_handleComboGlowEffect);

            _handleComboGlowEffect =
                _screenManager.EffectsManager.CreateTextEffect_GlowHUD(locationOfCombo,
                _screenManager.LevelRepository.ComboCounterString,
                comboTextColor,
                scaleOfCombo);

        }

        #endregion

        #region Screen event handlers

        /// <summary>
        /// Disables the pause button and silences the fuse of every burning bomb while paused.
        /// OnUnpaused reverses both.
        /// </summary>
        private void OnPaused(object sender, EventArgs e)
        {
            // pause touch input and the fuse audio

            _buttonPause.IsActive = false;

            foreach (Bomb bomb in _bombsBurning)
            {
                bomb.StopFuseAudio();
            }
        }

        private void OnUnpaused(object sender, EventArgs e)
        {
            // resume touch input and the fuse audio

            _buttonPause.IsActive = true;

            foreach (Bomb bomb in _bombsBurning)
            {
                bomb.StartFuseAudio();
            }
        }

        /// <summary>
        /// Exits the whole game rather than returning to a menu.
        /// </summary>
        protected void OnForceQuitSelected(PlayerIndex playerIndex)
        {
            this.ScreenManager.Game.Exit();
        }

        #endregion

        /// <summary>
        /// When disabled, HandlePlayerInput stops right after the base handler, so neither buttons
        /// nor weapons react.
        /// </summary>
        public void SetPlayerInput(bool isEnabled)
        {
            _isPlayerInputEnabled = isEnabled;
        }

        #region Input

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        protected override bool HandlePlayerInput(InputState input, PlayerIndex playerIndex, GameTime gameTime)
        {
            // Runs first, so the base input handling happens even while gameplay input is disabled
            // or the screen is still transitioning on. The stages after it are the enable and
            // transition gates, the four buttons, the pass or fail gate, HUD taps, then world
            // taps; every return is true.
            HandlePlayerInput_Base(input, playerIndex, gameTime);

            if (!_isPlayerInputEnabled)
            {
                return true; ;
            }

            if (this.ScreenState == ScreenState.TransitionOn)
            {
                return true; // still transitioning on
            }

            // Kept for the debug tapn and tapr commands.
            _inputState = input;

            float elapsedGameTimeInSeconds;
            elapsedGameTimeInSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A button that handles the input ends processing, so a tap on a button never also
            // fires a weapon. The order is skip, pause, retry, level select.
            if (_buttonSkip.HandleInput(input))
            {
                return true;
            }

            if (_buttonPause.HandleInput(input))
            {
                return true;
            }

            if (_buttonRetry.HandleInput(input))
            {
                return true;
            }

            if (_buttonLevelSelect.HandleInput(input))
            {
                return true;
            }

            // After a pass or a fail only the buttons above react; weapon selection and use stop.
            if (_levelStatus == LevelStatus.Passed || _levelStatus == LevelStatus.Failed)
            {
                return true;
            }

            // only selects weapons in UI space
            Vector2 tapPosition = Vector2.Zero;
            // HUD taps are tested first. When one hits an enabled weapon slot or the undo button,
            // the method returns; otherwise the same tap falls through to the world weapon code
            // below.
            if (input.IsGameTap(out tapPosition))
            {
                // The bomb sprite converts the tap for all three slots, since they share the HUD
                // coordinate space.
                Vector2 tapPositionHUD = _spriteBomb.ToHUDPositionFromScreen(tapPosition);

                if (_bombsEnabled)
                {
                    if (_spriteBomb.TouchRectangleHUD.Contains(tapPositionHUD))
                    {
                        SetWeaponSelectedOnHUD(WeaponType.Bomb, false);
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuSelect, 0.3f, 0, _spriteBomb.PositionPanForAudio);

                        return true;
                    }
                }

                if (_explodersEnabled)
                {
                    if (_spriteExploder.TouchRectangleHUD.Contains(tapPositionHUD))
                    {
                        SetWeaponSelectedOnHUD(WeaponType.Exploder, false);
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuSelect, 0.3f, 0, _spriteExploder.PositionPanForAudio);

                        return true;
                    }
                }

                if (_disintsEnabled)
                {
                    if (_spriteDisint.TouchRectangleHUD.Contains(tapPositionHUD))
                    {
                        SetWeaponSelectedOnHUD(WeaponType.Disint, false);
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuSelect, 0.3f, 0, _spriteDisint.PositionPanForAudio);

                        return true;
                    }
                }

                // Undo button "burning bomb count > 0 "
                if (_spriteBombUndo.TouchRectangleHUD.Contains(tapPositionHUD))
                {
                    // Undo refunds every burning bomb. The newest goes back through AddPickupItem,
                    // which also shows the glow and sparks; every other bomb adds one to the count
                    // and has its fuse silenced, and the list is then emptied. Example: three
                    // bombs burning with none left gives a count of 3.
                    if (_bombsBurning.Count > 0)
                    {
                        int index = _bombsBurning.Count - 1;
                        Bomb bomb = _bombsBurning[index];
                        bomb.StopFuseAudio();

                        // undo tap visual cue
                        AddPickupItem(PickupType.Bomb);
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BombUndo, 1.0f, 0, bomb.PositionPanForAudio);


                        _spriteBombUndoTapped.Timer = 0.25f; // v short life
                        _spriteBombUndoTapped.SetFade(0.0f);
                        _spriteBombUndoTapped.IsVisible = true;

                        // Removed before the loop so the newest bomb is not refunded twice.
                        _bombsBurning.RemoveAt(index);

                        // replace and clean up bombs
                        foreach (Bomb b in _bombsBurning)
                        {
                            _bombsLeft++;
                            b.StopFuseAudio();
                        }
                        _bombsBurning.Clear();
                    }

                    // The undo area consumes the tap even when no bomb is burning, so a tap there
                    // never places a bomb.
                    return true;

                }

            }

            // tapping map creates bomb or depending on selected weapon type only position map selecitons
            if (_bombsEnabled && _weaponSelectedType == WeaponType.Bomb)
            {
                // find the tap position
                Vector2 tapPositionForBombing = Vector2.Zero;
                // Placing a bomb only records usage. Physics, the play timer and the combo reset
                // start when the bomb goes off in OnBomb_Timeout.
                if (input.IsGameTap(out tapPositionForBombing))
                {
                    Vector2 worldPosition = _spriteBomb.ToWorldPositionFromScreen(tapPositionForBombing);

                    if (_bombsLeft > 0)
                    {
                        UpdateWeaponUsageTimeAndCount(gameTime);

                        // The world position's string is used as the bomb's tag name. The 3 second
                        // fuse equals _bombFuseLength, which bombs rebuilt from a tombstone use.
                        Bomb bomb = new Bomb(worldPosition.ToString(), worldPosition, 3f, // fuse length in seconds
                                             World, this, ScreenManager); // World, GameplayScreen, screen manager
                        bomb.Load(Dashboard.DimsTexturesGameBomb, _screenManager.BombTextureCountdown02, _screenManager.BombTextureCountdown01, _screenManager.BombTextureCountdown00);
                        bomb.OnTimeout += OnBomb_Timeout;
                        _bombsBurning.Add(bomb);

                        // The setter rebuilds the count text and its right-aligned position.
                        _bombsLeft--;

                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BombPlace, 0.6f, 0, bomb.PositionPanForAudio);
                    }
                    else
                    {
                        // With no bombs left, an error sound plays, panned to the tap's world
                        // position.
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuError, 1.0f, 0, cz.ToAudioPositionFromWorld(worldPosition));
                    }
                }
            }

            if (_explodersEnabled && _weaponSelectedType == WeaponType.Exploder)
            {
                // find the tap position
                Vector2 tapPositionForExploding = Vector2.Zero;
                if (input.IsGameTap(out tapPositionForExploding))
                {
                    Vector2 worldPosition = _spriteBomb.ToWorldPositionFromScreen(tapPositionForExploding);

                    if (_explodersLeft > 0)
                    {
                        // An exploder takes effect at once, so physics, the play timer and the
                        // combo reset start here, before the explosion.
                        ActivatePhysicsAndTimerAndResetComboCounter();

                        UpdateWeaponUsageTimeAndCount(gameTime);

                        _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.WeaponsUsedExploderCount, 1);
                        _exploderActor.Explode(worldPosition);
                        _explodersLeft--;
                        _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Exploder_01, worldPosition);
                    }
                    else
                    {
                        _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuError, 1.0f, 0, cz.ToAudioPositionFromWorld(worldPosition));
                    }
                }

            }

            if (_disintsEnabled && _weaponSelectedType == WeaponType.Disint)
            {
                // find the tap position
                Vector2 tapPositionForDisinting = Vector2.Zero;
                if (input.IsGameTap(out tapPositionForDisinting))
                {
                    Vector2 worldPosition = _spriteBomb.ToWorldPositionFromScreen(tapPositionForDisinting);

                    // TestPoint takes simulation units. When no fixture lies under the tap,
                    // nothing happens, not even the error sound, and no charge is used.
                    FarseerPhysics.Dynamics.Fixture fixture = World.TestPoint(ConvertUnits.ToSimUnits(worldPosition));
                    if (fixture != null)
                    {
                        if (_disintsLeft > 0)
                        {
                            Actor actor = fixture.Body.UserData as Actor;

                            // Only actors marked IsDisintegratable can be removed. A fixture
                            // without an actor, or a protected actor, plays the error sound
                            // without using a charge.
                            if (actor != null && actor.IsDisintegratable)
                            {
                                ActivatePhysicsAndTimerAndResetComboCounter();

                                UpdateWeaponUsageTimeAndCount(gameTime);

                                _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.WeaponsUsedDistintegratorCount, 1);

                                actor.IsActive = false; // will mean that it will get removed at next update

                                // audio
                                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.Disintegrate, 1.0f, 0, actor.PositionPanForAudio);
                                _disintsLeft--;

                                // particles
                                _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Disintegrator_02, actor.Position);

                                // keyfigure
                                if (actor.IsFailureBlock)
                                {
                                    _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.RedGerbilsDisintegratedCount, 1);
                                }

                                // ensure all actors in vicinity are now awake in physics sim world
                                FarseerPhysics.Collision.AABB aABB;
                                // The first fixture's bounding box is widened to 3.2 times its
                                // extents around the same centre, so sleeping bodies that rested
                                // on the removed actor start moving. Example: extents 0.5 by 0.25
                                // become 1.6 by 0.8.
                                aABB = new FarseerPhysics.Collision.AABB();
                                actor.Body.FixtureList[0].GetAABB(out aABB, 0);

                                FarseerPhysics.Collision.AABB aabbToWaken = new FarseerPhysics.Collision.AABB(aABB.Center, aABB.Extents.X * 3.2f, aABB.Extents.Y * 3.2f);

                                WakenBodiesInAABB(ref aabbToWaken);


                            }
                            else
                            {
                                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuError, 1.0f, 0, cz.ToAudioPositionFromWorld(worldPosition));
                            }
                        }
                        else
                        {
                            _screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuError, 1.0f, 0, cz.ToAudioPositionFromWorld(worldPosition));
                        }

                    }

                }
            }


            return true; // lets the base input propogate
        }

        /// <summary>
        /// Saves level status, then refuses to move on for trial mode past level 11, past the last
        /// level, or into a locked level. The last two refusals open a message box whose accept
        /// leads to the levels menu. Otherwise it exits and loads the next level with a fresh
        /// content manager.
        /// </summary>
        private void LevelChange_MoveToNext()
        {
            int nextLevel = _currentLevelNumber + 1;

            this.ScreenManager.LevelRepository.CheckLevelStatusAndSave();

            // Example: in trial mode, moving on from level 11 to level 12 shows the upsell popup
            // and stays on this screen.
            if (this.ScreenManager.GamerManager.IsTrialMode && nextLevel > 11)
            {
                // call popup for full game
                this.ScreenManager.GamerManager.TrialModeExpiredPopupUpsellDisplay(PlayerIndex.One);

                return;
            }

            // LevelCount is the highest level number, so going past it shows the end-of-game box
            // instead.
            if (nextLevel > this.ScreenManager.LevelRepository.LevelCount)
            {
                string message = "You are a Gerbil Wizard. We at Alvevan Games salute you and hope you enjoyed playing!";
                // Accepting the box goes to the levels menu through OnMilestoneMessageBoxAccepted.
                MessageBoxVictoryScreen okCancelMsgBox = new MessageBoxVictoryScreen(Localisation.GameplayScreenResource.MessageBox_GameCompleteTitle, message, MessageBoxButtons.OKCancel);
                okCancelMsgBox.Accepted += OnMilestoneMessageBoxAccepted;
                this.ScreenManager.AddScreen(okCancelMsgBox, PlayerIndex.One);
                return; // cannot go to next level - doesnt exist
            }

            // Locked levels stay on this screen until the box is accepted.
            if (this.ScreenManager.LevelRepository.GetLevelOpenStatus(nextLevel) == LevelOpenStatus.Locked)
            {
                MessageBoxScreen okCancelMsgBox = new MessageBoxScreen(Localisation.GameplayScreenResource.MessageBox_PanelLocked, MessageBoxButtons.OKCancel, 580);
                okCancelMsgBox.Accepted += OnMilestoneMessageBoxAccepted;
                this.ScreenManager.AddScreen(okCancelMsgBox, PlayerIndex.One);
                return;
            }

            ExitScreen();
            // Exits first, then queues the next level screen behind a loading screen.
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, PlayerIndex.One, new GameplayScreen(nextLevel));
        }

        /// <summary>
        /// Reloads the same level and passes false, so LoadContent_PrepContentManager keeps
        /// ContentManagerGameplay loaded and the level's content is not fetched again.
        /// </summary>
        private void LevelChange_Retry()
        {
            this.ScreenManager.LevelRepository.CheckLevelStatusAndSave();

            ExitScreen();
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, PlayerIndex.One, new GameplayScreen(_currentLevelNumber, false));

        }

        /// <summary>
        /// Saves status and leaves for the levels menu over the main menu and background screens.
        /// </summary>
        private void LevelChange_LevelSelect()
        {
            this.ScreenManager.LevelRepository.CheckLevelStatusAndSave();

            ExitScreen();
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, null, new BackgroundScreen(), new MainMenuScreen(), new LevelsMenuScreen());
        }
        
        protected bool HandlePlayerInput_Base(InputState input, PlayerIndex playerIndex, GameTime gameTime)
        {
            return base.HandlePlayerInput(input, playerIndex, gameTime);
        }

        /// <summary>
        /// Selects a weapon for world taps and updates the HUD. A selected bomb or exploder grows
        /// to 1.1 and the disintegrator to 1.2, while the other two shrink to 0.9. The chosen
        /// sprite's fade is reset to 0 and it is made visible. With afterTombStone true, all three
        /// fades are set to 1 at the end.
        /// </summary>
        private void SetWeaponSelectedOnHUD(WeaponType weaponType, bool afterTombStone)
        {
            _weaponSelectedType = weaponType;

            SetWeaponSelectedSprite();

            float DefaultScale = 0.9f;
            float SelectedScale = 1.1f;

            switch (weaponType)
            {
                case WeaponType.Bomb:
                    _spriteBomb.SetFade(0);
                    _spriteBomb.SetMaxScale(SelectedScale);
                    _spriteBomb.IsVisible = true;


                    _spriteExploder.SetMaxScale(DefaultScale);
                    _spriteDisint.SetMaxScale(DefaultScale);
                    break;

                case WeaponType.Disint:
                    _spriteDisint.SetFade(0);
                    _spriteDisint.SetMaxScale(SelectedScale + 0.1f);
                    _spriteDisint.IsVisible = true;

                    _spriteBomb.SetMaxScale(DefaultScale);
                    _spriteExploder.SetMaxScale(DefaultScale);
                    break;

                case WeaponType.Exploder:
                    _spriteExploder.SetFade(0);
                    _spriteExploder.SetMaxScale(SelectedScale);
                    _spriteExploder.IsVisible = true;

                    _spriteBomb.SetMaxScale(DefaultScale);
                    _spriteDisint.SetMaxScale(DefaultScale);
                    break;

                default:
                    break;
            }

            if (afterTombStone)
            {
                // avoid relaunching the intro animation
                _spriteBomb.SetFade(1f);
                _spriteDisint.SetFade(1f);
                _spriteExploder.SetFade(1f);
            }
        }

        /// <summary>
        /// Leaves _weaponSelectedSprite unchanged for any other WeaponType value.
        /// </summary>
        private void SetWeaponSelectedSprite()
        {
            if (_weaponSelectedType == WeaponType.Exploder)
            {
                _weaponSelectedSprite = _spriteExploder;
            }
            else if (_weaponSelectedType == WeaponType.Bomb)
            {
                _weaponSelectedSprite = _spriteBomb;
            }
            else if (_weaponSelectedType == WeaponType.Disint)
            {
                _weaponSelectedSprite = _spriteDisint;
            }

        }

        #endregion

        #region Message Accepted event handlers

        /// <summary>
        /// Both message box accepts leave for the levels menu over the main menu and background.
        /// </summary>
        private void OnMilestoneMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, null, new BackgroundScreen(), new MainMenuScreen(), new LevelsMenuScreen()); ;
        }

        private void OnLastLevelOnPanelIsLockedMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
            LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, null, new BackgroundScreen(), new MainMenuScreen(), new LevelsMenuScreen()); ;
        }

        #endregion
        #region Effects support

        /// <summary>
        /// Wakes every body whose fixture overlaps the box. Returning true from the callback keeps
        /// the query going over all overlapping fixtures.
        /// </summary>
        private void WakenBodiesInAABB(ref FarseerPhysics.Collision.AABB aabbToWaken)
        {
            World.QueryAABB(fixture =>
            {
                fixture.Body.Awake = true;
                return true;
            }, ref aabbToWaken);
        }

        /// <summary>
        /// Adds one to the weapon count, which makes the setter rebuild its text, replaces the glow
        /// on the count text, sparks near the slot, and resets the icon fade. Bomb undo uses it
        /// too. Any other pickup type changes nothing.
        /// </summary>
        public void AddPickupItem(PickupType pickupType)
        {
            // Spark position relative to each HUD slot, 22 to the left and 27 down.
            Vector2 starOffset = new Vector2(-22f, 27.0f);

            switch (pickupType)
            {
                case PickupType.Bomb:
                    _bombsLeft++;

                    _screenManager.EffectsManager.DeleteEffect_Text(_handleBombGlowEffect);
                    _handleBombGlowEffect = _screenManager.EffectsManager.CreateTextEffect_GlowHUD(_bombsLeftStringDrawPosition, _bombsLeftString, Color.Wheat);

                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.ScoreSparks_NoCamera_01, _HUD_BombPosition + starOffset);

                    _spriteBomb.SetFade(0);
                    _spriteBomb.IsVisible = true;
                    break;

                case PickupType.Exploder:
                    _explodersLeft++;

                    _screenManager.EffectsManager.DeleteEffect_Text(_handleExploderGlowEffect);
                    _handleExploderGlowEffect = _screenManager.EffectsManager.CreateTextEffect_GlowHUD(_explodersLeftStringDrawPosition, _explodersLeftString, Color.Wheat);

                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.ScoreSparks_NoCamera_01, _HUD_ExploderPosition + starOffset);
                    _spriteExploder.SetFade(0);
                    _spriteExploder.IsVisible = true;
                    break;

                case PickupType.Disintegrator:
                    _disintsLeft++;

                    _screenManager.EffectsManager.DeleteEffect_Text(_handleDisintGlowEffect);
                    _handleDisintGlowEffect = _screenManager.EffectsManager.CreateTextEffect_GlowHUD(_disintsLeftStringDrawPosition, _disintsLeftString, Color.Wheat);

                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.ScoreSparks_NoCamera_01, _HUD_DisintPosition + starOffset);

                    _spriteDisint.SetFade(0);
                    _spriteDisint.IsVisible = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Enables physics on the first weapon effect for levels frozen at startup, sets the play
        /// timer running, and resets the combo, so each weapon use starts a fresh combo.
        /// </summary>
        private void ActivatePhysicsAndTimerAndResetComboCounter()
        {
            if (World.Enabled != true)
            {
                World.Enabled = true;
            }
            _playTimer.IsRunning = true;

            _screenManager.LevelRepository.SetComboCounterAbsolute(0);
        }

        #endregion

        #region Bomb explosion handling

        /// <summary>
        /// Starts physics and the timer if needed, counts the bomb for awards, unsubscribes, and
        /// drops the bomb from the burning list, which ends its updates, drawing and tombstoning.
        /// This runs from inside Update, which is safe because that loop walks the list backwards.
        /// </summary>
        private void OnBomb_Timeout(Bomb sender, Vector2 position)
        {
            ActivatePhysicsAndTimerAndResetComboCounter();

            _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.WeaponsUsedBombCount, 1);

            sender.OnTimeout -= OnBomb_Timeout;
            _bombsBurning.Remove(sender);

            // bomb flash timer
            _bombFlashTimer = 0.52f;

            CreateExplosionAnimation(sender);
        }

        /// <summary>
        /// Unused weapons score 50 per disintegrator, 20 per bomb and 10 per exploder. Example: one
        /// disintegrator and two bombs give 50 plus 40, so 90 is added, with a floating text at
        /// each of the two slots. A total of zero or less returns before any text or sound.
        /// </summary>
        private void AwardLeftoverScores()
        {
            // score for unused weapons
            int disintScore = _disintsLeft * 50;
            int bombScore = _bombsLeft * 20;
            int explodersScore = _explodersLeft * 10;

            int totalLeftOverScore = disintScore + bombScore + explodersScore;
            if (totalLeftOverScore <= 0)
            {
                return;
            }

            this.ScreenManager.LevelRepository.SetScoreDelta(disintScore + bombScore + explodersScore);

            if (disintScore > 0)
            {
                CreateTextEffectLeftoverScore(_HUD_DisintPosition, disintScore);
            }

            if (bombScore > 0)
            {
                CreateTextEffectLeftoverScore(_HUD_BombPosition, bombScore);
            }

            if (explodersScore > 0)
            {
                CreateTextEffectLeftoverScore(_HUD_ExploderPosition, explodersScore);
            }

            _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockScoreHighCombo, 1f, 0f, 0f);
        }

        /// <summary>
        /// Floats a "+value" text starting 128 right of and 34 below the slot, drifting right and
        /// slightly up for 2 seconds in HUD space and growing from scale 1 to 1.1.
        /// </summary>
        private void CreateTextEffectLeftoverScore(Vector2 position, int value)
        {
            _screenManager.EffectsManager.CreateTextEffect(new TextEffectDefinition
            {
                StartPosition = new Vector2(position.X + 128, position.Y + 34f),
                Direction = new Vector2(1f, -0.06f),
                Speed = 14f,
                Text = "+" + value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Life = 2f,
                StartScale = 1f,
                EndScale = 1.1f,
                Color = _weaponColor,
                IsUsingWorldCamera = false,
                IsUsingShadow = false
            });
        }

        #endregion

        #region Level pass and fail handlers

        /// <summary>
        /// Ignored after a failure or after an earlier pass. Sets Passed, stops the timer, adds
        /// 1000 for a wipeout, awards leftovers, saves the level as completed, records award
        /// figures, then shows Next, Retry and Level Select and disables pause.
        /// </summary>
        private void OnLevelPassed(object sender, ThresholdEventArgs e)
        {
            if (_levelStatus == LevelStatus.Failed)
            {
                return;
            }

            if (_runOnceOnLevelPassed)
            {
                return; // already handled
            }

            _levelStatus = LevelStatus.Passed;

            _playTimer.IsRunning = false;

            _runOnceOnLevelPassed = true;

            string  gamePlayFeatures = null;
            string wipeoutReason = null;

            // Any of the three flags makes a wipeout. When several are set, the recorded reason
            // prefers single item, then fast deploy, then high speed.
            if (e.IsCool || e.IsSingle || e.IsFast)
            {
                _levelStatusWipeout = true;

                // wipeout bonus score
                this.ScreenManager.LevelRepository.SetScoreDelta(1000);

                // track what made it happen
                if (e.IsSingle)
                {
                    _levelStatusWipeoutReason = LevelStatusWipeoutReason.SingleItem;
                    wipeoutReason = "Single Item Used";
                }
                else if (e.IsFast)
                {
                    _levelStatusWipeoutReason = LevelStatusWipeoutReason.FastDeploy;
                    wipeoutReason = "Fast Deploy";
                }
                else if (e.IsCool)
                {
                    _levelStatusWipeoutReason = LevelStatusWipeoutReason.HighSpeed;
                    wipeoutReason = "High Speed";
                }


            }

            // Leftovers are awarded before the snapshot and the save, so the saved score includes
            // them and any wipeout bonus.
            AwardLeftoverScores();
            _scoreOverlay.SnapshotScoresBefore();

            // Stores the completed level with its score and wipeout flag; the returned feature
            // string goes to the timing-end analytics event.
            gamePlayFeatures = this.ScreenManager.LevelRepository.SetLevelRepositoryValuesAndSave(this._currentLevelNumber, LevelOpenStatus.Completed, _levelStatusWipeout, _screenManager.LevelRepository.Score, PlayerIndex.One);

            // remember for next award queries
            string levelName = _screenManager.LevelRepository.GetLevelNameInternal(this._currentLevelNumber);
            // Level name and play time are kept for later award queries.
            _screenManager.AwardRepository.SetKeyFigureLevelName(KeyFigureID.LevelCompletedName, levelName);
            _screenManager.AwardRepository.SetKeyFigureTimerAbsolute(KeyFigureID.LevelCompletedTimer, _playTimer.PlayTimeFullPrecision);


            _screenManager.LevelRepository.CheckLevelStatusAndSave();

            _scoreOverlay.SnaphotScoresAfter();

            // The overlay is triggered with 2.5 for a wipeout and 0.9 otherwise. The letter box
            // switches on the same way in both cases.
            if (_levelStatusWipeout)
            {
                _scoreOverlay.Trigger(2.5f);
                _letterBox.SetStateOn(0.01f);
            }
            else
            {
                _scoreOverlay.Trigger(0.9f);
                _letterBox.SetStateOn(0.01f);
            }

            _buttonPause.IsActive = false;

            // The skip button now reads Next and moves to the skip position.
            _buttonSkip.IsActive = true;
            _buttonSkip.SetMessage(Localisation.GameplayScreenResource.ButtonNext);
            _buttonSkip.SetPosition(GetButtonSkipPos());

            _buttonRetry.IsActive = true;
            _buttonLevelSelect.IsActive = true;

            FlurryEvents.Handle_Level_TimerEnd("Level Passed", "Passed", wipeoutReason, gamePlayFeatures);
            Logging.WriteLineGrouped("Level Passed, Passed, {0}, {1}", Logging.FlurryGroup, wipeoutReason, gamePlayFeatures);
            Logging.WriteLineGrouped("end", Logging.FlurryGroup);

        }

        /// <summary>
        /// Ignored once passed; otherwise ends the timing event and fails with NoStuff.
        /// </summary>
        private void OnLevelFailed_NoStuff(object sender, EventArgs e)
        {
            if (_levelStatus == LevelStatus.Passed)
            {
                return; // already passed
            }
            FlurryEvents.Handle_Level_TimerEnd("Level Failed - NoStuff","Failed",null,null);
            LevelFailedCommon(LevelStatusFailureReason.NoStuff);
        }

        /// <summary>
        /// Fails with TimedOut. DrawHUDLevelOver draws no failure text for this reason.
        /// </summary>
        private void OnLevelFailed_TimedOut(object sender, EventArgs e)
        {
           FlurryEvents.Handle_Level_TimerEnd("Level Failed - TimedOut", "Failed", null, null);
            LevelFailedCommon(LevelStatusFailureReason.TimedOut);
        }

        /// <summary>
        /// Fails with HitAFailureBlock unless already passed. It tells every FailureGerbil block
        /// about the collision and plays the alarm at the collision's pan while
        /// _failureCollisionAudioRemaining is above zero, so at most two alarms sound per level.
        /// </summary>
        private void OnLevelFailed_RedAlarmGerbil(object sender, ActorCollisionEventArgs e)
        {
            if (_levelStatus == LevelStatus.Passed)
            {
                return; // already passed
            }
            LevelFailedCommon(LevelStatusFailureReason.HitAFailureBlock);

            FlurryEvents.Handle_Level_TimerEnd("Level Failed - HitAFailureBlock", "Failed", null, null);


            foreach (Actor actor in _actors)
            {
                if (actor is Block)
                {
                    Block block = (Block)actor;
                    if (block.BlockPersonality == BlockPersonality.FailureGerbil)
                    {
                        block.FailureCollisionHappened();
                    }
                }
            }
            if (_failureCollisionAudioRemaining > 0)
            {
                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.Alarm, 1.0f, 0f, e.PositionPanForAudio);
                _failureCollisionAudioRemaining--;
            }

        }

        /// <summary>
        /// Sets Failed and the reason, stops the timer, offers Skip only when a later level exists,
        /// and replaces pause with Retry and Level Select. Nothing stops it running again, and each
        /// failure block collision calls it anew.
        /// </summary>
        private void LevelFailedCommon(LevelStatusFailureReason levelFailureReason)
        {
            _levelStatus = LevelStatus.Failed;
            _levelStatusFailureReason = levelFailureReason;


            _playTimer.IsRunning = false;

            if (IsSafeToShowSkiButton())
            {
                _buttonSkip.IsActive = true;
                _buttonSkip.SetMessage(Localisation.GameplayScreenResource.ButtonSkip);
                _buttonSkip.SetPosition(GetButtonSkipPos());
            }
            else
            {
                _buttonSkip.IsActive = false;
            }

            _buttonPause.IsActive = false;

            _buttonRetry.IsActive = true;
            _buttonLevelSelect.IsActive = true;
        }

        /// <summary>
        /// False only when the next level number exceeds LevelCount. Example: on level 40 of 40
        /// there is nothing to skip to, so the skip button stays hidden.
        /// </summary>
        private bool IsSafeToShowSkiButton()
        {
            bool flag = true;

            int nextLevel = _currentLevelNumber + 1;

            // no next level to skip to
            if (nextLevel > this.ScreenManager.LevelRepository.LevelCount)
            {
                flag = false;
            }

            return flag;
        }


        #endregion

        #region Debug command console

        /// <summary>
        /// Handles arguments of the debug l command one at a time, and no arguments shows the help
        /// text. Any integer argument becomes play, with out-of-range numbers falling back to level
        /// 1. Example: "l 33" loads level 33 when it exists, "l 999" loads level 1 when fewer
        /// levels exist.
        /// </summary>
        private void CommandExecuteLevel(PerformanceUtility.GameDebugTools.IDebugCommandHost host, string command, IList<string> arguments)
        {
            // by default show the help dialog
            if (arguments.Count == 0) { arguments.Add("/?"); }
            // loop through arguments
            foreach (string s in arguments)
            {
                // Lower-cased for matching; the integer test uses the original text.
                string arg = s.ToLower();
                int argAsInt = 1;
                if (int.TryParse(s, out argAsInt))
                {
                    arg = "play" ;
                    if (argAsInt > _screenManager.LevelRepository.LevelCount || argAsInt < 1)
                    {
                        argAsInt = 1;
                    }
                }
                switch (arg)
                {
                    case "p":
                        // Pass and wipeout are simulated by calling OnLevelPassed directly with
                        // hand-made flags. Setting IsSingle is what makes the w case a wipeout.
                        ThresholdEventArgs arg01 = new ThresholdEventArgs();
                        arg01.IsCool = false;
                        arg01.IsFast = false;
                        arg01.IsSingle = false;
                        OnLevelPassed(null, arg01);
                        host.Echo("level passed");
                        break;
                    case "f":
                        OnLevelFailed_NoStuff(null, null);
                        host.Echo("level failed");
                        break;
                    case "w":
                        ThresholdEventArgs arg03 = new ThresholdEventArgs();
                        arg03.IsCool = false;
                        arg03.IsFast = false;
                        arg03.IsSingle = true;
                        OnLevelPassed(null, arg03);
                        host.Echo("level wiped out");
                        break;
                    case "tapn":
                        // Taps are injected at fixed screen points into the last seen input state.
                        _inputState.InjectInput_GestureTap(new Vector2(403f, 317f));
                        host.Echo("level screen button next/skip tapped");
                        break;
                    case "tapr":
                        _inputState.InjectInput_GestureTap(new Vector2(202f, 321f));
                        host.Echo("level screen button retry tapped");
                        break;
                    case "time":
                        _debugTimersEnabled = !_debugTimersEnabled;
                        host.Echo("game timers overlay is " + _debugTimersEnabled.ToStringOnOff());

                        break;
                    case "play":
                        host.Echo("loading level " + argAsInt.ToString());

                        // Loads the chosen level with a fresh content manager, without calling
                        // ExitScreen here.
                        GameplayScreen screen = new GameplayScreen(argAsInt);

                        LoadingScreen.Load(this.ScreenManager, BackButtonBehaviour.Pause, false, PlayerIndex.One, screen);
                        break;

                    // usage
                    case "/?":
                    case "-h":
                        host.Echo("Usage: l [p|f|w|tapn|tapr] [integer]");
                        host.Echo("Options:");
                        host.Echo("       p     pass current level.");
                        host.Echo("       f     fail current level.");
                        host.Echo("       w     wipeout current level.");
                        host.Echo("       tapn  tap skip,next button.");
                        host.Echo("       tapr  tap retry button.");
                        host.Echo("       time  toggle gameplay timer overlay."); 
                        host.Echo("    integer  play level number eg 'l 33'.");
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion


        #region Dispose

        /// <summary>
        /// Tidy up particles
        /// </summary>
        public override void Dispose()
        {
            // Stops fuses and unhooks every burning bomb, unregisters the debug command, and
            // removes this screen from every static event it joined. Otherwise those events would
            // keep calling into a disposed screen and keep it from being collected. Actors and
            // letter block actors are then disposed before the base class.
            if (_bombsBurning != null)
            {
                foreach (Bomb bomb in _bombsBurning)
                {
                    bomb.StopFuseAudio();
                    bomb.OnTimeout -= OnBomb_Timeout;
                }
                _bombsBurning.Clear();
            }

            if (_host != null)
            {
                _host.UnregisterCommand("l");
            }
            GP.Threshold.EventOnLevelFailed -= OnLevelFailed_NoStuff;
            GP.Threshold.EventOnLevelPassed -= OnLevelPassed;
            PlayTimer.EventOnLevelTimedOut -= OnLevelFailed_TimedOut;

            LevelRepository.EventOnScoreChanged -= OnScoreChanged;
            LevelRepository.EventOnComboChanged -= OnComboChanged;
            _screenManager.OnPaused -= OnPaused;
            _screenManager.OnUnpaused -= OnUnpaused;

            // The button handlers are removed as well, so no pending press reaches the disposed
            // screen.
            _buttonPause.OnPress -= OnButtonPausePressed;
            _buttonSkip.OnPress -= OnButtonSkipPressed;
            _buttonRetry.OnPress -= OnButtonRetryPressed;
            _buttonLevelSelect.OnPress -= OnButtonLevelSelectPressed;
            
            Actor.EventFailureBlockCollision -= OnLevelFailed_RedAlarmGerbil;

            // particle system 
            if (_actors != null)
            {
                foreach (Actor actor in _actors)
                {
                    actor.Dispose();
                }
            }

            // particle system
            if (_letterBlockMessageActors_Failure != null)
            {
                foreach (Actor actor in _letterBlockMessageActors_Failure)
                {
                    actor.Dispose();
                }
            }

            // particle system
            if (_letterBlockMessageActors_Wipeout != null)
            {
                foreach (Actor actor in _letterBlockMessageActors_Wipeout)
                {
                    actor.Dispose();
                }
            }

            base.Dispose();

            // force immediate garbage collection to improve level restart on low-powered devices
            GC.Collect();
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // Draws back to front: sky, background parallax with birds, world actors and bombs,
            // front parallax, HUD in the HUD camera, the two effect managers, then letter box and
            // buttons, then the base draw and the transition fade.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            GraphicsDevice graphicsDevice = this.ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            Draw_Sky();
            Draw_BackgroundLayers(elapsedTime);

            Draw_MainBlocksForegroundBombs(elapsedTime, spriteBatch);
            Draw_FrontParallax();

            // bomb flash
            if (_bombFlashTimer > 0 )
            {
                // The flash timer set by OnBomb_Timeout counts down per drawn frame and is clamped
                // at zero.
                _bombFlashTimer -= elapsedTime;
                float zoomVary = MathHelper.Lerp(0.95f, 1.32f, _bombFlashTimer / 0.52f);
            } else
            {
                _bombFlashTimer = 0;
            }

            // HUD components (other than bomb count) against the HUD camera
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);
            DrawHUD(gameTime, elapsedTime, spriteBatch);
            DrawHUDDebugInfo(elapsedTime, spriteBatch);
            if (_tutorialSystem != null)
            {
                _tutorialSystem.Draw(elapsedTime, spriteBatch);
            }

            spriteBatch.End();


            // Effects are drawn between the two HUD batches, so the letter box and buttons cover
            // them.
            _screenManager.EffectsManagerMenus.Draw(gameTime);
            _screenManager.EffectsManager.Draw(gameTime);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            // letterbox
            if (_letterBox != null)
            {
                _letterBox.Draw(gameTime, spriteBatch);
            }

            // button Pause
            _buttonPause.Draw(gameTime, spriteBatch);

            // buttons Skip,Retry
            _buttonSkip.Draw(gameTime, spriteBatch);
            _buttonRetry.Draw(gameTime, spriteBatch);
            _buttonLevelSelect.Draw(gameTime, spriteBatch);

            spriteBatch.End();

            // The base draw comes after all gameplay drawing, and the transition fade after that,
            // so the fade covers everything.
            Draw_Base(gameTime);
            Draw_Transition();
        }

        /// <summary>
        /// Transitions when switching screens.
        /// </summary>
        protected void Draw_Transition()
        {
            // fade while the screen is in the process of transitioning on or off
            if (TransitionPosition > 0)
            {
                _screenManager.FadeBackBufferToInterstitial(TransitionPosition);
            }
        }

        // the default non-customized draw routine, call this when making modifications
        protected void Draw_Base(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// For each front layer, scales cz.Position by the layer's ScrollSpeed and, for auto-scroll
        /// layers, scales X again by 1 plus _motion, draws with the resulting matrix in its own
        /// batch, then restores the position. Example: speed (0.5, 0.5) with the position at (400,
        /// 200) draws as if at (200, 100). Nothing is drawn in physics debug mode.
        /// </summary>
        protected void Draw_FrontParallax()
        {
            if (_screenManager.DebugPhysicsEnabled == false && _frontLayers != null)
            {
                foreach (Layer layer in _frontLayers)
                {
                    Vector2 position = cz.Position;
                    cz.Position *= layer.ScrollSpeed;
                    if (layer.IsAutoScroll)
                    {
                        cz.Position *= new Vector2(1f + _motion, 1f);
                    }

                    this.ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrix);
                    layer.draw(this.ScreenManager.SpriteBatch);
                    this.ScreenManager.SpriteBatch.End();
                    cz.Position = position;
                }
            }
        }

        /// <summary>
        /// Uses one world-view batch for actors, chains, the merged foreground layer (hidden in
        /// physics debug mode), burning bombs and explosion sprites.
        /// </summary>
        private void Draw_MainBlocksForegroundBombs(float elapsedTime, SpriteBatch sb)
        {
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrix);

            foreach (Actor actor in _actors)
            {
                actor.Draw(elapsedTime, sb, null, this.TransitionAlpha);
            }

            DrawChains(sb);

            if (_screenManager.DebugPhysicsEnabled == false)
            {
                _foregroundLayer.draw(sb);
            }

            // Deferred mode draws in call order, so bombs drawn after the foreground layer appear
            // over it.
            for (int i = _bombsBurning.Count - 1; i >= 0; i--)
            {
                _bombsBurning[i].Draw(elapsedTime, sb, this.ScreenManager.SpriteFonts.DetailsFont, this.TransitionAlpha);
            }

            if (_explosionSprites != null)
            {
                for (int i = _explosionSprites.Count - 1; i >= 0; i--)
                {
                    Sprite sprite = _explosionSprites[i];
                    sprite.Draw(elapsedTime, sb, null, this.TransitionAlpha);
                }
            }

            sb.End();
        }

        /// <summary>
        /// Clears to the upper colour, then, when a gradient exists, draws it over _skyRectangle
        /// tinted with the lower colour, using no transform matrix.
        /// </summary>
        private void Draw_Sky()
        {
            // draw background first, as upper color
            GerbilPhysicsGame.GraphicsDevice.Clear(_skyUpperColor);

            if (_gradientSkyTexture != null)
            {
                this.ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, null);

                this.ScreenManager.SpriteBatch.Draw(_gradientSkyTexture, _skyRectangle, _skyLowerColor);

                this.ScreenManager.SpriteBatch.End();
            }
        }

        /// <summary>
        /// Advances _motion once per frame, then draws every layer except one named Draw_Foreground
        /// with the same parallax scaling as the front layers. Each layer gets its own batch, and
        /// the birds whose LayerName matches are drawn inside it.
        /// </summary>
        protected void Draw_BackgroundLayers(float elapsedTime)
        {
            _motion += elapsedTime / 35f;
            // Example: after about 630 seconds from 0 the offset passes 18 and jumps to -18,
            // reversing the auto-scroll drift.
            if (_motion > 18f)
            {
                _motion = -18f;
            }

            if (_screenManager.DebugPhysicsEnabled == false && _level != null)
            {
                foreach (Layer movingLayer in _level.Layers)
                {

                    if (movingLayer.Name != "Draw_Foreground")
                    {
                        Vector2 position = cz.Position;
                        cz.Position *= movingLayer.ScrollSpeed;
                        if (movingLayer.IsAutoScroll)
                        {
                            cz.Position *= new Vector2(1f + _motion, 1f);
                        }
                        this.ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrix);
                        movingLayer.draw(this.ScreenManager.SpriteBatch);

                        // draw any of the birds on this layer
                        if (this._birds != null && _birds.Count > 0)
                        {
                            foreach( Sprite sprite in _birds)
                            {
                                if (sprite.LayerName == movingLayer.Name)
                                {
                                    sprite.Draw(elapsedTime, this.ScreenManager.SpriteBatch, null, this.TransitionAlpha);
                                }
                            }
                        }

                        this.ScreenManager.SpriteBatch.End();
                        cz.Position = position;
                    }
                }
            }
        }

        /// <summary>
        /// For each chain, draws a link texture at the midpoint between each body and the next,
        /// rotated by their averaged rotation, and a front texture at every body. The last body's
        /// link sits at its own position, and a single-body chain takes the bodyIndex 0 branch.
        /// Body positions are in simulation units and are converted before drawing.
        /// </summary>
        private void DrawChains(SpriteBatch sb)
        {
            foreach (List<FarseerPhysics.Dynamics.Body> chainBodyList in _chainListAsBodyList)
            {
                int bodyCount = chainBodyList.Count;
                int bodyIndex = -1;
                foreach (FarseerPhysics.Dynamics.Body body in chainBodyList)
                {
                    bodyIndex++;

                    Vector2 positionForLink;
                    float rotationForLink;

                    if (bodyIndex < bodyCount - 1)
                    {
                        FarseerPhysics.Dynamics.Body bodyNextAlongThan = chainBodyList[bodyIndex + 1];
                        // Example: bodies at (1, 2) and (3, 2) put the link at (2, 2).
                        positionForLink = new Vector2((body.Position.X + (((bodyNextAlongThan.Position.X - body.Position.X) / 2f))), body.Position.Y + (((bodyNextAlongThan.Position.Y - body.Position.Y) / 2f)));
                        rotationForLink = (body.Rotation + bodyNextAlongThan.Rotation) / 2;
                    }
                    else if (bodyIndex == 0)
                    {
                        positionForLink = new Vector2(body.Position.X, body.Position.Y);
                        rotationForLink = body.Rotation;

                    }
                    else
                    {
                        positionForLink = new Vector2(body.Position.X, body.Position.Y);
                        rotationForLink = body.Rotation;
                    }

                    bool isDisabled = false;
                    // The link is skipped when the first joint on the body's joint list is
                    // disabled; the front texture is still drawn.
                    if (body.JointList != null && body.JointList.Joint != null && body.JointList.Joint.Enabled == false)
                    {
                        isDisabled = true;
                    }

                    if (!isDisabled)
                    {
                        sb.Draw(_chainTextureLink, ConvertUnits.ToWorldUnits(positionForLink), null, Color.White, rotationForLink, _chainTextureLinkOrigin, 1f, SpriteEffects.None, 0.047f);
                    }
                    sb.Draw(_chainTextureFront, ConvertUnits.ToWorldUnits(body.Position), null, Color.White, body.Rotation, _chainTextureFrontOrigin, 1f, SpriteEffects.None, 0.047f);
                }
            }
        }
        #endregion

        #region HUD Draw

        /// <summary>
        /// Draws the level-over text first, then each actor's HUD elements at 80 percent of the
        /// transition alpha, then weapons, the level title and the score.
        /// </summary>
        private void DrawHUD(GameTime gameTime, float elapsedTime, SpriteBatch spriteBatch)
        {
            SpriteBatch sb = spriteBatch;
            SpriteFonts sf = this.ScreenManager.SpriteFonts;
            SpriteFont menuSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            SpriteFont menuSpriteFontHighRes = this.ScreenManager.SpriteFonts.MenuSpriteFontSoldavan;

            // draw the HUD relative to screen

            DrawHUDLevelOver(gameTime, sb, menuSpriteFont, menuSpriteFontHighRes);

            foreach (Actor actor in _actors)
            {
                actor.DrawHUDElements(elapsedTime, spriteBatch, null, this.TransitionAlpha * 0.8f);
            }

            DrawHUDWeapons(elapsedTime, sb);
            DrawHUDLevelTitle(sb, menuSpriteFont, menuSpriteFontHighRes);
            DrawHUDScoreAndCombos(sb);
                
        }

        /// <summary>
        /// In physics debug mode outlines the display and trigger rectangles. The time overlay
        /// lists the game-time and weapon-usage figures in a 530 by 345 box at (400, 100), one row
        /// every 30 pixels.
        /// </summary>
        private void DrawHUDDebugInfo(float elapsedTime, SpriteBatch spriteBatch)
        {
            SpriteBatch sb = spriteBatch;
            SpriteFont sf = this.ScreenManager.SpriteFonts.FrameRateCounterFont; 

            if (_screenManager.DebugPhysicsEnabled)
            {
                DrawingHelper.DrawDebugRectangle(Dashboard.RectDisplay, spriteBatch, _lineBrushPurple);
                DrawingHelper.DrawDebugRectangle(Dashboard.RectTrigger, spriteBatch, _lineBrushYellow);
            }

            if (_debugTimersEnabled)
            {
                Color textCol = Color.White;
                Color boxCol = new Color(0, 0, 0, 142);

            Vector2 location = new Vector2(400, 100);
            Vector2 textLoc = new Vector2(location.X + 5, location.Y + 5);
            int lineSpacing = 30;
            float textSize = 1.5f;

            var area = new Rectangle((int)location.X, (int)location.Y , 530, 345);

            sb.Draw(_screenManager.BlankTexture, area, boxCol);

            sb.DrawString(sf, "Game Total Previous: " + _gameTimeTotalForPreviousSessions.ToString("0,0"), textLoc, _weaponColor, 0f, Vector2.Zero, textSize, SpriteEffects.None, 0f);
            textLoc.Y += lineSpacing;

            sb.DrawString(sf, "Game Total This: " + _gameTimeTotalForThisPlaySession.ToString("0,0"), textLoc, _weaponColor, 0f, Vector2.Zero, textSize, SpriteEffects.None, 0f);
            textLoc.Y += lineSpacing;

            sb.DrawString(sf, "Usage 1st: " + _weaponUsageTime_First.ToString("0,0"), textLoc, _weaponColor, 0f, Vector2.Zero, textSize, SpriteEffects.None, 0f);
            textLoc.Y += lineSpacing;

            sb.DrawString(sf, "Usage Last: " + _weaponUsageTime_Last.ToString("0,0"), textLoc, _weaponColor, 0f, Vector2.Zero, textSize, SpriteEffects.None, 0f);
            textLoc.Y += lineSpacing;

            sb.DrawString(sf, "Usage Time: " + (WeaponUsageTime).ToString("0,0"), textLoc, _weaponColor, 0f, Vector2.Zero, textSize, SpriteEffects.None, 0f);
            textLoc.Y += lineSpacing;

            }

        }

        /// <summary>
        /// Drawn at _HUD_ScorePosition with a half-height origin and the temperature scale, so the
        /// text is centred vertically on that point.
        /// </summary>
        private void DrawHUDScoreAndCombos(SpriteBatch sb)
        {
            sb.DrawString(this.ScreenManager.SpriteFonts.MenuSpriteFont,
                _screenManager.LevelRepository.ScoreString,
                _HUD_ScorePosition,
                _scoreColor,
                0,
                _scoreOrigin,
                _scoreScale,
                SpriteEffects.None,
                0f);
        }

        /// <summary>
        /// Picks the x value for Spanish or French, and the English one for any other culture.
        /// </summary>
        private int GetXFromCultureSimple(int es, int fr, int en)
        {
            string culture = GP.Localisation.LocalisationManager.CultureSimple;
            switch( culture)
            {
                case "es":
                    return es;
                case "fr":
                    return fr;
                default:
                    return en;
            }
        }
        /// <summary>
        /// Rows are 50 apart. A plain pass draws the completion line at y 165 and the overlay at
        /// 265. A wipeout adds its reason line and star at 215 and moves the overlay to 315. A
        /// NoStuff failure draws one line at 235, a failure-block hit draws two lines at 185 and
        /// 235, and a timeout draws nothing.
        /// </summary>
        private void DrawHUDLevelOver(GameTime gameTime, SpriteBatch sb, SpriteFont menuSpriteFont, SpriteFont menuSpriteFontHighRes)
        {
            const int initialAnchor = 115;
            const int InitialFailedAnchor = 185;
            const int HPrefBelannce = 50;

            if (_levelStatus == LevelStatus.Passed)
            {
                #region Mission Complete
                if (!_levelStatusWipeout)
                {
                    int anchor = initialAnchor + HPrefBelannce;
                    sb.DrawString(menuSpriteFont,
                        Localisation.GameplayScreenResource.LevelOver_DemolitionComplete,
                        new Vector2(400, anchor),
                        Color.Wheat);
                    anchor += HPrefBelannce;
                    #region Mission Success

                    anchor += HPrefBelannce;
                    _scoreOverlay.Draw(gameTime, anchor, sb, menuSpriteFont, menuSpriteFontHighRes);

                    #endregion

                }
                #endregion

                #region Wipeout Success
                else
                {
                    int anchor = initialAnchor + HPrefBelannce;
                    sb.DrawString(menuSpriteFont,
                        Localisation.GameplayScreenResource.LevelOver_DemolitionComplete,
                        new Vector2(400, anchor),
                        Color.Wheat);
                    anchor += HPrefBelannce;

                    int xpos = 160;
                    int shadowOffsetX = 189;
                    int shadowOffsetY = -8;
                    float shadowScale = 1f;

                    // The x of each reason line is tuned per culture, and the star follows it 189
                    // to the right and 8 up. Example: the single-item reason in English puts the
                    // text at 240 and the star at 429.
                    switch (_levelStatusWipeoutReason)
                    {
                        case LevelStatusWipeoutReason.SingleItem:
                            xpos = GetXFromCultureSimple(220, 180, 240);
                            sb.DrawString(menuSpriteFont,
                                "WIPEOUT    " + Localisation.GameplayScreenResource.LevelOver_WipeoutOneItem,
                                new Vector2(xpos, anchor),
                                Color.Wheat);
                            break;

                        case LevelStatusWipeoutReason.FastDeploy:
                            xpos = GetXFromCultureSimple(170, 110, 220);
                            sb.DrawString(menuSpriteFont,
                              "WIPEOUT    " + Localisation.GameplayScreenResource.LevelOver_WipeoutOneGo,
                                new Vector2(xpos, anchor),
                                Color.Wheat);
                            break;

                        case LevelStatusWipeoutReason.HighSpeed:
                            xpos = GetXFromCultureSimple(260, 200, 230);
                            sb.DrawString(menuSpriteFont,
                                "WIPEOUT    " + Localisation.GameplayScreenResource.LevelOver_WipeoutCool,
                                new Vector2(xpos, anchor),
                                Color.Wheat);
                            break;

                        case LevelStatusWipeoutReason.Auto:
                            xpos = GetXFromCultureSimple(160,160,220);
                            sb.DrawString(menuSpriteFont,
                                "WIPEOUT    " + Localisation.GameplayScreenResource.LevelOver_WipeoutTough,
                                new Vector2(xpos, anchor),
                                Color.Wheat);
                            break;

                        default:
                            break;
                    }

                    // drop shadow
                    sb.Draw(_screenManager.WipeoutStarTexture, new Vector2(xpos + shadowOffsetX + 2, anchor + shadowOffsetY + 2), null, Color.Black, 0.0f, Vector2.Zero, shadowScale * 0.5f, SpriteEffects.None, 0.1f);

                    // mask
                    sb.Draw(_screenManager.WipeoutStarTexture, new Vector2(xpos + shadowOffsetX, anchor + shadowOffsetY), null, Color.White, 0.0f, Vector2.Zero, shadowScale * 0.5f, SpriteEffects.None, 0.1f);

                    anchor += HPrefBelannce;

                    anchor += HPrefBelannce;
                    _scoreOverlay.Draw(gameTime, anchor, sb, menuSpriteFont, menuSpriteFontHighRes);
                }
                #endregion
            }

            if (_levelStatus == LevelStatus.Failed)
            {
                #region Demolition Incomplete

                if (_levelStatusFailureReason == LevelStatusFailureReason.NoStuff)
                {
                    int anchor = InitialFailedAnchor + HPrefBelannce;
                    sb.DrawString(menuSpriteFont,
                        "DEMOLITION INCOMPLETE",
                        new Vector2(360, anchor),
                        Color.Wheat);
                }
                else if (_levelStatusFailureReason == LevelStatusFailureReason.HitAFailureBlock)
                {
                    int anchor = InitialFailedAnchor;
                    sb.DrawString(menuSpriteFont,
                        "DEMOLITION FAILED",
                        new Vector2(410, anchor),
                        Color.Wheat);
                    sb.DrawString(menuSpriteFont,
                        "COLLATERAL DAMAGE",
                        new Vector2(385, anchor + HPrefBelannce),
                        Color.Wheat);
                }
                #endregion

            }
        }


        /// <summary>
        /// Draws the site number and the level name on a blue button while _crossfadeTimer is above
        /// zero, with alpha following the timer. finalMulti, the square of TransitionPosition,
        /// slides the button and site text up by up to 150 and the name by up to 100 during screen
        /// transitions. Names longer than 30 characters shrink from scale 0.7 to 0.63.
        /// </summary>
        private void DrawHUDLevelTitle(SpriteBatch sb, SpriteFont menuSpriteFont, SpriteFont menuSpriteFontHighRes)
        {
            string title = CurrentLevelTitleSiteNumber;
            string subTitle = CurrentLevelTitle;

            if (_crossfadeTimer > 0)
            {
                float multi = (_crossfadeTimer) / 1f;

                // Example: TransitionPosition 0.5 gives 0.25, lifting the button and site text by
                // 37.5 and the name by 25.
                float finalMulti = (float)Math.Pow(TransitionPosition, 2);

                Color textColor = Color.Wheat * multi;

                // While transitioning on, the name also fades with TransitionAlpha.
                if (ScreenState == ScreenState.TransitionOn)
                {
                    textColor = Color.Wheat * TransitionAlpha * multi;
                }

                // button for two strings: title and sub-title
                DrawHUDButton(sb,
                    new Vector2(570f, 45f - (finalMulti * 150f)) + GerbilPhysicsGame.PushVectorToGetTopCentreMovement,
                    multi * 0.75f, 150, 70,
                    HUDButtonState.Up, HUDButtonColor.Blue);

                // level number text, scaled and coloured
                float siteScale = 0.7f;
                Color siteCol = Dashboard.ColorSiteButton * multi;
                Vector2 anchor = new Vector2(603f, 90f) + GerbilPhysicsGame.PushVectorToGetTopCentreMovement;
                // The origin is half the text size, so each string is centred on its anchor.
                Vector2 origin = menuSpriteFontHighRes.MeasureString(title) / 2f;
                anchor.Y -= finalMulti * 150f;
                sb.DrawString(menuSpriteFontHighRes,
                    title,
                    anchor,
                    siteCol, 0, origin, siteScale, SpriteEffects.None, 0);


                // level title text, 'alpha'-ed out and scaled down for long texts
                float subTitleScale = 0.7f;
                if (subTitle != null && subTitle.Length > 30)
                {
                    subTitleScale = 0.63f;
                }
                anchor = new Vector2(603f, 146f) + GerbilPhysicsGame.PushVectorToGetTopCentreMovement;
                origin = menuSpriteFontHighRes.MeasureString(subTitle) / 2f;
                anchor.Y -= finalMulti * 100f;
                sb.DrawString(menuSpriteFontHighRes,
                    subTitle,
                    anchor,
                    textColor, 0, origin, subTitleScale, SpriteEffects.None, 0);

            }
        }

        /// <summary>
        /// Each enabled weapon gets a button, its icon and its count. The selected weapon's gold
        /// button is 8 wider and 3 taller and is shifted by (-4, -1.5) to stay centred on the same
        /// spot; the others are blue. The undo button turns gold while the tapped sprite's timer
        /// runs.
        /// </summary>
        private void DrawHUDWeapons(float elapsedTime, SpriteBatch sb)
        {
            SpriteFont sf = _HUD_WeaponFont;

            // draw remainder of HUD components against the screen directly
            // weapons
            int edgeWH = 100;
            int widthMid = 64;
            int edgeWHBorder = 8;
            int edgeWHBorder1D = 3;

            // Half the extra size, so the larger gold button grows evenly around the blue button's
            // place.
            Vector2 weaponScaleBorderHUDOffset = new Vector2(-edgeWHBorder / 2f, -edgeWHBorder1D / 2f);
            if (_bombsEnabled)
            {
                if (_weaponSelectedType == WeaponType.Bomb)
                {
                    DrawHUDButton(sb, _HUD_BombPosition + weaponScaleBorderHUDOffset, _spriteBomb.Fade,
                        edgeWH + edgeWHBorder, widthMid + edgeWHBorder1D,
                        HUDButtonState.Up, HUDButtonColor.Gold);
                }
                else
                {
                    DrawHUDButton(sb, _HUD_BombPosition, _spriteBomb.Fade, edgeWH, widthMid, HUDButtonState.Up, HUDButtonColor.Blue);
                }
                _spriteBomb.Draw(elapsedTime, sb, sf, this.TransitionAlpha);

                sb.DrawString(sf, _bombsLeftString, _bombsLeftStringDrawPosition, _weaponColor);
            }

            if (_explodersEnabled)
            {
                if (_weaponSelectedType == WeaponType.Exploder)
                {
                    DrawHUDButton(sb, _HUD_ExploderPosition + weaponScaleBorderHUDOffset, _spriteExploder.Fade,
                           edgeWH + edgeWHBorder, widthMid + edgeWHBorder1D,
                               HUDButtonState.Up, HUDButtonColor.Gold);
                }
                else
                {
                    DrawHUDButton(sb, _HUD_ExploderPosition, _spriteExploder.Fade, edgeWH, widthMid, HUDButtonState.Up, HUDButtonColor.Blue);
                }

                _spriteExploder.Draw(elapsedTime, sb, sf, this.TransitionAlpha);

                sb.DrawString(sf, _explodersLeftString, _explodersLeftStringDrawPosition, _weaponColor);
            }

            if (_disintsEnabled)
            {
                if (_weaponSelectedType == WeaponType.Disint)
                {
                    DrawHUDButton(sb, _HUD_DisintPosition + weaponScaleBorderHUDOffset, _spriteDisint.Fade,
                        edgeWH + edgeWHBorder, widthMid + edgeWHBorder1D,
                        HUDButtonState.Up, HUDButtonColor.Gold);
                }
                else
                {
                    DrawHUDButton(sb, _HUD_DisintPosition, _spriteDisint.Fade, edgeWH, widthMid, HUDButtonState.Up, HUDButtonColor.Blue);
                }

                _spriteDisint.Draw(elapsedTime, sb, sf, this.TransitionAlpha);
                sb.DrawString(sf, _disintsLeftString, _disintsLeftStringDrawPosition, _weaponColor);
            }

            // bomb undo button
            Vector2 bombUndoOffset = new Vector2(_spriteBombUndo.Position.X + 20, _spriteBombUndo.Position.Y - 30);

            // Undo button size. The button is drawn on every frame and faded by the undo sprite's
            // Fade.
            int edgeWH2 = 80;
            int widthMid2 = 60;
            if (_spriteBombUndoTapped.Timer > 0)
            {
                DrawHUDButton(sb, bombUndoOffset, _spriteBombUndo.Fade, edgeWH2, widthMid2, HUDButtonState.Up, HUDButtonColor.Gold);
                _spriteBombUndoTapped.Draw(elapsedTime, sb, sf, this.TransitionAlpha);

            }
            else
            {
                DrawHUDButton(sb, bombUndoOffset, _spriteBombUndo.Fade, edgeWH2, widthMid2, HUDButtonState.Up, HUDButtonColor.Blue);
                _spriteBombUndo.Draw(elapsedTime, sb, sf, this.TransitionAlpha);
            }
        }

        // three-part button: left cap, stretched middle, right cap
        private void DrawHUDButton(SpriteBatch sb, Vector2 pos, float fade, int widthMid, int height, HUDButtonState hUDButtonState, HUDButtonColor hUDButtonColor)
        {

            // Example: height 64 gives caps 17 wide after truncation, and height 67 gives 18.
            int widthLR = (int)((24f / 86f) * height); // cap width in proportion to the height
            Texture2D l;
            Texture2D m;
            Texture2D r;

            // Fade scales the white tint, so the whole button fades as one.
            Color tintColor = Color.White * fade;

            // Every button is drawn 60 to the left and 2 below the given position.
            pos.X -= 60;
            pos.Y += 2;

            if (hUDButtonState == HUDButtonState.Up)
            {
                if (hUDButtonColor == HUDButtonColor.Blue)
                {
                    l = _screenManager.ButtonBlueUpLeft;
                    m = _screenManager.ButtonBlueUpMid;
                    r = _screenManager.ButtonBlueUpRight;
                }
                else
                {
                    l = _screenManager.ButtonGoldUpLeft;
                    m = _screenManager.ButtonGoldUpMid;
                    r = _screenManager.ButtonGoldUpRight;
                }
            }
            else // down - no gold down yet
            {
                if (hUDButtonColor == HUDButtonColor.Blue)
                {
                    l = _screenManager.ButtonBlueDownLeft;
                    m = _screenManager.ButtonBlueDownMid;
                    r = _screenManager.ButtonBlueDownRight;
                }
                else
                {
                    l = _screenManager.ButtonGoldUpLeft;
                    m = _screenManager.ButtonGoldUpMid;
                    r = _screenManager.ButtonGoldUpRight;
                }
            }

            // Left cap, middle stretched to widthMid, right cap, placed side by side; the total
            // width is widthMid plus two caps and height is shared.
            sb.Draw(l,
                            new Rectangle((int)pos.X, (int)pos.Y, widthLR, height), tintColor
                                  );
            sb.Draw(m,
                                            new Rectangle((int)pos.X + widthLR, (int)pos.Y, widthMid, height), tintColor
                                            );
            sb.Draw(r,
                                            new Rectangle((int)pos.X + widthLR + widthMid, (int)pos.Y, widthLR, height), tintColor
                                            );
        }
        #endregion

        #region Content loader - Level and base content, and utility methods for level creation

        /// <summary>
        /// Order matters here. The level object must be loaded before anything reads _level, and
        /// the camera is configured before LoadContent_Threshold sizes the cull area from
        /// cz.PlayArea. Main blocks and ground come before chains and welds, which look up actors
        /// by tag. The foreground must exist before ground blocks read its Visible flag. Pickups
        /// precede the HUD so they can enable weapons. Layers not beginning with Draw are removed
        /// only after every lookup by name, and resurrection runs last.
        /// </summary>
        public override void LoadContent()
        {
            LoadContent_Base();

            // Unloads or keeps the shared gameplay content manager before anything is loaded into
            // it.
            LoadContent_PrepContentManager();

            _scoreOverlay.LoadContent();
            _letterBox.LoadContent();

            #region Red Alarm Gerbil
            // Actor's failure collision event is static; Dispose removes this handler.
            Actor.EventFailureBlockCollision += OnLevelFailed_RedAlarmGerbil;
            #endregion

            LoadContent_BasicTextures();

            // Load main level object, must be first as much contained in it
            string levelFilenameWithPath = _screenManager.LevelRepository.GetLevelFilename(_currentLevelNumber);
            LoadContent_LevelObject(levelFilenameWithPath);

            // Load the background bird construct
            LoadContent_Bird();

            LoadContent_Camera();

            LoadContent_Tutorial();

            // Without a tutorial, the pause button is enabled at once.
            if (_tutorialSystem == null)
            {
                _buttonPause.IsActive = true;
            }

            #region Goal Threshold
            LoadContent_Threshold();
            #endregion

            #region Main Blocks
            LoadContent_MainBlocks();
            #endregion

            #region Foreground 
            LoadContent_Foreground();
            #endregion

            #region Ground 
            LoadContent_GroundBlocks();
            #endregion

            #region Foreground Post-Processing
            LoadContent_ForegroundPostProcess();
            #endregion

            // Chains to attach to Blocks
            #region Chains
            LoadContent_Chains();
            #endregion

            // Welds to attach to Blocks
            #region Weld
            LoadContent_Welds();
            #endregion

            #region Bomb pickups
            LoadContent_Pickups();
            #endregion

            #region HUD and weapons
            LoadContent_WeaponsAndHUDSprites();
            #endregion

            // must be done after the actors are initialized
            #region Flora to attach to Blocks
            LoadContent_Flora();
            #endregion

            #region Letter block messages for success/fail
            LoadContent_LetterBlockMessages();
            #endregion

            #region Front layers
            LoadContent_FrontLayers();
            #endregion

            #region Level Music
            LoadContent_Music();
            #endregion

            // remove the layers that are not drawn
            #region Background Items (self-draw from the underlying level object)
            LoadContent_RemoveUnwantedLayers();
            #endregion

            // blank the key figures used to cache and display statistics for level
            _screenManager.AwardRepository.SetAllInstanceKeyFiguresToZero();

            // Remember what level name we are playing, and that is for Analytics and User stats
            string levelName = _screenManager.LevelRepository.GetLevelNameInternal(_currentLevelNumber);
            _screenManager.AwardRepository.SetKeyFigureLevelName(KeyFigureID.LevelPlayingName, levelName );

            #region Wind up the particles relevant to the level
            LoadContent_UpdateWeather();
            #endregion

            // Saved state is applied only after every actor, joint and HUD element has been
            // rebuilt.
            if (IsResurrected)
            {
                LoadContentResurrection();
            }
        }

        /// <summary>
        /// When BirdEnabled is true, makes one sprite per layer that holds a bird texture.
        /// Unflipped birds start at x 1200 and flipped ones at -800. y is 200 plus a random -60 to
        /// 50. Scale is 1 plus -0.3 to 0.1, or 0.85 plus -0.2 to 0 when flipped. The static bird
        /// textures are removed from the level whether or not any birds were made.
        /// </summary>
        private void LoadContent_Bird()
        {
            _birds = new List<Sprite>(1);
            bool canDrawBird = false;
            _level.GetCustomProperty("BirdEnabled", ref canDrawBird);
            if (canDrawBird)
            {
                foreach (Layer layer in _level.Layers)
                {
                    TextureItem birdItem = layer.GetBird();
                    if (birdItem != null)
                    {
                        float flyX = 1200f;
                        float flyY = 200f + GP.Helpers.RandomHelper.NextFloat(-60, 50);
                        float scale = 1f + GP.Helpers.RandomHelper.NextFloat(-0.3f, 0.1f);

                        if (birdItem.FlipHorizontally)
                        {
                            flyX = -800f; // a screens width
                            scale = 0.85f + GP.Helpers.RandomHelper.NextFloat(-0.2f, 0f);
                        }

                        Sprite sprite = new Sprite("bird", ExprState.BirdIdle, flyX, flyY, scale, this, _screenManager);
                        sprite.Load(null, null, AppearanceType.SimpleFade);
                        sprite.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
                        sprite.IsVisible = true;
                        sprite.LayerName = layer.Name;

                        // bird flies left to right, or right to left when flipped
                        sprite.SetDirection(true);
                        if (birdItem.FlipHorizontally)
                        {
                            sprite.SetDirection(false);
                        }

                        // force up-front randomness using a small time adjust, per bird created
                        sprite.Timer = GP.Helpers.RandomHelper.NextFloat(0f, 0.5f);
                        _birds.Add(sprite);
                    }
                }
            }

            _level.RemoveAllBirdTextures();

        }

        /// <summary>
        /// A level names its tutorial in the Tutorial property. OnceOnly hides it once viewed,
        /// Never always hides it, and Always or an unknown setting shows it. When the tutorial's
        /// LoadContent returns false the system is dropped, which also lets LoadContent enable the
        /// pause button.
        /// </summary>
        private void LoadContent_Tutorial()
        {
            string tutorialName = null;
            _level.GetCustomProperty("Tutorial", ref tutorialName);

            if (tutorialName == null)
            {
                return;
            }

            TutorialViewFrequency tutorialViewFreq = _screenManager.TutorialManager.TutorialViewFrequency;
            bool isTutorialAlreadySeen = _screenManager.TutorialManager.IsTutorialViewed(tutorialName);

            Logging.WriteLine("LOG: Tutorial view frequency setting is: {0}", tutorialViewFreq);

            bool viewTutorial = true;

            switch (tutorialViewFreq)
            {
                case TutorialViewFrequency.OnceOnly:
                    {
                        if (isTutorialAlreadySeen)
                        {
                            Logging.WriteLine("LOG: Tutorial with name {0} is not being shown, it has been seen already", tutorialName);
                            viewTutorial = false;
                        }
                        else
                        {
                            viewTutorial = true;
                        }

                    }
                    break;

                case TutorialViewFrequency.Always:
                    {
                        viewTutorial = true;
                    }
                    break;

                case TutorialViewFrequency.Never:
                    {
                        Logging.WriteLine("LOG: Tutorial with name {0} is not being shown, settings are to never show tutorials", tutorialName);
                        viewTutorial = false;
                    }
                    break;
                default:
                    {
                        viewTutorial = true;
                    }
                    break;
            }


            if (viewTutorial)
            {
                _tutorialSystem = new TutorialSystem(this, tutorialName);
                _tutorialSystem.Initialize();
                bool hasInitializedContent = _tutorialSystem.LoadContent();

                if (!hasInitializedContent)
                {
                    _tutorialSystem = null;
                }
            }
        }

        /// <summary>
        /// Runs after the other layer steps because they look up the Main, Ground, Flora, Pickups
        /// and VisibleArea layers by name.
        /// </summary>
        protected void LoadContent_RemoveUnwantedLayers()
        {
            _level.Layers.RemoveAll(Level.DoesNotBeginWithDraw);
        }

        protected void LoadContent_BasicTextures()
        {
            _blankTexture = this.ScreenManager.ContentManager.Load<Texture2D>(@"Textures\System\blank1x1");

            // Built in code at size 256 and stretched over the sky rectangle when drawn.
            _gradientSkyTexture = DrawingHelper.CreateGradientTextureAlpha(this.ScreenManager.GraphicsDevice, 256);

            #region Chains textures

            _chainTextureFront = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Levels\BridgeFront");
            _chainTextureFrontOrigin = new Vector2(_chainTextureFront.Width / 2f, _chainTextureFront.Height / 2f);
            _chainTextureLink = ScreenManager.ContentManager.Load<Texture2D>(@"Textures\Levels\BridgeLink");
            _chainTextureLinkOrigin = new Vector2(_chainTextureLink.Width / 2f, _chainTextureLink.Height / 2f);

            #endregion

            #region Lines

            _lineBrushPurple = new LineBrush(5, Color.Purple);
            _lineBrushPurple.Load(GerbilPhysicsGame.GraphicsDevice);

            _lineBrushYellow = new LineBrush(5, Color.Yellow);
            _lineBrushYellow.Load(GerbilPhysicsGame.GraphicsDevice);
            #endregion
        }

        /// <summary>
        /// A retry passes false and keeps what ContentManagerGameplay already holds. Otherwise it
        /// is unloaded, so the level file and its textures are loaded into it afresh.
        /// </summary>
        protected void LoadContent_PrepContentManager()
        {
            if (_isNewContentManagerRequested)
            {
                Logging.WriteLine("LOG: Trashing ContentManagerGameplay and filling it from scratch");

                _screenManager.ContentManagerGameplay.Unload();
            }
            else
            {
                Logging.WriteLine("LOG: Retaining and reusing ContentManagerGameplay");
            }
        }
        #region LoadContent_ split functions

        protected void LoadContent_Base()
        {
            base.LoadContent();
        }
        /// <summary>
        /// Loads the level file, places the layers of any named background level ahead of the
        /// level's own, and reads sky colours, weather and startup flags from custom properties.
        /// Sky colours default to white, and a level without a background reads its sky colours
        /// from itself.
        /// </summary>
        protected void LoadContent_LevelObject(string levelFilenameWithPath)
        {
            // Level loading is case sensitive
            if (levelFilenameWithPath == "Content/LevelData/Drop Uh Deuce.xml")
            {
                levelFilenameWithPath = "Content/LevelData/Drop uh Deuce.xml";
            }

            _level = Level.FromFile(levelFilenameWithPath, this.ScreenManager.ContentManagerGameplay);

            _level.SwitchColorsAndPremultiplyAlpha();
            this.ScreenManager.LevelRepository.LevelLastPlayed = _currentLevelNumber;

            _skyUpperColor = Color.White;
            _skyLowerColor = Color.White;

            string backgroundName = null;
            _level.GetCustomProperty("Background", ref backgroundName);

            if (backgroundName != null)
            {
                // add the background layers to the level object
                Level backgroundLevel = Level.FromFile(this.ScreenManager.LevelRepository.GetBackgroundFilename(backgroundName), this.ScreenManager.ContentManagerGameplay);

                backgroundLevel.SwitchColorsAndPremultiplyAlpha();
                // Inserted at index 0, so background layers come first in draw order.
                _level.Layers.InsertRange(0, backgroundLevel.Layers);

                backgroundLevel.GetCustomProperty("SkyUpperColor", ref _skyUpperColor);
                backgroundLevel.GetCustomProperty("SkyLowerColor", ref _skyLowerColor);

                // no gradient needed when the colors are the same
                if (_skyLowerColor == _skyUpperColor)
                {
                    _gradientSkyTexture = null;
                }

                string weather = string.Empty;
                _levelWeatherParticleEffectType = null;

                if (backgroundLevel.GetCustomProperty("Weather", ref weather))
                {
                    // IsDefined is case-sensitive, so the Weather value must match a
                    // ParticleEffectType name exactly even though Parse ignores case.
                    if (System.Enum.IsDefined(typeof(ParticleEffectType), weather))
                    {
                        _levelWeatherParticleEffectType = (ParticleEffectType)System.Enum.Parse(typeof(ParticleEffectType), weather, true);
                        _levelHasWeather = true;
                    }
                }
            }
            else
            {
                _level.GetCustomProperty("SkyUpperColor", ref _skyUpperColor);
                _level.GetCustomProperty("SkyLowerColor", ref _skyLowerColor);
            }

            // Weather from the background takes precedence; the level's own Weather is read only
            // when the background supplied none.
            if (_levelHasWeather == false)
            {
                string weather = string.Empty;
                _levelWeatherParticleEffectType = null;

                if (_level.GetCustomProperty("Weather", ref weather))
                {
                    if (System.Enum.IsDefined(typeof(ParticleEffectType), weather))
                    {
                        _levelWeatherParticleEffectType = (ParticleEffectType)System.Enum.Parse(typeof(ParticleEffectType), weather, true);
                        _levelHasWeather = true;
                    }
                }
            }


            _currentLevelTitle = _screenManager.LevelRepository.GetLevelNameExternal(_currentLevelNumber);

            // Reassigning through the setter now that the title is known rebuilds both title
            // strings and updates the repository.
            _currentLevelNumber = _currentLevelNumber_Backer; // recalculates the level titles

            _freezeAtStartup = false;
            _level.GetCustomProperty("FreezeAtStartup", ref _freezeAtStartup);
            // A frozen level keeps physics off until ActivatePhysicsAndTimerAndResetComboCounter
            // turns it on.
            World.Enabled = !_freezeAtStartup;

            _successIsInstant = false;
            _level.GetCustomProperty("SuccessIsInstant", ref _successIsInstant);

            _levelHasFallingLettersSuppressed = false;
            _level.GetCustomProperty("SuppressLetters", ref _levelHasFallingLettersSuppressed);
        }
        /// <summary>
        /// Simulates 12 seconds of weather before the first frame: 360 steps of 1/30 second each,
        /// spawning and advancing particles so the weather already looks under way.
        /// </summary>
        protected void LoadContent_UpdateWeather()
        {
            // start the weather up for each level, in terms of seconds
            int numOfSeconds = 12;

            // run the particles ahead in small steps so the weather is already in place
            int performanceHack = 30;
            for (int i = 0; i < (numOfSeconds * performanceHack); i++)
            {
                Update_Weather();
                _screenManager.EffectsManager.UpdateForcedParticles(1f / (float)performanceHack);
            }

        }
        /// <summary>
        /// Must run after LoadContent_GroundBlocks, which renames motor-linked texture items with
        /// the prefix that this removal looks for.
        /// </summary>
        private void LoadContent_ForegroundPostProcess()
        {
            // remove the items in foreground that are tied to ground items
            _foregroundLayer.Items.RemoveAll(item => item.Name.StartsWith(_tagPrefixIfLinkedToGroundItem));
        }
        /// <summary>
        /// Collects the items of all Draw_Foreground layers into one layer that copies name, scroll
        /// speed and visibility from the layer named exactly Draw_Foreground, which must exist.
        /// Auto-scroll is turned off for it.
        /// </summary>
        protected void LoadContent_Foreground()
        {
            _foregroundLayer = new Layer();
            _foregroundLayer.Items = new List<Item>(32);

            // accept Draw_Foreground, Draw_Foreground_01, Draw_Foreground_02 etc. items
            foreach (Layer layer in _level.Layers)
            {
                if (layer.Name.StartsWith("Draw_Foreground"))
                {
                    foreach (Item item in layer.Items)
                    {
                        _foregroundLayer.Items.Add(item);
                    }
                }
            }

            // copies the visibility, parallax and name 
            Layer sourceHavingProperties = _level.GetLayerByName("Draw_Foreground");
            _foregroundLayer.Name = sourceHavingProperties.Name;
            _foregroundLayer.ScrollSpeed = sourceHavingProperties.ScrollSpeed;
            _foregroundLayer.IsAutoScroll = false;
            _foregroundLayer.Visible = sourceHavingProperties.Visible;

            // remove them from the drawable Layers collection now they are in the _foregroundLayer so they do not draw twice
            _level.Layers.RemoveAll(Level.DoesBeginWithDraw_Foreground);
        }
        /// <summary>
        /// Reads start and end position and zoom from custom properties, zero when absent; zoom
        /// uses only the X of each vector, scaled by the dashboard factor. The play area comes from
        /// a VisibleArea layer holding exactly one rectangle, otherwise it stays empty. The camera
        /// moves smoothly from start to end.
        /// </summary>
        protected virtual void LoadContent_Camera()
        {
            Vector2 startPos = Vector2.Zero;
            _level.GetCustomProperty("CameraStartPosition", ref startPos);

            Vector2 endPos = Vector2.Zero;
            _level.GetCustomProperty("CameraEndPosition", ref endPos);

            Vector2 startZoom = Vector2.Zero;
            _level.GetCustomProperty("CameraStartZoom", ref startZoom);

            Vector2 endZoom = Vector2.Zero;
            _level.GetCustomProperty("CameraEndZoom", ref endZoom);


            Rectangle r = Rectangle.Empty;
            Layer layerPlayArea = _level.GetLayerByName("VisibleArea");

            if (layerPlayArea != null && layerPlayArea.Items.Count == 1 && layerPlayArea.Items[0] is RectangleItem)
            {
                RectangleItem item = (RectangleItem)layerPlayArea.Items[0];
                r = new Rectangle((int)item.Position.X, (int)item.Position.Y, (int)item.Width, (int)item.Height);
            }

            // the sky backdrop covers the play area plus a margin
            int margin = 20;
            // Example: play area (0, 0, 1280, 720) gives a sky rectangle of (-20, -20, 1320, 722).
            _skyRectangle =
                new Rectangle(
                r.X - margin,
                r.Y - margin,
                r.Width + margin * 2,
                r.Height + 2);

            CameraSetting cameraSetting = new CameraSetting();
            cameraSetting.currentPosition = startPos;
            cameraSetting.currentZoom = startZoom.X * Dashboard.CameraZoomFactorRelativeToBaseline;
            cameraSetting.targetPosition = endPos;
            cameraSetting.targetZoom = endZoom.X * Dashboard.CameraZoomFactorRelativeToBaseline;
            cameraSetting.playArea = r;
            cameraSetting.isFrozen = false;
            cameraSetting.isTutorialMode = false;
            cameraSetting.isToMoveSmoothly = true;

            cz.Configure(cameraSetting);

            Logging.WriteLine("LOG: Camera start pos {0} zoom {1}, end pos {2} zoom {3}", cameraSetting.currentPosition.ToString(), cameraSetting.currentZoom, cameraSetting.targetPosition.ToString(), cameraSetting.targetZoom);
            Logging.WriteLine("LOG: Camera play area top {0} left {1}, width {2} height {3}",
                cz.PlayArea.X.ToString(),
                cz.PlayArea.Y.ToString(),
                cz.PlayArea.Width.ToString(),
                cz.PlayArea.Height.ToString());
        }
        /// <summary>
        /// Levels up to 24 use the first playlist style and later levels the second.
        /// </summary>
        protected virtual void LoadContent_Music()
        {
            Audio.PlaylistStyle style = Audio.PlaylistStyle.Lighthearted_01;

            if (_currentLevelNumber <= 24)
            {
                style = Audio.PlaylistStyle.Lighthearted_01;
            }
            else
            {
                style = Audio.PlaylistStyle.Lighthearted_02;
            }

            _screenManager.MusicManager.SetPlaylistStyle(style);
        }
        /// <summary>
        /// Turns each rectangle on the Messages layer into a message at its position, with the
        /// item's name as the text.
        /// </summary>
        private void LoadContent_PlayGuideMessages()
        {
            Layer layerMessages = _level.GetLayerByName("Messages");
            if (layerMessages != null)
            {
                foreach (Item item in layerMessages.Items)
                {
                    if (item is RectangleItem)
                    {
                        RectangleItem tempDefinition = (RectangleItem)item;
                        LevelMessage message = new LevelMessage { Position = new Vector2(tempDefinition.Position.X, tempDefinition.Position.Y), Text = tempDefinition.Name };

                        _levelMessages.Add(message);
                    }
                }
            }
        }

        /// <summary>
        /// LoadContent for Bombs and Detonators
        /// </summary>
        private void LoadContent_WeaponsAndHUDSprites()
        {

            // Starting counts come from the X of the Bombs, Exploders and Disints properties, and
            // a count above zero or a matching pickup enables the weapon. Enabled slots stack down
            // from y 75, each taking a gap of 10 plus 70, so with all three enabled they sit at
            // 85, 165 and 245. Icons, touch rectangles, the default selection and the undo sprites
            // follow.
            _HUD_WeaponFont = _screenManager.SpriteFonts.MenuSpriteFont;
            _offsetXWeaponCount = 62f;

            // these are all overridable based upon custom properties in the _level object
            _bombsEnabled = false;
            _explodersEnabled = false;
            _disintsEnabled = false;

            // These early assignments run before the slot positions are known, so the count draw
            // positions are rebuilt by the reassignments at the end.
            _bombsLeft = 0;
            _explodersLeft = 0;
            _disintsLeft = 0;

            Vector2 bombs = Vector2.Zero;
            Vector2 explodersOrEPSs = Vector2.Zero;
            Vector2 disints = Vector2.Zero;

            if (_level.GetCustomProperty("Bombs", ref bombs))
            {
                _bombsLeft = (int)bombs.X;
            }

            if (_level.GetCustomProperty("Exploders", ref explodersOrEPSs))
            {
                _explodersLeft = (int)explodersOrEPSs.X;
            }

            if (_level.GetCustomProperty("Disints", ref disints))
            {
                _disintsLeft = (int)disints.X;
            }

            if (_bombsLeft > 0)
            {
                _bombsEnabled = true;
            }

            if (_explodersLeft > 0)
            {
                _explodersEnabled = true;
            }

            if (_disintsLeft > 0)
            {
                _disintsEnabled = true;
            }

            if (_pickupTypesUsed != null)
            {
                foreach (PickupType pickupType in _pickupTypesUsed)
                {
                    if (pickupType == PickupType.Bomb)
                    {
                        _bombsEnabled = true;
                    }
                    if (pickupType == PickupType.Exploder)
                    {
                        _explodersEnabled = true;
                    }
                    if (pickupType == PickupType.Disintegrator)
                    {
                        _disintsEnabled = true;
                    }
                }
            }
            float pos_x = 177f;

            float pos_y;

            pos_y = 75f;

            if (_bombsEnabled)
            {
                pos_y += 10f;
                _HUD_BombPosition = new Vector2(pos_x, pos_y) + GerbilPhysicsGame.PushVectorToGetTopLeftMovement;
                pos_y += 70f;
            }

            if (_explodersEnabled)
            {
                pos_y += 10f;
                _HUD_ExploderPosition = new Vector2(pos_x, pos_y) + GerbilPhysicsGame.PushVectorToGetTopLeftMovement;
                pos_y += 70f;
            }

            if (_disintsEnabled)
            {
                pos_y += 10f;
                _HUD_DisintPosition = new Vector2(pos_x, pos_y) + GerbilPhysicsGame.PushVectorToGetTopLeftMovement;
                pos_y += 70f;
            }

            int xAdjust = -100; // extends the touch area out to the left for fat fingers
            int yAdjust = -6;

            int edgeWH = 195; // touch area width
            int widthMid = 80; // touch area height

            // Each touch rectangle starts 100 left and 6 above the slot and is 195 wide by 80
            // tall, so it covers more than the button.
            _spriteBomb = new Sprite("hud bomb", ExprState.None, _HUD_BombPosition.X - 25, _HUD_BombPosition.Y + 25, 1f, this, _screenManager);
            _spriteBomb.Load(Dashboard.DimsTexturesHUDBomb, _screenManager.BombTextureIcon, null, AppearanceType.Bounce);
            _spriteBomb.SetTouchRectangleHUDCoords(_HUD_BombPosition.X + xAdjust, _HUD_BombPosition.Y + yAdjust, edgeWH, widthMid);
            _spriteBomb.SetFade(1f); // avoids the default fade-in that looks nice on app start, also means a resurrect doesnt have to switch off the animation either
            _spriteBomb.IsVisible = true;

            _spriteExploder = new Sprite("hud exploder", ExprState.None, _HUD_ExploderPosition.X - 25, _HUD_ExploderPosition.Y + 33, 1f, this, _screenManager);
            _spriteExploder.Load(Dashboard.DimsTexturesHUDExploder, _screenManager.ExploderTexture, null, AppearanceType.Bounce);
            _spriteExploder.SetTouchRectangleHUDCoords(_HUD_ExploderPosition.X + xAdjust, _HUD_ExploderPosition.Y + yAdjust, edgeWH, widthMid);
            _spriteExploder.SetFade(1f); // avoids the default fade-in that looks nice on app start, also means a resurrect doesnt have to switch off the animation either
            _spriteExploder.IsVisible = true;

            _spriteDisint = new Sprite("hud disint", ExprState.None, _HUD_DisintPosition.X - 25, _HUD_DisintPosition.Y + 34, 1f, this, _screenManager);
            _spriteDisint.Load(Dashboard.DimsTexturesHUDDisint, _screenManager.DisintegratorTexture, null, AppearanceType.Bounce);
            _spriteDisint.SetTouchRectangleHUDCoords(_HUD_DisintPosition.X + xAdjust, _HUD_DisintPosition.Y + yAdjust, edgeWH, widthMid);
            _spriteDisint.SetFade(1f); // avoids the default fade-in that looks nice on app start, also means a resurrect doesnt have to switch off the animation either
            _spriteDisint.IsVisible = true;

            // Needs at least one enabled weapon. With none, indexing the empty list inside it
            // throws before the explicit exception below.
            AdjustHUDWeaponTouchRectangles();

            _weaponSelectedSprite = null;

            // the selected weapon defaults to the first enabled one in the order bomb, exploder, disintegrator
            if (_disintsEnabled)
            {
                // Checks run from lowest to highest priority, so each later enabled weapon
                // overwrites an earlier choice and bomb wins when present.
                _weaponSelectedType = WeaponType.Disint;
                _weaponSelectedSprite = _spriteDisint;
            }

            if (_explodersEnabled)
            {
                _weaponSelectedType = WeaponType.Exploder;
                _weaponSelectedSprite = _spriteExploder;
            }

            if (_bombsEnabled)
            {
                _weaponSelectedType = WeaponType.Bomb;
                _weaponSelectedSprite = _spriteBomb;
            }

            SetWeaponSelectedOnHUD(_weaponSelectedType, false);

            if (_weaponSelectedSprite == null)
            {
                throw new Exception("GAMEPLAYSCREEN: Cannot determine default weapon");
            }

            // Undo anchor at (1015, 110) from the top right; its touch area is 200 by 120,
            // starting 110 left and 55 above the anchor.
            Vector2 rightAlignAnchor = new Vector2(1015f, 110f) + GerbilPhysicsGame.PushVectorToGetTopRightMovement;
            _spriteBombUndo = new Sprite("hud bomb undo", ExprState.None, rightAlignAnchor.X, rightAlignAnchor.Y, 1.1f, this, _screenManager);
            _spriteBombUndo.Load(Dashboard.DimsTexturesHUDBombUndo, _screenManager.BombUndoTextureIcon, null, AppearanceType.SimpleFade, 0.33F);
            _spriteBombUndo.SetTouchRectangleHUDCoords(rightAlignAnchor.X - 110, rightAlignAnchor.Y - 55, 200, 120);
            _spriteBombUndo.SetFade(0); // avoids the default fade-in that looks nice on app start, also means a resurrect doesnt have to switch off the animation either
            _spriteBombUndo.IsVisible = false;

            _spriteBombUndoTapped = new Sprite("hud bomb undo tapped", ExprState.None, rightAlignAnchor.X, rightAlignAnchor.Y, 1f, this, _screenManager);
            _spriteBombUndoTapped.Load(Dashboard.DimsTexturesHUDBombUndo, _screenManager.BombUndoTextureIcon, null, AppearanceType.Bounce);
            _spriteBombUndoTapped.SetFade(0); // avoids the default fade-in that looks nice on app start, also means a resurrect doesnt have to switch off the animation either
            _spriteBombUndoTapped.IsVisible = false;


            _bombsLeft = _bombsLeft; // updates string and positions
            _explodersLeft = _explodersLeft;
            _disintsLeft = _disintsLeft;
        }

        // the topmost and bottommost weapon touch areas are enlarged, better than missing taps
        private void AdjustHUDWeaponTouchRectangles()
        {
            List<Sprite> sprites = new List<Sprite>(4);

            if (_bombsEnabled)
            {
                sprites.Add(_spriteBomb);
            }

            if (_explodersEnabled)
            {
                sprites.Add(_spriteExploder);
            }

            if (_disintsEnabled)
            {
                sprites.Add(_spriteDisint);
            }

            // With one weapon, first and last are the same sprite and both changes apply. Example:
            // a rectangle with top 79 and height 80 becomes top 39, height 120, then height 123.
            Sprite first = sprites[0];
            Sprite last = sprites[sprites.Count - 1];

            int largerNumber = 40;
            int smallerNumber = 3;
            first.SetTouchRectangleHUDCoords(first.TouchRectangleHUD.Left, first.TouchRectangleHUD.Top - largerNumber, first.TouchRectangleHUD.Width, first.TouchRectangleHUD.Height + largerNumber);
            last.SetTouchRectangleHUDCoords(last.TouchRectangleHUD.Left, last.TouchRectangleHUD.Top, last.TouchRectangleHUD.Width, last.TouchRectangleHUD.Height + smallerNumber);
        }

        /// <summary>
        /// finds the success and failure thresholds
        /// </summary>
        private void LoadContent_Threshold()
        {
            // Cull box centred on the play area, three times its width and four times its height;
            // Update culls actors against it on each tick.
            Vector2 cullCenter = new Vector2(cz.PlayArea.Center.X, cz.PlayArea.Center.Y);
            _cullArea = new FarseerPhysics.Collision.AABB(cullCenter, cz.PlayArea.Width * 3f, cz.PlayArea.Height * 4f);

            bool needsStillnessCheck = true;
            // Stillness check defaults to true and failure time to 6 seconds; both thresholds
            // share these values.
            _level.GetCustomProperty("SuccessNeedsStillnessCheck", ref needsStillnessCheck);

            float failureTime = 6f;
            _level.GetCustomProperty("FailureTime", ref failureTime);

            // A Main layer item named Threshold is required. An optional ThresholdFail item makes
            // a second threshold with the success flag false.
            RectangleItem itemThreshold = (RectangleItem)_level.GetLayerByName("Main").GetItemByName("Threshold");

            bool isRectangle = false;
            itemThreshold.GetCustomProperty("IsRectangle", ref isRectangle);

            Threshold thresholdTemp = new Threshold("thresholdSuccess", true, new Vector2(itemThreshold.Position.X, itemThreshold.Position.Y), itemThreshold.Width, itemThreshold.Height, isRectangle, needsStillnessCheck, _successIsInstant, failureTime, World, this, this.ScreenManager);
            thresholdTemp.Load(null, null);
            _threshold = thresholdTemp;
            _actors.Add(thresholdTemp);

            // Threshold's pass and fail events are static; Dispose removes both handlers.
            Threshold.EventOnLevelFailed += OnLevelFailed_NoStuff;
            Threshold.EventOnLevelPassed += OnLevelPassed;

            RectangleItem itemThresholdFail = (RectangleItem)_level.GetLayerByName("Main").GetItemByName("ThresholdFail");
            if (itemThresholdFail != null)
            {

                bool isRectangle2 = false;
                itemThresholdFail.GetCustomProperty("IsRectangle", ref isRectangle2);

                Threshold thresholdTemp2 = new Threshold("thresholdFail", false, new Vector2(itemThresholdFail.Position.X, itemThresholdFail.Position.Y), itemThresholdFail.Width, itemThresholdFail.Height, isRectangle2, needsStillnessCheck, _successIsInstant, failureTime, World, this, this.ScreenManager);
                thresholdTemp2.Load(null, null);
                _thresholdFail = thresholdTemp2;
                _actors.Add(thresholdTemp2);
            }

            // A fresh start reveals the threshold after one second; a resurrection skips the
            // reveal.
            if (!IsResurrected)
            {
                // reveal threshold at start up - if already visible then nothing will happen
                _timerCollection.Create(1f, false, (TimerInterpolator.Timer timer) =>
                {
                    _threshold.ShowThresholdDuringLevelStartup();
                    timer = null;
                });
            }

        }

        /// <summary>
        /// Moves layers starting with Draw_Front_ into _frontLayers and removes them from the level
        /// so only Draw_FrontParallax draws them.
        /// </summary>
        protected void LoadContent_FrontLayers()
        {
            foreach (Layer layer in _level.Layers)
            {
                if (layer.Name.StartsWith("Draw_Front_"))
                {
                    _frontLayers.Add(layer);
                }
            }
            _level.Layers.RemoveAll(Level.DoesBeginWithDraw_Front_);
        }

        /// <summary>
        /// Picks one of three failure texts and one of five success texts at random, or the saved
        /// indices when resurrecting, and builds letter blocks for each. The payloads later enable
        /// their bodies so the letters drop in.
        /// </summary>
        private void LoadContent_LetterBlockMessages()
        {
            if (_levelHasFallingLettersSuppressed)
            {
                _letterBlockMessageActors_Failure = new List<Actor>();
                _letterBlockMessageActors_Wipeout = new List<Actor>();

                return;
            }
            List<string> listOfMessages_failures = new List<string> { GP.Localisation.GameplayScreenResource.LetterBlocks_Failure_01, GP.Localisation.GameplayScreenResource.LetterBlocks_Failure_02, GP.Localisation.GameplayScreenResource.LetterBlocks_Failure_03 };
            if (IsResurrected)
            {
                _letterBlockMessageFailureChoice = _tombStoneState.LetterBlockMessageFailureChoice;
            }
            else
            {
                _letterBlockMessageFailureChoice = listOfMessages_failures.GetRandomIndex();
            }
            _letterBlockMessageActors_Failure = CreateLetterBlocks(listOfMessages_failures[_letterBlockMessageFailureChoice], _screenManager.CurveDown, true);

            List<string> listOfMessages_success = new List<string> { GP.Localisation.GameplayScreenResource.LetterBlocks_Success_01, GP.Localisation.GameplayScreenResource.LetterBlocks_Success_02, GP.Localisation.GameplayScreenResource.LetterBlocks_Success_03, GP.Localisation.GameplayScreenResource.LetterBlocks_Success_04, GP.Localisation.GameplayScreenResource.LetterBlocks_Success_05 };
            if (IsResurrected)
            {
                _letterBlockMessageWipeoutChoice = _tombStoneState.LetterBlockMessageWipeoutChoice;
            }
            else
            {
                _letterBlockMessageWipeoutChoice = listOfMessages_success.GetRandomIndex();
            }
            _letterBlockMessageActors_Wipeout = CreateLetterBlocks(listOfMessages_success[_letterBlockMessageWipeoutChoice], _screenManager.CurveUp, true);
        }

        /// <summary>
        /// finds the flora actors objects and any paths and attaches suitable waypointing objects to automatically animate the flora
        /// </summary>
        private void LoadContent_Flora()
        {
            // Texture items become Flora actors whose type depends on the texture file name, and
            // an unknown name throws. BombForce defaults to 12. Paths are handled after all flora
            // exist; each attaches to the flora under its first point, or else under its last
            // point with the waypoints reversed.
            Layer floraLayer = _level.GetLayerByName("Flora");
            if (floraLayer == null)
            {
                return;
            }

            // collect the paths first so the actors they attach to exist when they are processed
            List<PathItem> paths = new List<PathItem>();

            foreach (Item item in floraLayer.Items)
            {
                if (item is TextureItem)
                {
                    TextureItem o = (TextureItem)item;
                    float x = o.Position.X;
                    float y = o.Position.Y;

                    string textureFilename = o.GetTextureName();

                    FloraType floraType = GetFloraType(textureFilename);

                    float bombForce = 12f;
                    item.GetCustomProperty("BombForce", ref bombForce);

                    // don't create if already removed before tombstoning
                    if (IsActorCreationAppropriate(o.Name))
                    {
                        Flora flora = new Flora(o.Name, x, y, floraType, bombForce, o.Scale, o.Rotation, o.TintColor, World, this, this.ScreenManager);
                        flora.Load(o.texture, null);
                        _actors.Add(flora);
                    }
                }
                if (item is PathItem)
                {
                    paths.Add((PathItem)item);
                }
            }

            // now the paths
            foreach (PathItem path in paths)
            {
                Vector2 location = path.Position;
                Vector2 locationOffset = Vector2.Zero;
                Vector2 endLocation = path.WorldPoints[path.WorldPoints.Length - 1];
                Vector2 endLocationOffset = Vector2.Zero;

                TextureItem firstTextureItem = _level.GetLayerByName("Flora").GetTextureItemByIntersectingPoint(location, ref locationOffset);
                TextureItem endTextureItem = _level.GetLayerByName("Flora").GetTextureItemByIntersectingPoint(endLocation, ref endLocationOffset);

                float speed = 20f;
                path.GetCustomProperty("Speed", ref speed);
                float linger1 = 0f;
                path.GetCustomProperty("InitialDelay", ref linger1);
                float linger2 = 0f;
                path.GetCustomProperty("EndDelay", ref linger2);
                bool wrap = true;
                path.GetCustomProperty("WrapAtEnd", ref wrap);

                Actor theActor = null;
                bool isReversed = false;
                if (firstTextureItem != null)
                {
                    theActor = _actors.GetActorWithTagName(firstTextureItem.Name);

                    isReversed = false;

                }
                else if (endTextureItem != null)
                {
                    theActor = _actors.GetActorWithTagName(endTextureItem.Name);
                    isReversed = true;
                }
                else
                {
                    string msg = "LOG: LoadContent_Flora: Flora Path with tag " + path.Name + " is not attached to any Flora, it is not being created";
                    Logging.WriteLine(msg);
                    continue;
                }

                if (theActor != null)
                {
                    if (theActor is Flora)
                    {
                        Flora floraActor = (Flora)theActor;
                        // build the waypoints, reversed when the path is attached at its end
                        List<Vector2> wayPoints = new List<Vector2>(4);
                        foreach (Vector2 point in path.WorldPoints)
                        {
                            wayPoints.Add(point);
                        }
                        if (isReversed)
                        {
                            wayPoints.Reverse();
                        }
                        // WrapAtEnd defaults to true; false makes the flora turn back along the
                        // path at the end.
                        WaypointEndBehaviour endBehaviour = WaypointEndBehaviour.Reverse;
                        if (wrap)
                        {
                            endBehaviour = WaypointEndBehaviour.Wrap;
                        }
                        floraActor.WaypointController = new WaypointController(floraActor.Position, linger1, wayPoints, speed, endBehaviour, linger2);
                        // Kinematic, so the waypoint controller moves the body while forces and
                        // collisions do not push it.
                        floraActor.Body.BodyType = FarseerPhysics.Dynamics.BodyType.Kinematic;
                    }
                }
            }
        }

        /// <summary>
        /// Maps texture file names to flora types; both toad textures give Toad, and any other name
        /// throws.
        /// </summary>
        private FloraType GetFloraType(string textureFilename)
        {
            switch (textureFilename)
            {
                case "GrassProps-B.png":
                    return FloraType.Watermelon;

                case "GrassProps-C.png":
                    return FloraType.Pumpkin;

                case "MountProps-A.png":
                    return FloraType.Penguin;

                case "HeavPen.png":
                    return FloraType.FlyingPenguin;

                case "IslePropsAsm.png":
                    return FloraType.Skull;

                case "IslePropsBsm.png":
                    return FloraType.Chest;

                case "ToadBlockA.png":
                    return FloraType.Toad;

                case "ToadBlockB.png":
                    return FloraType.Toad;

                case "SphinxNose.png":
                    return FloraType.Nose;

                default:
                    throw new Exception("unknown flora");
            }
        }
        /// <summary>
        /// Creates a pickup at the centre of each rectangle on the Pickups layer. PickupType is
        /// parsed case-insensitively and defaults to Bomb when absent. The values Slingshot,
        /// Gatling and Rope leave the type at Bomb and are not added to _pickupTypesUsed.
        /// </summary>
        private void LoadContent_Pickups()
        {
            Layer pickuppableBoombLayer = _level.GetLayerByName("Pickups");
            if (pickuppableBoombLayer == null)
            {
                return;
            }

            _pickupTypesUsed = new List<PickupType>(2);

            foreach (Item item in pickuppableBoombLayer.Items)
            {
                if (item is RectangleItem)
                {
                    RectangleItem rectItem = (RectangleItem)item;
                    float x = rectItem.Position.X + (0.5f * rectItem.Width);
                    float y = rectItem.Position.Y + (0.5f * rectItem.Height);

                    // optional custom pickup type, defaults to bomb
                    PickupType pickupType = PickupType.Bomb;
                    string stringPopupType = null;
                    if (rectItem.GetCustomProperty("PickupType", ref stringPopupType))
                    {
                        if (stringPopupType != "Slingshot" && stringPopupType != "Gatling" && stringPopupType != "Rope")
                        {
                            pickupType = (PickupType)Enum.Parse(typeof(PickupType), stringPopupType, ignoreCase: true);
                            _pickupTypesUsed.Add(pickupType);
                        }
                    }
                    else
                    {
                        _pickupTypesUsed.Add(pickupType);
                    }
                    // don't create if already removed before tombstoning
                    if (IsActorCreationAppropriate(rectItem.Name))
                    {
                        Pickup pickup = new Pickup(rectItem.Name, x, y,
                            pickupType,
                            World, this, this.ScreenManager);
                        pickup.Load(null, null);
                        _actors.Add(pickup);
                    }
                }
            }
        }

        /// <summary>
        /// finds the chains and attaches them to the blocks created in LoadContent_MainBlocks()
        /// </summary>
        private void LoadContent_Chains()
        {
            // For each Chain_ path: finds the rectangle under each end in Main, else in Ground;
            // builds small dynamic bodies along the path and links them with revolute joints; then
            // joins the first and last bodies to those rectangles' actors. Body tags are
            // name_Body_i and joint tags name_Joint_n, plus name_Joint_Start and name_Joint_End.
            foreach (PathItem path in _chainListAsPathItem)
            {
                int count = path.WorldPoints.Length;

                #region

                Vector2 positionWithOriginalOffset = path.Position;
                Vector2 offsetWithOriginalOffset = Vector2.Zero;

                Vector2 endPositionWithoutOffset = path.WorldPoints[count - 1];
                Vector2 endOffsetWithOriginalOffset = Vector2.Zero;

                RectangleItem itemOpening = _level.GetLayerByName("Main").GetRectItemByIntersectingPoint(positionWithOriginalOffset, ref offsetWithOriginalOffset);
                RectangleItem itemClosing = _level.GetLayerByName("Main").GetRectItemByIntersectingPoint(endPositionWithoutOffset, ref endOffsetWithOriginalOffset);

                if (itemOpening == null)
                {
                    // maybe we are attached to a "ground" object to which the bridge should attach
                    itemOpening = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(positionWithOriginalOffset, ref offsetWithOriginalOffset);
                }

                if (itemClosing == null)
                {
                    itemClosing = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(endPositionWithoutOffset, ref endOffsetWithOriginalOffset);
                }

                #endregion


                #region Raw Gleed Item data


                Color borderColor = Dashboard.GameDefaultPrimitiveBorderColor;
                path.GetCustomProperty("BorderColor", ref borderColor);

                Color defaultColor;
                // The editor's default colour is replaced by the game's default colour; any other
                // line colour is kept.
                if (path.LineColor == Dashboard.GleedDefaultPrimitiveColor)
                {
                    defaultColor = Dashboard.GameDefaultPrimitiveColor;
                }
                else
                {
                    defaultColor = path.LineColor;
                }

                float link1BreakForce = 10000f;
                path.GetCustomProperty("Breakpoint", ref link1BreakForce);

                float mass = 0.05f;
                path.GetCustomProperty("Mass", ref mass);


                bool isIgnoredByThreshold = true;
                path.GetCustomProperty("IsIgnoredByThreshold", ref isIgnoredByThreshold);
#endregion

                #region
                // Each end is moved 20 units inward along the line between the ends, and a chain
                // whose moved ends lie under 20 apart is skipped. Example: ends 100 apart measure
                // 60 and the chain is built; ends 50 apart measure 10 and it is skipped.
                Vector2 delta = endPositionWithoutOffset - positionWithOriginalOffset;
                delta.Normalize();
                delta = delta * 20;

                Vector2 locationOpening = positionWithOriginalOffset + delta;
                Vector2 locationClosing = endPositionWithoutOffset - delta;

                if (Vector2.Distance(locationOpening, locationClosing) < 20f)
                {
                    string msg = "LOG: Warning: Chain " + path.Name + " is too short, it is not being created";
                    Logging.WriteLine(msg);
                    continue;
                }

                // transform path to sim units
                FarseerPhysics.Common.Path simPath = new FarseerPhysics.Common.Path();
                foreach (Vector2 point in path.WorldPoints)
                {
                    simPath.Add(ConvertUnits.ToSimUnits(point));
                }

                // obtain path length
                float linkRequestedLength = 26f;
                path.GetCustomProperty("LinkLength", ref linkRequestedLength);
                float length = ConvertUnits.ToWorldUnits(simPath.GetLength());
                // Example: a path 260 world units long with link length 26 gives 10 links.
                int numberOfLinks = (int)(length / linkRequestedLength);

                //setup a rectangle to represent a single chain link
                FarseerPhysics.Collision.Shapes.PolygonShape shape = new FarseerPhysics.Collision.Shapes.PolygonShape(FarseerPhysics.Common.PolygonTools.CreateRectangle(0.1f, 0.1f), 20f);

                // create the chain bodyParts
                List<FarseerPhysics.Dynamics.Body> bodyParts = FarseerPhysics.Factories.PathManager.EvenlyDistributeShapesAlongPath(World, simPath, shape, FarseerPhysics.Dynamics.BodyType.Dynamic, numberOfLinks);

                int i = 0;
                string tagNameBase = path.Name + "_Body_";
                foreach (FarseerPhysics.Dynamics.Body body in bodyParts)
                {
                    // Each body carries its tag string as UserData, which the tombstone uses to
                    // match saved states to bodies.
                    body.UserData = tagNameBase + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    i++;

                    body.Friction = 0.2f;
                    body.Mass = mass;
                }
                #endregion
                #region

                // attach the bodyParts together
                float linkAnchor = 0.1f;
                path.GetCustomProperty("LinkAnchor", ref linkAnchor);

                List<FarseerPhysics.Dynamics.Joints.RevoluteJoint> joint = FarseerPhysics.Factories.PathManager.AttachBodiesWithRevoluteJoint(World, bodyParts,
                                                                                                                new Vector2(0f, -linkAnchor),
                                                                                                                new Vector2(0f, linkAnchor), false, false);
                // remove the joints that were broken before tombstoning
                string tagNameBaseForJoints = path.Name + "_Joint_";
                // When resurrecting, joints whose tags are missing from the saved joint list are
                // removed, so links broken before the save stay broken.
                for (int n = 0; n < joint.Count; n++)
                {
                    string tagName = tagNameBaseForJoints + n.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (!IsJointCreationAppropriate(tagName))
                    {
                        World.RemoveJoint(joint[n]);
                    }
                }
                // tag the joints and give them a breaking point
                for (int n = 0; n < joint.Count; n++)
                {
                    // Every link joint gets its tag, the Breakpoint value (default 10000) and the
                    // OnJointBroken handler, and its tag is added to _jointList.
                    string tagName = tagNameBaseForJoints + n.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    FarseerPhysics.Dynamics.Joints.RevoluteJoint j = joint[n];
                    j.UserData = tagName;
                    j.Breakpoint = link1BreakForce;
                    j.Broke += this.OnJointBroken;
                    _jointList.Add(tagName);
                }
                #endregion


                // secure the chain to the block - this would more often be a plank or building
                #region

                if (itemOpening != null)
                {
                    FarseerPhysics.Dynamics.Body bodyOpening = _actors.GetBodyFromActorWithTagName(itemOpening.Name);
                    if (bodyOpening != null)
                    {
                        string tagName = tagNameBaseForJoints + "Start";
                        if (IsJointCreationAppropriate(tagName))
                        {
                            // Joins the first chain body at its centre to the block at the offset
                            // the intersect lookup returned.
                            FarseerPhysics.Dynamics.Joints.RevoluteJoint revJointOpening = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(bodyParts[0], bodyOpening, Vector2.Zero, ConvertUnits.ToSimUnits(offsetWithOriginalOffset));
                            revJointOpening.UserData = tagName;
                            revJointOpening.Breakpoint = link1BreakForce;
                            revJointOpening.Broke += this.OnJointBroken;
                            World.AddJoint(revJointOpening);
                            _jointList.Add(tagName);
                        }
                    }
                }

                if (itemClosing != null)
                {
                    FarseerPhysics.Dynamics.Body bodyClosing = _actors.GetBodyFromActorWithTagName(itemClosing.Name);
                    if (bodyClosing != null)
                    {
                        string tagName = tagNameBaseForJoints + "End";
                        if (IsJointCreationAppropriate(tagName))
                        {
                            FarseerPhysics.Dynamics.Joints.RevoluteJoint revJointClosing = new FarseerPhysics.Dynamics.Joints.RevoluteJoint(bodyParts[bodyParts.Count - 1], bodyClosing, Vector2.Zero, ConvertUnits.ToSimUnits(endOffsetWithOriginalOffset));
                            revJointClosing.UserData = tagName;
                            revJointClosing.Breakpoint = link1BreakForce;
                            revJointClosing.Broke += this.OnJointBroken;
                            World.AddJoint(revJointClosing);
                            _jointList.Add(tagName);
                        }
                    }
                }
                #endregion

                // retain references for drawing and tombstone purposes
                _chainListAsBodyList.Add(bodyParts);
            }
        }

        private void LoadContent_Welds()
        {
            // Each Weld_ path must have exactly two points. The rectangle under each end, in Main
            // or else Ground, marks its actor as welded, and a weld joint is made only when both
            // ends hit a rectangle. Breakpoint defaults to float.MaxValue.
            foreach (PathItem path in _weldListAsPathItem)
            {
                if (path.LocalPoints.Length != 2)
                {
                    Logging.WriteLine("WARNING: Weld definition has more than two points, ignoring it.");
                    continue;
                }

                Vector2 positionWithOriginalOffset = path.Position;
                Vector2 offsetWithOriginalOffset = Vector2.Zero;

                Vector2 endPositionWithoutOffset = path.WorldPoints[1];
                Vector2 endOffsetWithOriginalOffset = Vector2.Zero;

                // Half of the vector from the first point to the second.
                Vector2 defaultToCentralisePointsForWeldConjunction = (endPositionWithoutOffset - positionWithOriginalOffset) / 2f;


                RectangleItem itemOpening = _level.GetLayerByName("Main").GetRectItemByIntersectingPoint(positionWithOriginalOffset, ref offsetWithOriginalOffset);
                RectangleItem itemClosing = _level.GetLayerByName("Main").GetRectItemByIntersectingPoint(endPositionWithoutOffset, ref endOffsetWithOriginalOffset);

                if (itemOpening == null)
                {
                    itemOpening = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(positionWithOriginalOffset, ref offsetWithOriginalOffset);
                }

                if (itemClosing == null)
                {

                    itemClosing = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(endPositionWithoutOffset, ref endOffsetWithOriginalOffset);
                }

                float linkBreakForce = float.MaxValue;
                path.GetCustomProperty("Breakpoint", ref linkBreakForce);

                FarseerPhysics.Dynamics.Body bodyOpening = null;
                if (itemOpening != null)
                {
                    bodyOpening = _actors.GetBodyFromActorWithTagName(itemOpening.Name);
                    Actor actorOpening = _actors.GetActorWithTagName(itemOpening.Name);
                    if (actorOpening != null)
                    {
                        actorOpening.IsWelded = true;
                    }
                }

                FarseerPhysics.Dynamics.Body bodyClosing = null;
                if (itemClosing != null)
                {
                    bodyClosing = _actors.GetBodyFromActorWithTagName(itemClosing.Name);
                }
                if (itemClosing != null)
                {
                    Actor actorClosing = _actors.GetActorWithTagName(itemClosing.Name);
                    if (actorClosing != null)
                    {
                        actorClosing.IsWelded = true;
                    }
                }

                if (itemOpening == null || itemClosing == null)
                {
                    Logging.WriteLine("LOG: WARNING: One end of the weld is not attached, skipping weld creation for: {0}", path.Name);
                    continue;
                }


                bool pullTogether = false;
                path.GetCustomProperty("PullTogether", ref pullTogether);

                // Without PullTogether, both anchors move to the midpoint between the ends, so
                // they coincide in the world and the bodies are held where they were placed.
                // Example: ends (0, 0) and (40, 0) shift the first anchor by (20, 0) and the
                // second by (-20, 0).
                if (!pullTogether)
                {
                    offsetWithOriginalOffset += defaultToCentralisePointsForWeldConjunction;
                    endOffsetWithOriginalOffset -= defaultToCentralisePointsForWeldConjunction;
                }
                string tagName = path.Name;
                if (IsJointCreationAppropriate(tagName))
                {
                    FarseerPhysics.Dynamics.Joints.WeldJoint joint;
                    joint = new FarseerPhysics.Dynamics.Joints.WeldJoint(bodyOpening, bodyClosing,
                            ConvertUnits.ToSimUnits(offsetWithOriginalOffset), ConvertUnits.ToSimUnits(endOffsetWithOriginalOffset));

                    joint.UserData = tagName;

                    joint.Breakpoint = linkBreakForce;
                    joint.Broke += this.OnJointBroken;
                    World.AddJoint(joint);
                    _jointList.Add(tagName);
                }
            }
        }


        /// <summary>
        /// Rectangles and non-Motor paths on the Ground layer become Ground actors; names starting
        /// with Fail make failure ground. Friction defaults to 0.6 and restitution to 0.2. Motor
        /// paths are collected and then make the ground rectangle under their first point, or their
        /// last point reversed, move along them.
        /// </summary>
        private void LoadContent_GroundBlocks()
        {
            List<PathItem> paths = new List<PathItem>();

            foreach (Item item in _level.GetLayerByName("Ground").Items)
            {
                Ground ground = null;

                // blocks
                if (item is RectangleItem)
                {
                    RectangleItem rectItem = (RectangleItem)item;
                    float x = rectItem.Position.X + (0.5f * rectItem.Width);
                    float y = rectItem.Position.Y + (0.5f * rectItem.Height);

                    bool isFailureBlock = false;
                    if (rectItem.Name.StartsWith("Fail"))
                    {
                        isFailureBlock = true;
                    }

                    bool isDrawn = false;
                    rectItem.GetCustomProperty("IsDrawn", ref isDrawn);
                    if (_foregroundLayer.Visible == false) // if set to false, all become drawable
                    {
                        isDrawn = true;
                    }

                    bool isGeom = true;
                    rectItem.GetCustomProperty("IsGeom", ref isGeom);

                    float abstractedForGroundFriction = 0.6f;
                    rectItem.GetCustomProperty("Friction", ref abstractedForGroundFriction);

                    float abstractedForGroundRestitution = 0.2f;
                    rectItem.GetCustomProperty("Restitution", ref abstractedForGroundRestitution);

                    bool noSound = false;
                    rectItem.GetCustomProperty("NoSound", ref noSound);

                    Color borderColor = Dashboard.GameDefaultPrimitiveBorderColor;
                    rectItem.GetCustomProperty("BorderColor", ref borderColor);

                    Color mainColor;
                    if (rectItem.FillColor == Dashboard.GleedDefaultPrimitiveColor)
                    {
                        mainColor = Dashboard.GameDefaultPrimitiveColor;
                    }
                    else
                    {
                        mainColor = rectItem.FillColor;
                    }

                    Color mainColorLower = mainColor;
                    rectItem.GetCustomProperty("GradiantLowerColor", ref mainColorLower);

                    ground = new Ground(item.Name, x, y,
                        rectItem.Width, rectItem.Height,
                        isDrawn, isFailureBlock, isGeom, abstractedForGroundFriction, abstractedForGroundRestitution,
                        mainColor, mainColorLower, borderColor,
                        World,
                        this, this.ScreenManager,
                        (FarseerPhysics.Dynamics.Category)0x7FFFFFFF, noSound);
                    ground.Load(null, null);
                    _actors.Add(ground);

                }

                // polygon ground from path points
                if (item is PathItem)
                {
                    if (!item.Name.StartsWith("Motor"))
                    {
                        PathItem group = (PathItem)item;
                        float x = group.Position.X;
                        float y = group.Position.Y;

                        // Polygon vertices are the path's local points, relative to its position.
                        FarseerPhysics.Common.Vertices vertices = new FarseerPhysics.Common.Vertices(group.LocalPoints);

                        bool isFailureBlock = false;
                        if (group.Name.StartsWith("Fail"))
                        {
                            isFailureBlock = true;
                        }

                        bool isDrawn = false;
                        group.GetCustomProperty("IsDrawn", ref isDrawn);
                        if (_foregroundLayer.Visible == false) // if set to false, all become drawable
                        {
                            isDrawn = true;
                        }

                        bool isGeom = true;
                        group.GetCustomProperty("IsGeom", ref isGeom);

                        float abstractedForGroundFriction = 0.6f;
                        group.GetCustomProperty("Friction", ref abstractedForGroundFriction);

                        float abstractedForGroundRestitution = 0.2f;
                        group.GetCustomProperty("Restitution", ref abstractedForGroundRestitution);

                        bool noSound = false;
                        group.GetCustomProperty("NoSound", ref noSound);

                        Color borderColor = Dashboard.GameDefaultPrimitiveBorderColor;
                        group.GetCustomProperty("BorderColor", ref borderColor);

                        Color mainColor;
                        if (group.LineColor == Dashboard.GleedDefaultPrimitiveColor)
                        {
                            mainColor = Dashboard.GameDefaultPrimitiveColor;
                        }
                        else
                        {
                            mainColor = group.LineColor;
                        }

                        Color mainColorLower = mainColor;
                        group.GetCustomProperty("GradiantLowerColor", ref mainColorLower);

                        ground = new Ground(item.Name, x, y,
                                                                               isDrawn, vertices,
                                                                               isFailureBlock, isGeom, abstractedForGroundFriction, abstractedForGroundRestitution,
                                                                               mainColor, mainColorLower, borderColor,
                                                                    World, this, this.ScreenManager, noSound);
                        ground.Load(null, null);
                        _actors.Add(ground);
                    }
                }

                if (item is PathItem)
                {
                    if (item.Name.StartsWith("Motor"))
                    {
                        paths.Add((PathItem)item);
                    }
                }
            }

            // now the paths
            foreach (PathItem path in paths)
            {
                Vector2 location = path.Position;
                Vector2 locationOffset = Vector2.Zero;
                Vector2 endLocation = path.WorldPoints[path.WorldPoints.Length - 1];
                Vector2 endLocationOffset = Vector2.Zero;


                RectangleItem item1 = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(location, ref locationOffset);
                RectangleItem item2 = _level.GetLayerByName("Ground").GetRectItemByIntersectingPoint(endLocation, ref endLocationOffset);

                float speed = 20f;
                path.GetCustomProperty("Speed", ref speed);
                float linger1 = 0f;
                path.GetCustomProperty("InitialDelay", ref linger1);
                float linger2 = 0f;
                path.GetCustomProperty("EndDelay", ref linger2);
                bool wrap = true;
                path.GetCustomProperty("WrapAtEnd", ref wrap);

                Actor theActor = null;
                RectangleItem theItem = null;
                bool isReversed = false;
                if (item1 != null)
                {
                    theActor = _actors.GetActorWithTagName(item1.Name);
                    theItem = item1;
                    isReversed = false;

                }
                else if (item2 != null)
                {
                    theActor = _actors.GetActorWithTagName(item2.Name);
                    theItem = item2;
                    isReversed = true;
                }
                else
                {
                    string msg = "LOG: GLEED: Ground Motor Path with tag " + path.Name + " is not attached to any Ground, it is not being created";
                    Logging.WriteLine(msg);
                    continue;
                }

                if (theActor != null)
                {
                    if (theActor is Ground)
                    {
                        Ground floraActor = (Ground)theActor;
                        // build the waypoints, reversed when the path is attached at its end
                        List<Vector2> wayPoints = new List<Vector2>(4);
                        foreach (Vector2 point in path.WorldPoints)
                        {
                            wayPoints.Add(point);
                        }
                        if (isReversed)
                        {
                            wayPoints.Reverse();
                        }
                        WaypointEndBehaviour endBehaviour = WaypointEndBehaviour.Reverse;
                        if (wrap)
                        {
                            endBehaviour = WaypointEndBehaviour.Wrap;
                        }
                        floraActor.WaypointController = new WaypointController(floraActor.Position, linger1, wayPoints, speed, endBehaviour, linger2);
                        // Offset holds how far the first waypoint lies from the actor's position.
                        floraActor.WaypointController.Offset = wayPoints[0] - theActor.Position;
                        floraActor.Body.BodyType = FarseerPhysics.Dynamics.BodyType.Kinematic;

                        // let a ground motor carry along the texture items linked to it through custom properties
                        List<TextureItem> customPropertiesAsTextureItems = theItem.GetCustomPropertiesThatAreTextureItems();
                        if (customPropertiesAsTextureItems != null && customPropertiesAsTextureItems.Count > 0)
                        {
                            foreach( TextureItem tItem in customPropertiesAsTextureItems)
                            {
                                string tagName = tItem.Name;
                                tItem.Name = _tagPrefixIfLinkedToGroundItem + tagName;
                            }
                            floraActor.SetAsDrawable(customPropertiesAsTextureItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each rectangle on Main, except the threshold items, into a Block built from custom
        /// properties, and collects Chain_ and Weld_ paths for the later chain and weld steps.
        /// Material defaults to Steel and style to Rectangle, and their enum names are parsed
        /// case-insensitively.
        /// </summary>
        private void LoadContent_MainBlocks()
        {
            // process Blocks and Planks walking the list
            foreach (Item item in _level.GetLayerByName("Main").Items)
            {
                if (item is RectangleItem)
                {
                    if (item.Name == "Threshold" || item.Name == "ThresholdFail")
                    {
                        continue; // special case for threshold created elswehere
                    }
                    RectangleItem rectItem = (RectangleItem)item;
                    float x = rectItem.Position.X + (0.5f * rectItem.Width);
                    float y = rectItem.Position.Y + (0.5f * rectItem.Height);

                    Material material = Material.Steel;
                    string materialName = null;
                    if (rectItem.GetCustomProperty("Material", ref materialName))
                    {
                        material = (Material)Enum.Parse(typeof(Material), materialName, ignoreCase: true);
                    }

                    BlockStyle blockStyle = BlockStyle.Rectangle;
                    string blockStyleAsString = null;
                    if (rectItem.GetCustomProperty("BlockStyle", ref blockStyleAsString))
                    {
                        blockStyle = (BlockStyle)Enum.Parse(typeof(BlockStyle), blockStyleAsString, ignoreCase: true);
                    }

                    Color borderColor = Dashboard.GameDefaultPrimitiveBorderColor;
                    rectItem.GetCustomProperty("BorderColor", ref borderColor);

                    // Mass, friction and restitution overrides are read from the X of a vector
                    // property and stay 0 when absent.
                    Vector2 overrideMassVector = Vector2.Zero;
                    rectItem.GetCustomProperty("Mass", ref overrideMassVector);
                    float overrideMass = overrideMassVector.X;

                    Vector2 overrideFrictionVector = Vector2.Zero;
                    rectItem.GetCustomProperty("Friction", ref overrideFrictionVector);
                    float overrideFriction = overrideFrictionVector.X;


                    Vector2 overrideRestitutionVector = Vector2.Zero;
                    rectItem.GetCustomProperty("Restitution", ref overrideRestitutionVector);
                    float overrideRestitution = overrideRestitutionVector.X;


                    Color mainColor;
                    if (rectItem.FillColor == Dashboard.GleedDefaultPrimitiveColor)
                    {
                        mainColor = Dashboard.GameDefaultPrimitiveColor; // use game color
                    }
                    else
                    {
                        mainColor = rectItem.FillColor; // use level editor color choice
                    }


                    bool isFailureBlock = false;
                    if (rectItem.Name.StartsWith("Fail"))
                    {
                        isFailureBlock = true;
                    }

                    bool isIgnoredByThreshold = false;
                    rectItem.GetCustomProperty("IsIgnoredByThreshold", ref isIgnoredByThreshold);

                    bool noSound = false;
                    rectItem.GetCustomProperty("NoSound", ref noSound);

                    bool noCull = false; // default culling to on
                    rectItem.GetCustomProperty("DoesNotCull", ref noCull);

                    // a letter property creates a block that displays the letter painted on top
                    BlockPersonality blockPersonality = BlockPersonality.Gerbil;

                    // Personality is settled in order, each later rule overriding: Gerbil, Letter
                    // when a Letter property exists, Plank, IronGerbil, FailureGerbil for
                    // Fail-named Pyramid or Rectangle blocks, and finally an explicit
                    // BlockPersonality property. The Letter value must not be empty, since its
                    // first character is read.
                    string letter = string.Empty;
                    char letterAsChar = ' ';
                    if (rectItem.GetCustomProperty("Letter", ref letter))
                    {
                        blockPersonality = BlockPersonality.Letter;
                        letterAsChar = letter[0];
                    }

                    bool isPlank = false;
                    rectItem.GetCustomProperty("IsPlank", ref isPlank);
                    if (isPlank)
                    {
                        blockPersonality = BlockPersonality.Plank;
                        isIgnoredByThreshold = true;
                    }

                    bool isIronGerbil = false;
                    rectItem.GetCustomProperty("IsIronGerbil", ref isIronGerbil);
                    if (isIronGerbil)
                    {
                        blockPersonality = BlockPersonality.IronGerbil;
                    }

                    if (isFailureBlock) // means you collided, not the same as IsFailureThreshold (you didnt get the level pass done in time)
                    {
                        if (blockStyle == BlockStyle.Pyramid || blockStyle == BlockStyle.Rectangle)
                        {
                            blockPersonality = BlockPersonality.FailureGerbil; // a Red Alarm Gerbil
                        }
                    }

                    string blockPersonalityAsString = null;
                    if (rectItem.GetCustomProperty("BlockPersonality", ref blockPersonalityAsString))
                    {
                        blockPersonality = (BlockPersonality)Enum.Parse(typeof(BlockPersonality), blockPersonalityAsString, ignoreCase: true);
                    }

                    // planks never count towards the threshold
                    if (blockPersonality == BlockPersonality.Plank)
                    {
                        isIgnoredByThreshold = true;
                    }

                    bool noMarker = false;
                    rectItem.GetCustomProperty("NoMarker", ref noMarker);

                    BlockDefinition blockDefinition =
                    new BlockDefinition
                    {
                        tagName = rectItem.Name,
                        x = x,
                        y = y,
                        blockWidth = rectItem.Width,
                        blockHeight = rectItem.Height,
                        blockStyle = blockStyle,
                        blockPersonality = blockPersonality,
                        blockMaterial = material,
                        massOverride = overrideMass,
                        frictionOverride = overrideFriction,
                        restitutionOverride = overrideRestitution,
                        color = mainColor,
                        borderColor = borderColor,
                        isFailureBlock = isFailureBlock,
                        isIgnoredByThreshold = isIgnoredByThreshold,
                        isSilent = noSound,
                        letter = letterAsChar,
                        letterColBottom = Color.Red,
                        collisionCategory = (FarseerPhysics.Dynamics.Category)0x7FFFFFFF,
                        isWithoutMarker = noMarker,
                        isCullable = !noCull,
                        physicsSimulator = World,
                        gameScreen = this,
                        screenManager = this.ScreenManager

                    };

                    // don't create if already removed before tombstoning
                    if (IsActorCreationAppropriate(blockDefinition.tagName))
                    {
                        Block block = new Block(blockDefinition);
                        block.Load(null, null);
                        _actors.Add(block);

                        // optional pin
                        Vector2 pin1 = Vector2.Zero;
                        // A Pin property fixes the block to the world at the block position plus
                        // the pin offset, breaking at Breakpoint (default 30). Pin_02 with
                        // Breakpoint_02 adds a second pin, tagged name_Pin_02.
                        if (rectItem.GetCustomProperty("Pin", ref pin1))
                        {
                            float link1BreakForce = 30f;
                            rectItem.GetCustomProperty("Breakpoint", ref link1BreakForce);

                            Vector2 pinPosition_world = new Vector2(block.Position.X + pin1.X, block.Position.Y + pin1.Y);
                            Vector2 pinPosition_direction = pin1;

                            // createpin
                            string tagName = rectItem.Name + "_Pin";
                            if (IsJointCreationAppropriate(tagName))
                            {
                                FarseerPhysics.Dynamics.Joints.FixedRevoluteJoint joint = new FarseerPhysics.Dynamics.Joints.FixedRevoluteJoint(block.Body, ConvertUnits.ToSimUnits(pinPosition_direction), ConvertUnits.ToSimUnits(pinPosition_world));
                                joint.UserData = tagName;
                                World.AddJoint(joint);
                                joint.Breakpoint = link1BreakForce;
                                joint.Broke += this.OnJointBroken;

                                _jointList.Add(tagName);
                            }
                        }

                        // second optional pin
                        pin1 = Vector2.Zero;
                        if (rectItem.GetCustomProperty("Pin_02", ref pin1))
                        {
                            float link2BreakForce = 30f;
                            rectItem.GetCustomProperty("Breakpoint_02", ref link2BreakForce);

                            Vector2 pinPosition_world = new Vector2(block.Position.X + pin1.X, block.Position.Y + pin1.Y);
                            Vector2 pinPosition_direction = pin1;

                            // createpin
                            string tagName = rectItem.Name + "_Pin_02";
                            if (IsJointCreationAppropriate(tagName))
                            {
                                FarseerPhysics.Dynamics.Joints.FixedRevoluteJoint joint = new FarseerPhysics.Dynamics.Joints.FixedRevoluteJoint(block.Body, ConvertUnits.ToSimUnits(pinPosition_direction), ConvertUnits.ToSimUnits(pinPosition_world));
                                joint.UserData = tagName;
                                World.AddJoint(joint);
                                joint.Breakpoint = link2BreakForce;
                                joint.Broke += this.OnJointBroken;


                                _jointList.Add(tagName);
                            }
                        }

                    }
                }

                // chain and weld paths
                if (item is PathItem)
                {
                    PathItem path = (PathItem)item;
                    // Only collected here; LoadContent_Chains and LoadContent_Welds build them
                    // later, once blocks and ground exist.
                    if (path.Name.StartsWith("Chain_"))
                    {
                        _chainListAsPathItem.Add(path);
                    }
                    if (path.Name.StartsWith("Weld_"))
                    {
                        _weldListAsPathItem.Add(path);
                    }
                }
            }
        }

        /// <summary>
        /// Always true on a fresh start, for unnamed items, or when no saved state exists. When
        /// resurrecting it is true only if the saved actor states include the tag, so actors
        /// destroyed before the save are not rebuilt.
        /// </summary>
        public bool IsActorCreationAppropriate(string tagName)
        {
            if (!IsResurrected)
            {
                return true; ; // not resurrecting, so always create the actor
            }
            if (tagName == null || tagName == string.Empty)
            {
                return true; // unnamed pieces are always created
            }
            if (_tombStoneState == null)
            {
                return true;
            }

            bool isCreationNowWorthwhile = _tombStoneState.IsTagNamePresentInActorTombStoneState(tagName);

            if (!isCreationNowWorthwhile)
            {
                Logging.WriteLine("LOG: RESURRECT: Actor creation not appropriate for TagName: {0}, probably removed before tombstone recorded state.", tagName);
            }

            return isCreationNowWorthwhile;
        }

        /// <summary>
        /// Same rules as for actors, using the saved joint tags. Because OnJointBroken removes tags
        /// of broken joints, those joints are not recreated.
        /// </summary>
        public bool IsJointCreationAppropriate(string tagName)
        {
            if (!IsResurrected)
            {
                return true; ; // not resurrecting, so always create the joint
            }
            if (tagName == null || tagName == string.Empty)
            {
                return true; // unnamed pieces are always created
            }
            if (_tombStoneState == null)
            {
                return true;
            }
  
            bool isCreationNowWorthwhile = _tombStoneState.IsTagNamePresentInJointTombStoneState(tagName);
  
                   if (!isCreationNowWorthwhile)
            {
                Logging.WriteLine("LOG: RESURRECT: Joint creation not appropriate for TagName: {0}, probably broken before tombstone recorded state.", tagName);
            }

            return isCreationNowWorthwhile;

        }


        #region Localization methods

        /// <summary>
        /// Top-left button spots for English. German moves retry and skip to y 340 and shares the
        /// English level select spot, and other cultures use the English spots.
        /// </summary>
        private static readonly Vector2 topLeft_ButtonRetry_EN = new Vector2(380f, 550f);
        private static readonly Vector2 topLeft_ButtonLevelSelect_EN = new Vector2(540f, 550F);
        private static readonly Vector2 topLeft_ButtonSkip_EN = new Vector2(710f, 550f);
        private static readonly Vector2 topLeft_ButtonNext_EN = topLeft_ButtonSkip_EN;

        private static readonly Vector2 topLeft_ButtonRetry_DE = new Vector2(150f, 340f);
        private static readonly Vector2 topLeft_ButtonSkip_DE = new Vector2(800f, 340f);
        private static readonly Vector2 topLeft_ButtonNext_DE = new Vector2(800f, 340f);
        private static readonly Vector2 topLeft_ButtonLevelSelect_DE = topLeft_ButtonLevelSelect_EN;

        /// <summary>
        /// Uses the first two letters of CultureSimple, so it expects a culture string at least two
        /// characters long.
        /// </summary>
        private static Vector2 GetButtonRetryPos()
        {
            string cultureInfo = GP.Localisation.LocalisationManager.CultureSimple;
            string l = cultureInfo.Substring(0, 2);
            switch (l)
            {
                case "en":
                    return topLeft_ButtonRetry_EN;
                case "de":
                    return topLeft_ButtonRetry_DE;
                default:
                    return topLeft_ButtonRetry_EN;
            }

        }
        private static Vector2 GetButtonSkipPos()
        {

            string cultureInfo = GP.Localisation.LocalisationManager.CultureSimple;
            string l = cultureInfo.Substring(0, 2);
            switch (l)
            {
                case "en":
                    return topLeft_ButtonSkip_EN;
                case "de":
                    return topLeft_ButtonSkip_DE;
                default:
                    return topLeft_ButtonSkip_EN;
            }
        }
        private static Vector2 GetButtonNextPos()
        {

            string cultureInfo = GP.Localisation.LocalisationManager.CultureSimple;
            string l = cultureInfo.Substring(0, 2);
            switch (l)
            {
                case "en":
                    return topLeft_ButtonNext_EN;
                case "de":
                    return topLeft_ButtonNext_DE;
                default:
                    return topLeft_ButtonNext_EN;
            }
        }
        private static Vector2 GetButtonLevelSelectPos()
        {

            string cultureInfo = GP.Localisation.LocalisationManager.CultureSimple;
            string l = cultureInfo.Substring(0, 2);
            switch (l)
            {
                case "en":
                    return topLeft_ButtonLevelSelect_EN;
                case "de":
                    return topLeft_ButtonLevelSelect_DE;
                default:
                    return topLeft_ButtonLevelSelect_EN;
            }
        }
        #endregion
        #endregion
        #endregion

        #region Tombstoning


        /// <summary>
        /// Saves music, burning bombs, every actor, camera, weapon selection and counts, score,
        /// level status and reasons, title fade timers, chain body motion, run-once flags, joint
        /// tags, awards, and the state of the tutorial, buttons and letter box.
        /// </summary>
        internal override TombStoneState GetTombStoneState()
        {
            GameplayScreenTombStoneState toReturn = new GameplayScreenTombStoneState();
            toReturn.MusicManagerTombStoneState = _screenManager.MusicManager.GetTombStoneState();

            foreach (Bomb bomb in _bombsBurning)
            {
                toReturn.BombStates.Add(bomb.GetTombStoneState());
            }

            foreach (Actor actor in _actors)
            {
                toReturn.ActorStates.Add(actor.GetTombStoneState());
            }

            toReturn.CameraState = cz.GetTombStoneState();

            toReturn.WeaponSelectedType = _weaponSelectedType;
            toReturn.NoWeaponsLeft = _noWeaponsLeft;
            toReturn.WeaponUsageTimeFirst = _weaponUsageTime_First;
            toReturn.WeaponUsageTimeLast = _weaponUsageTime_Last;

            // Saves the total across all runs; on resurrection it becomes the previous-sessions
            // time.
            toReturn.GameTimeTotal = _gameTimeTotalForThisPlaySession + _gameTimeTotalForPreviousSessions ;

            toReturn.ScoreOverlayState = _scoreOverlay.GetTombStoneState();

            toReturn.Score = _screenManager.LevelRepository.Score;

            toReturn.BombsLeft = _bombsLeft;
            toReturn.ExplodersLeft = _explodersLeft;
            toReturn.DisintsLeft = _disintsLeft;

            toReturn.LevelNumber = _currentLevelNumber;
            toReturn.LevelStatus = _levelStatus;


            // a level frozen at startup that has not started yet stays frozen on resurrection
            if (_freezeAtStartup && _playTimer.PlayTimeFullPrecision < 0.01f)
            {
                toReturn.IsFrozen = true;
            }
            else
            {
                toReturn.IsFrozen = false;
            }
            toReturn.PlayTimer = _playTimer.GetTombStoneState();

            toReturn.LevelStatusWipeout = _levelStatusWipeout;
            toReturn.LevelStatusWipeoutReason = _levelStatusWipeoutReason;
            toReturn.LevelStatusFailureReason = _levelStatusFailureReason;

            toReturn.CrossFadeTimer = _crossfadeTimer;
            toReturn.CrossFadeTimerForInitialDelay = _crossfadeTimerForInitialDelay;

            // chains, bodies only for now as they are the primary casualty in terms of last-state restoration
            foreach (List<FarseerPhysics.Dynamics.Body> chainList in _chainListAsBodyList)
            {
                List<ChainBodyTombStoneState> listOfStates = new List<ChainBodyTombStoneState>();

                foreach (FarseerPhysics.Dynamics.Body body in chainList)
                {
                    string tagName = body.UserData as string;

                    listOfStates.Add(new ChainBodyTombStoneState
                    {
                        TagName = tagName,
                        BodyEnabled = body.Enabled,
                        BodyPosition = body.Position,
                        BodyRotation = body.Rotation,
                        BodyLinearVelocity = body.LinearVelocity,
                        BodyAngularVelocity = body.AngularVelocity
                    }
                    );
                }

                toReturn.ChainStates.Add(listOfStates);
            }

            toReturn.FailureCollisionAudioRemaining = _failureCollisionAudioRemaining;
            toReturn.RunOnceOnLevelPassed = _runOnceOnLevelPassed;

            toReturn.RunOnceWipeout = _runOnceWipeout;
            toReturn.RunOnceFailure = _runOnceFailure;
            toReturn.RunOnceHurry = _runOnceHurry;

            toReturn.TimerSinceLastWeapon = _timerSinceLastWeapon;

            toReturn.LetterBlockMessageFailureChoice = _letterBlockMessageFailureChoice;
            toReturn.LetterBlockMessageWipeoutChoice = _letterBlockMessageWipeoutChoice;

            // Tags of unbroken joints, which IsJointCreationAppropriate checks when the level is
            // rebuilt.
            toReturn.JointList = _jointList;

            toReturn.AwardRepositoryState = _screenManager.AwardRepository.GetTombStoneState();

            if (_tutorialSystem != null)
            {
                toReturn.TutorialSystemTombStoneState = _tutorialSystem.GetTombStoneState();
            }

            if (_buttonSkip != null)
            {
                toReturn.ButtonSkipTombStoneState = _buttonSkip.GetTombStoneState();
            }

            if (_buttonRetry != null)
            {
                toReturn.ButtonRetryTombStoneState = _buttonRetry.GetTombStoneState();
            }
            if (_buttonLevelSelect != null)
            {
                toReturn.ButtonLevelSelectTombStoneState = _buttonLevelSelect.GetTombStoneState();
            }

            if (_letterBox != null)
            {
                toReturn.LetterBoxTombStoneState = _letterBox.GetTombStoneState();
            }

            return toReturn;
        }

        /// <summary>
        /// Only records the saved state and marks the screen as resurrected. The actual restoring
        /// happens in LoadContentResurrection at the end of LoadContent, after the level has been
        /// rebuilt. _screenManager is set before the level number setter, which writes to the
        /// repository.
        /// </summary>
        internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
        {
            _tombStoneState = (GameplayScreenTombStoneState)tombStoneState;
            _screenManager = sm;
            _currentLevelNumber = _tombStoneState.LevelNumber;

            // content is loaded as part of the initial LoadContent() startup

            IsResurrected = true;
            // With TransitionPosition at 0, Draw_Transition applies no fade, so the screen appears
            // at once.
            TransitionPosition = 0f;
        }

        /// <summary>
        /// Reapplies saved state to freshly loaded objects: recreates burning bombs, matches actor
        /// states by tag, and restores camera, HUD selection, counts, score, status, timers and
        /// chain bodies. It then forces one update so the restored state takes effect even while
        /// paused.
        /// </summary>
        private void LoadContentResurrection()
        {
            GameplayScreenTombStoneState ts = _tombStoneState;

            _screenManager.MusicManager.SetTombStoneState(ts.MusicManagerTombStoneState);

            // recreate the bombs that were burning
            foreach (ActorTombStoneState actorState in ts.BombStates)
            {
                Bomb bomb = new Bomb(actorState.TagName, actorState.Position, _bombFuseLength,
                                 World, this, this.ScreenManager); // World, GameplayScreen, screen manager
                bomb.Load(Dashboard.DimsTexturesGameBomb, _screenManager.BombTextureCountdown02, _screenManager.BombTextureCountdown01, _screenManager.BombTextureCountdown00);
                // Rebuilt bombs are wired exactly like placed ones, so their timeouts reach
                // OnBomb_Timeout.
                bomb.OnTimeout += OnBomb_Timeout;
                _bombsBurning.Add(bomb);


                bomb.SetTombStoneState(actorState);
            }

            // match the actors with the actors that were loaded
            foreach (Actor actor in _actors)
            {
                ActorTombStoneState actorState = ts.GetActorStateWithTagName(actor.TagName);
                if (actorState != null)
                {
                    actor.SetTombStoneState(actorState);
                }
                else
                {
                    Logging.WriteLine("LOG: RESURRECT: couldnt find actorstate for tagname {0}", actor.TagName);
                }
            }


            cz.SetTombStoneState(ts.CameraState);

            // afterTombStone true sets every weapon icon fade to 1, so their appear animation does
            // not replay.
            SetWeaponSelectedOnHUD(ts.WeaponSelectedType, true);
            _noWeaponsLeft = ts.NoWeaponsLeft;
            _weaponUsageTime_First = ts.WeaponUsageTimeFirst;
            _weaponUsageTime_Last = ts.WeaponUsageTimeLast;

            // This run's clock starts again at zero, and the earlier time moves into the
            // previous-sessions total.
            _gameTimeTotalForPreviousSessions = ts.GameTimeTotal;
            _gameTimeTotalForThisPlaySession = 0;

            _scoreOverlay.SetTombStoneState(ts.ScoreOverlayState);
            _screenManager.LevelRepository.SetScoreAbsolute(ts.Score);
            UpdateScorePosition();

            // Assigned through the setters, which rebuild the count strings now that the slot
            // positions are known.
            _bombsLeft = ts.BombsLeft;
            _explodersLeft = ts.ExplodersLeft;
            _disintsLeft = ts.DisintsLeft;

            _levelStatus = ts.LevelStatus;
            World.Enabled = !ts.IsFrozen;
            _playTimer.SetTombStoneState(ts.PlayTimer);

            _levelStatusWipeout = ts.LevelStatusWipeout;
            _levelStatusWipeoutReason = ts.LevelStatusWipeoutReason;
            _levelStatusFailureReason = ts.LevelStatusFailureReason;

            _crossfadeTimer = ts.CrossFadeTimer;

            // chains, bodies only for now as they are the primary casualty in terms of last-state restoration
            foreach (List<FarseerPhysics.Dynamics.Body> chainList in _chainListAsBodyList)
            {
                foreach (FarseerPhysics.Dynamics.Body body in chainList)
                {
                    string tagName = body.UserData as string;

                    // Chain bodies are matched to saved states by their tag string.
                    ChainBodyTombStoneState cbState = ts.GetChainBodyStateWithTagName(tagName);
                    body.Enabled = cbState.BodyEnabled;
                    body.Position = cbState.BodyPosition;
                    body.Rotation = cbState.BodyRotation;
                    body.LinearVelocity = cbState.BodyLinearVelocity;
                    body.AngularVelocity = cbState.BodyAngularVelocity;
                }
            }

            _failureCollisionAudioRemaining = ts.FailureCollisionAudioRemaining;

            _runOnceOnLevelPassed = ts.RunOnceOnLevelPassed;
            _runOnceWipeout = ts.RunOnceWipeout;
            _runOnceFailure = ts.RunOnceFailure;
            _runOnceHurry = ts.RunOnceHurry;

            _timerSinceLastWeapon = ts.TimerSinceLastWeapon;

            _jointList = new JointList(ts.JointList);

            _screenManager.AwardRepository.SetTombStoneState(ts.AwardRepositoryState);


            if (_tutorialSystem != null)
            {
                _tutorialSystem.SetTombStoneState(ts.TutorialSystemTombStoneState);
            }

            if (_buttonSkip != null)
            {
                _buttonSkip.SetTombStoneState(ts.ButtonSkipTombStoneState);
            }

            if (_buttonRetry != null)
            {
                _buttonRetry.SetTombStoneState(ts.ButtonRetryTombStoneState);
            }

            if (_buttonLevelSelect != null)
            {
                _buttonLevelSelect.SetTombStoneState(ts.ButtonLevelSelectTombStoneState);

            }

            if (_letterBox != null)
            {
                _letterBox.SetTombStoneState(ts.LetterBoxTombStoneState);
            }

            // force a single update tick so the restored state is applied
            GameTime gameTime = new GameTime(new TimeSpan(0, 0, 0, 0, 10), new TimeSpan(0, 0, 0, 0, 16));
            UpdateForced(gameTime, true, false);
        }
        #endregion

        /// <summary>
        /// Sets _forceASingleTickUpdate, so the Update that follows skips the pause check once.
        /// </summary>
        public void UpdateForced(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            _forceASingleTickUpdate = true;

            Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Each tick, unless paused: timers, overlay, letter box, tutorial, play timer, HUD state,
        /// idle sound, bombs, explosion sprites, title fade, weather, scrolling and birds. Then
        /// actors, the end-of-level payloads, the no-weapons flag, the base update, the
        /// post-physics actor pass, culling and removal of inactive actors.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedGameTimeInSeconds;
            elapsedGameTimeInSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Total game time in milliseconds, used for weapon usage stamps and the tombstone.
            _gameTimeTotalForThisPlaySession = (float)gameTime.TotalGameTime.TotalMilliseconds;

            if (_forceASingleTickUpdate)
            {
                _forceASingleTickUpdate = false;
            }
            else if (this.ScreenManager.IsGamePaused)
            {
                // While paused only the pause button keeps updating; nothing else advances.
                _buttonPause.Update(elapsedGameTimeInSeconds);
                return;
            }

            Update_TimersAndInterpolators(elapsedGameTimeInSeconds);

            if (_scoreOverlay != null)
            {
                _scoreOverlay.Update(gameTime, elapsedGameTimeInSeconds);
                // The pause button stays disabled while any part of the score overlay is shown.
                if (_scoreOverlay.IsFullyDisplayed || _scoreOverlay.IsPartlyDisplayed)
                {
                    _buttonPause.IsActive = false;
                }
            }

            if (_letterBox != null)
                _letterBox.Update(gameTime, elapsedGameTimeInSeconds);

            if (_tutorialSystem != null)
            {
                _tutorialSystem.Update(elapsedGameTimeInSeconds);
            }

            if (_playTimer != null)
            {
                _playTimer.Update(elapsedGameTimeInSeconds);
            }
            Update_ScoreTemperature(elapsedGameTimeInSeconds);
            Update_BackgroundMascot(elapsedGameTimeInSeconds);

            Update_WeaponHUD(elapsedGameTimeInSeconds);

            _timerSinceLastWeapon += elapsedGameTimeInSeconds;
            // Example: 40 seconds without a weapon plays the idle sound, and the next one comes 40
            // seconds later.
            if (_timerSinceLastWeapon > 40f)
            {
                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.BlockIdle, 1.0f, 0, 0);
                _timerSinceLastWeapon = 0;
            }

            // Walks backwards because a bomb's timeout handler removes it from _bombsBurning
            // during its own Update.
            for (int i = _bombsBurning.Count - 1; i >= 0; i--)
            {
                _bombsBurning[i].Update(elapsedGameTimeInSeconds);
            }

            // Eight explosion sprites are built once, on the first tick after the screen manager
            // reports its content loaded.
            if (_explosionSprites == null)
            {
                if (_screenManager.IsContentLoaded)
                {
                    _explosionSprites = new List<BombExplosionSprite>(8);

                    for (int i = 0; i < 8; i++)
                    {
                        BombExplosionSprite sprite = new BombExplosionSprite("Explosion " + i.ToString(), ExprState.ExplosionStart, 0f, 0f, 1.45f, this, _screenManager);
                        sprite.Load(null, null);
                        _explosionSprites.Add(sprite);
                    }
                }
            }

            if (_explosionSprites != null)
            {
                for (int i = _explosionSprites.Count - 1; i >= 0; i--)
                {
                    _explosionSprites[i].Update(elapsedGameTimeInSeconds);
                }
            }

            Update_TitleFade(elapsedGameTimeInSeconds);
            Update_Weather();
            Update_ScrollingLayers(elapsedGameTimeInSeconds);
            Update_Bird(elapsedGameTimeInSeconds);

            foreach (Actor actor in _actors)
            {
                actor.Update(elapsedGameTimeInSeconds);
            }


            // perpetually update the wipeout and failure payloads
            if (_levelStatusWipeout)
            {
                UpdatePayloadWipeout();
            }

            if (_levelStatus == LevelStatus.Failed)
            {
                UpdatePayloadFailure();
            }

            // The hurry sound can follow either a wipeout or a failure.
            if (_levelStatusWipeout || _levelStatus == LevelStatus.Failed)
            {
                UpdatePayloadHurry(elapsedGameTimeInSeconds);
            }

            // Recomputed on every tick; a burning bomb still counts as a weapon left.
            _noWeaponsLeft = false;
            if (_bombsLeft == 0 && _bombsBurning.Count == 0 && _disintsLeft == 0 && _explodersLeft == 0)
            {
                _noWeaponsLeft = true;
            }

                Update_Base(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Update all actors, 2nd pass
                foreach (Actor actor in _actors)
                {
                    actor.UpdateAfterPhysics(elapsedGameTimeInSeconds);
                }

                // update culling - has to be after the sim has been stepped
                _actors.Cull(ref _cullArea);

                // purge inactive actors
                _actors.RemoveInactive();
        }

        /// <summary>
        /// Switches idle birds to moving and updates them, then moves them 2 units left per tick
        /// when IsDirectionRightToLeft is set and 1.8 units right otherwise. The step is per tick,
        /// not scaled by elapsed time.
        /// </summary>
        private void Update_Bird(float elapsedTime)
        {
            if (_birds == null )
            {
                return;
            }
            if (_birds.Count == 0)
            {
                return;
            }
            foreach (Sprite sprite in _birds)
            {
                // birds start idle and then fly
                if (sprite.ExpressionState == ExprState.BirdIdle)
                {
                    sprite.SetExpressionState(ExprState.BirdMoving);
                }


                sprite.Update(elapsedTime);
                Vector2 pos = sprite.Position;
                if (sprite.IsDirectionRightToLeft)
                {
                    pos.X += -2f;
                }
                else
                {
                    pos.X += +1.8f;
                }
                sprite.SetPosition(pos);

            }
        }

        /// <summary>
        /// Fires once, after 0.5 seconds; setting the timer to float.MaxValue stops it from firing
        /// again.
        /// </summary>
        protected void Update_BackgroundMascot(float elapsedTime)
        {
        _fadeMascotImageTimer -= elapsedTime;
            if (_fadeMascotImageTimer < 0)
            {
                _screenManager.SetNewRandomBackgroundFadeTexture();
                _fadeMascotImageTimer = float.MaxValue;
            }
        }
        /// <summary>
        /// Advances the timer and interpolator collections and counts down the combo message gap.
        /// </summary>
        protected void Update_TimersAndInterpolators(float elapsedTime)
        {
            if (_timerCollection != null)
            {
                _timerCollection.Update(elapsedTime);
            }
            if (_interpolatorCollection != null)
            {
                _interpolatorCollection.Update(elapsedTime);
            }

            // housekeeping timer for combo messages
            _timerBetweenComboMessages -= elapsedTime;
        }


        /// <summary>
        /// Updates the four buttons and the HUD sprites, and shows the undo sprite only while at
        /// least one bomb is burning.
        /// </summary>
        private void Update_WeaponHUD(float elapsedGameTimeInSeconds)
        {
                        _buttonSkip.Update(elapsedGameTimeInSeconds);
            _buttonPause.Update(elapsedGameTimeInSeconds);
            _buttonRetry.Update(elapsedGameTimeInSeconds);
            _buttonLevelSelect.Update(elapsedGameTimeInSeconds);
            _spriteBomb.Update(elapsedGameTimeInSeconds);
            _spriteExploder.Update(elapsedGameTimeInSeconds);
            _spriteDisint.Update(elapsedGameTimeInSeconds);
            if (_bombsBurning.Count > 0)
            {
                _spriteBombUndo.IsVisible = true;
            }
            else
            {
                _spriteBombUndo.IsVisible = false;
            }
            _spriteBombUndo.Update(elapsedGameTimeInSeconds);

            _spriteBombUndoTapped.Update(elapsedGameTimeInSeconds);
        }

        /// <summary>
        /// Nothing happens until two seconds after the last score. After that, while the tier is
        /// Medium or High, the score glow pulses every second and a 3.1 second countdown steps High
        /// to Medium and Medium to Low. Example: with the countdown at its full 3.1, a High score
        /// followed by silence drops to Medium about 5.1 seconds after the score.
        /// </summary>
        private void Update_ScoreTemperature(float elapsedGameTimeInSeconds)
        {
            _timeSinceLastScore += elapsedGameTimeInSeconds;

            if ( _timeSinceLastScore < 2f)
                { return; // scored recently, no glow pulses or temperature drops yet
                }
            _timerBetweenHUDGlowPulses -= elapsedGameTimeInSeconds;
            if (_timerBetweenHUDGlowPulses < 0)
            {
                _timerBetweenHUDGlowPulses = 1f;
                if (_scoreTemperature == ScoreTemperature.Medium || _scoreTemperature == ScoreTemperature.High)
                {
                    CreateHUDGlowEffectScore();
                }
            }


            if (_scoreTemperature == ScoreTemperature.Medium || _scoreTemperature == ScoreTemperature.High)
            {
                _timerBetweenTemperatureDrops -= elapsedGameTimeInSeconds;
            }
            if(_timerBetweenTemperatureDrops < 0)
            {
                _timerBetweenTemperatureDrops = TimeBetweenTemperatureDrops;
                if (_scoreTemperature == ScoreTemperature.High)
                {
                    this.UpdateScoreColorScaleAndTemperature(ScoreTemperature.Medium);
                }
                else if (_scoreTemperature == ScoreTemperature.Medium)
                {
                    this.UpdateScoreColorScaleAndTemperature(ScoreTemperature.Low);
                }
            }
        }

        protected void Update_Base(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Only front layers whose names end in Scroll or scroll move. Each of their items slides 2
        /// units per second to the left and jumps to x 2000 once past -1000.
        /// </summary>
        protected void Update_ScrollingLayers(float elapsedTime)
        {
            // scrolling bands (only)
            if (_frontLayers != null)
            {
                foreach (Layer layer in _frontLayers)
                {
                    if (layer.Name.EndsWith("Scroll") || layer.Name.EndsWith("scroll"))
                    {
                        foreach (Item item in layer.Items)
                        {
                            item.Position.X -= 2 * elapsedTime;
                            if (item.Position.X < -1000)
                            {
                                item.Position.X = 2000;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On calls where NextFloat exceeds 0.96, spawns one particle effect at the play area's
        /// centre X: snow 60 above the top, and ash, motes and hell smoke 10 below the bottom.
        /// Other weather types spawn nothing.
        /// </summary>
        protected void Update_Weather()
        {
            if (!_levelHasWeather)
            {
                return;
            }

            if (GP.Helpers.RandomHelper.NextFloat() > 0.96f)
            {
                float x = cz.PlayArea.Center.X;
                float yTop = cz.PlayArea.Top - 60f;
                float yBottom = cz.PlayArea.Bottom + 10f;

                var weatherType = _levelWeatherParticleEffectType.Value;

                switch (weatherType)
                {
                    case ParticleEffectType.Snow_01:
                        _screenManager.EffectsManager.CreateParticleEffect(weatherType, new Vector2(x, yTop));
                        break;
                    case ParticleEffectType.Ash_01:
                        _screenManager.EffectsManager.CreateParticleEffect(weatherType, new Vector2(x, yBottom));
                        break;
                    case ParticleEffectType.Motes_01:
                        _screenManager.EffectsManager.CreateParticleEffect(weatherType, new Vector2(x, yBottom));
                        break;
                    case ParticleEffectType.HellSmoke_03:
                        _screenManager.EffectsManager.CreateParticleEffect(weatherType, new Vector2(x, yBottom));
                        break;
                }
            }
        }
        /// <summary>
        /// The initial delay counts down only once any tutorial is over. After it runs out, the
        /// crossfade timer falls on every tick. Before then, a failure, or a pass with the overlay
        /// fully shown, raises it back toward 1, clamped to 0 through 1.
        /// </summary>
        protected void Update_TitleFade(float elapsedTime)
        {
            if (_crossfadeTimerForInitialDelay > 0f)
            {
                if (_tutorialSystem != null)
                {
                    if (_tutorialSystem.TutorialIsOver)
                    {
                        _crossfadeTimerForInitialDelay -= elapsedTime;
                    }
                }
                else
                {
                    _crossfadeTimerForInitialDelay -= elapsedTime;
                }

            }

            if (_crossfadeTimerForInitialDelay < 0)
            {
                _crossfadeTimer -= elapsedTime;
            }
            else
            {
                if (_levelStatus == LevelStatus.Passed)
                {
                    // if score overlay being shown, dont hide the level titles
                    if (_scoreOverlay != null && _scoreOverlay.IsFullyDisplayed)
                    {
                        _crossfadeTimer += elapsedTime;
                        _crossfadeTimer = MathHelper.Clamp(_crossfadeTimer, 0, 1f);
                    }

                }
                else if (_levelStatus == LevelStatus.Failed)
                {
                    _crossfadeTimer += elapsedTime;
                    _crossfadeTimer = MathHelper.Clamp(_crossfadeTimer, 0, 1f);
                }
            }
        }
        /// <summary>
        /// Plays the hurry sound the first time the timer runs out; the run-once flag keeps the
        /// reset timer from ever playing it again.
        /// </summary>
        private void UpdatePayloadHurry(float elapsedGameTimeInSeconds)
        {
            _timerBetweenHurryMessages -= elapsedGameTimeInSeconds;

            if (!_runOnceHurry && _timerBetweenHurryMessages < 0)
            {
                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.Hurry, 1.0f, 0, 0);
                _runOnceHurry = true;

                _timerBetweenHurryMessages = 35f;
            }
        }
        /// <summary>
        /// On its first call after a failure, enables the failure letter bodies so they fall, and
        /// plays the failure sound.
        /// </summary>
        private void UpdatePayloadFailure()
        {
            // drop the failure letter blocks
            if (!_runOnceFailure)
            {
                foreach (Actor actor in _letterBlockMessageActors_Failure)
                {
                    actor.Body.Enabled = true; // drop-in block letters
                }
                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.Failure, 1.0f, 0, 0);
                _runOnceFailure = true;
            }
        }
        /// <summary>
        /// On its first call after a wipeout, queues two firework types, enables the success letter
        /// bodies so they fall, and plays the wipeout sound.
        /// </summary>
        private void UpdatePayloadWipeout()
        {
            if (!_runOnceWipeout)
            {
                _fireworkEffects.Clear();
                _fireworkEffects.Add(ParticleEffectType.Firework_01);
                _fireworkEffects.Add(ParticleEffectType.Firework_02);

                // make the blocks fall
                foreach (Actor actor in _letterBlockMessageActors_Wipeout)
                {
                    actor.Body.Enabled = true; // drop-in block letters
                }

                _screenManager.AudioManager.PlaySound(Audio.SoundItemID.Wipeout, 1.0f, 0, 0);

                _runOnceWipeout = true;
            }
        }
        /// <summary>
        /// Right-aligns the score at x 955 and centres it vertically on y 80 plus half the text
        /// height. Example: width 100 at scale 1.2 and height 40 give (835, 100) before the
        /// top-right push is added.
        /// </summary>
        private void UpdateScorePosition()
        {
            _scoreStringDimensions = this.ScreenManager.SpriteFonts.MenuSpriteFont.MeasureString(_screenManager.LevelRepository.ScoreString);
            _HUD_ScorePosition = new Vector2(955f - (_scoreStringDimensions.X * _scoreScale), 80f + _scoreStringDimensions.Y / 2f);
            _HUD_ScorePosition += GerbilPhysicsGame.PushVectorToGetTopRightMovement;
            _scoreOrigin = new Vector2(0, (_scoreStringDimensions.Y / 2f));
        }

        /// <summary>
        /// Resets the idle timer, stamps the first use while the first stamp is still zero and
        /// every later use into the last stamp, in game milliseconds plus previous-session time,
        /// and counts the use for awards.
        /// </summary>
        private void UpdateWeaponUsageTimeAndCount(GameTime gameTime)
        {
            _timerSinceLastWeapon = 0;
            if (_weaponUsageTime_First == 0)
            {
                _weaponUsageTime_First = (float)gameTime.TotalGameTime.TotalMilliseconds + _gameTimeTotalForPreviousSessions;
            }
            else
            {
                _weaponUsageTime_Last = (float)gameTime.TotalGameTime.TotalMilliseconds + _gameTimeTotalForPreviousSessions;
            }

            _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.WeaponsUsedCount, 1);
        }
    }
}
