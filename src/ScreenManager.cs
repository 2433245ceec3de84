using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using DebugTools = PerformanceUtility.GameDebugTools;

namespace GP
{
	/// <summary>
	/// The screen manager is a component which manages one or more GameScreen
	/// instances. It maintains a stack of screens, calls their Update and Draw
	/// methods at the appropriate times, and automatically routes input to the
	/// topmost active screen.
	/// </summary>
	public class ScreenManager : DrawableGameComponent, ILoadContentDeferrable
	{

		#region Removal of methods that should not be in this class.

		/// <summary>
		/// Return true if and only if the ScreenManager is the resurrected one,
		/// after a tombstone
		/// </summary>
		private bool _isResurrected;
		public bool IsResurrected { get { return _isResurrected; } }

		/// <summary>
		/// If the previous screen was waiting for a PlayerIndex2 value, and hadn't got one, 
		/// we store it here in case a subsequent tombstone level means that we should put 
		/// it in the previous screen. 
		/// </summary>
		private PlayerIndex? _controllingPlayerLastSeen;
		public PlayerIndex? ControllingPlayerLastSeen
		{
			get { return _controllingPlayerLastSeen; }
			set { _controllingPlayerLastSeen = value; }
		}

		/// <summary>
		/// AudioManager instance available for all game components and screens.
		/// </summary>
		private Audio.AudioManager _audioManager;
		public Audio.AudioManager AudioManager { get { return _audioManager; } }

		/// <summary>
		/// MusicManager instance available for all game components and screens.
		/// </summary>
		private Audio.MusicManager _musicManager;
		public Audio.MusicManager MusicManager { get { return _musicManager; } }

		private Live_Integration.GamerManager _gamerManager;
		public Live_Integration.GamerManager GamerManager { get { return _gamerManager; } }

		/// <summary>
		/// EffectsManager instance available for all game components and screens.
		/// </summary>
		private EffectsManager _effectsManager;
		public EffectsManager EffectsManager { get { return _effectsManager; } }
		private EffectsManager _effectsManagerMenus;
		public EffectsManager EffectsManagerMenus { get { return _effectsManagerMenus; } }

		private Live_Integration.LeaderboardManager _leaderboardManager;
		public Live_Integration.LeaderboardManager LeaderboardManager { get { return _leaderboardManager; } }

		/// <summary>
		/// AchievementManager instance available for all game components and screens
		/// noting that Xbox and Windows are currently separate (Live vs WindowsAchievements)
		/// </summary>
		private Live_Integration.IAchievementManager _achievementManager;
		public Live_Integration.IAchievementManager AchievementManager { get { return _achievementManager; } }

		/// <summary>
		/// Access to award repository
		/// </summary>
		private AwardRepository _awardRepository;
		public AwardRepository AwardRepository { get { return _awardRepository; } }

		/// <summary>
		/// Access to level repository
		/// </summary>
		private LevelRepository _levelRepository;
		public LevelRepository LevelRepository { get { return _levelRepository; } }

		/// <summary>
		/// Access to storage 
		/// </summary>

		private Storage.StorageManager _storageManager;
		public Storage.StorageManager StorageManager { get { return _storageManager; } }

		private Localisation.LocalisationManager _localisationManager;
		public Localisation.LocalisationManager LocalisationManager { get { return _localisationManager; } }

		private TutorialManager _tutorialManager;
		public TutorialManager TutorialManager { get { return _tutorialManager; } }

		private SubtitleSystem _subtitleSystem;
		public SubtitleSystem SubtitleSystem { get { return _subtitleSystem; } }

		private SplashScreen _androidRestartEventSplashScreen;

		private ToastNotificationSystem _toastNotificationSystem;

		/// <summary>
		/// Game pause state, reasonably global pause state really as moving things about
		/// </summary>
		private bool _isGamePaused;
		/// <summary>
		/// The empty delegates mean the events can be invoked without a null check, even with no
		/// subscribers.
		/// </summary>
		public event EventHandler<EventArgs> OnPaused = delegate { };
		public event EventHandler<EventArgs> OnUnpaused = delegate { };
		public bool IsGamePaused
		{
			get { return _isGamePaused; }
			set
			{
				// The events fire only on a real change. Setting the same value again raises
				// nothing, and events are raised before the field is updated.
				if (value != _isGamePaused)
				{
					if (_isGamePaused && !value)
					{
						// Has changed from Paused to Unpaused
						OnUnpaused(null, EventArgs.Empty);
						Logging.WriteLine("LOG: Gameplayscreen pause state changing from Paused -> Unpaused");
					}
					else if (!_isGamePaused & value)
					{
						// Has changed from Unpaused to Paused
						OnPaused(null, EventArgs.Empty);
						Logging.WriteLine("LOG: Gameplayscreen pause state changing from Unpaused -> Paused");
					}
				}
				_isGamePaused = value;
			}
		}

		/// <summary>
		/// Set while the game is not active, so that the trial status is checked on return
		/// </summary>
		private bool _gameComponentHasBeenInActive;

		/// <summary>
		/// Debug command host
		/// </summary>
		private DebugTools.IDebugCommandHost _host;

		/// <summary>
		/// Record whether debug mode is enabled for a physics
		/// </summary>
		private bool _debugPhysicsEnabled;
		public bool DebugPhysicsEnabled { get { return _debugPhysicsEnabled; } }

		/// <summary>
		/// Record whether debug mode is enabled for a audio
		/// </summary>
		private bool _debugAudioEnabled;
		public bool DebugAudioEnabled { get { return _debugAudioEnabled; } }

		/// <summary>
		/// Record whether debug mode is enabled for live (leaderboard)
		/// </summary>
		private bool _debugLiveEnabled;
		public bool DebugLiveEnabled { get { return _debugLiveEnabled; } }

		/// <summary>
		/// Record whether debug mode is enabled for awards
		/// </summary>
		private bool _debugAwardEnabled;
		public bool DebugAwardsEnabled { get { return _debugAwardEnabled; } }

		/// <summary>
		/// Record whether debug mode is enabled for animation
		/// </summary>
		private bool _debugAnimationEnabled;
		public bool DebugAnimationEnabled { get { return _debugAnimationEnabled; } }

		public Boolean UseMouse { get; set; }
		public Boolean UseRumble { get; set; }

		#endregion Removal of methods that should not be in this class.


		#region Simulation of TombStone code

		/// <summary>
		/// We store the tombstone data persistently, as if it has been written to
		/// storage, obviously we don't, but as all the standard parts of the game
		/// are in place to take this data and reload it (resurrect) the game screen
		/// we can do cheap testing by doing this in memory instead.
		/// </summary>
		private GameplayScreenTombStoneState _tombStoneEmulationState;

		#endregion Simulation of TombStone code

		private IGraphicsDeviceService _graphicsDeviceService;

		#region ContentLoaders

		// Global textures
		public Texture2D BlankTexture;

		public Texture2D BombTextureIcon;
		public Texture2D BombTextureCountdown02;
		public Texture2D BombTextureCountdown01;
		public Texture2D BombTextureCountdown00;
		public Texture2D BombUndoTextureIcon;
		public Texture2D ButtonGoldUpLeft;
		public Texture2D ButtonGoldUpMid;
		public Texture2D ButtonGoldUpRight;
		public Texture2D ButtonBlueUpLeft;
		public Texture2D ButtonBlueUpMid;
		public Texture2D ButtonBlueUpRight;
		public Texture2D ButtonBlueDownLeft;
		public Texture2D ButtonBlueDownMid;
		public Texture2D ButtonBlueDownRight;
		public Texture2D ButtonSkipNextUp;
		public Texture2D ButtonSkipNextDown;
		public Texture2D ButtonPauseUp;
		public Texture2D ButtonPauseDown;
		public Texture2D ButtonRetryUp;
		public Texture2D ButtonRetryDown;
		public Texture2D ButtonLevelSelectUp;
		public Texture2D ButtonLevelSelectDown;
		public Texture2D ExploderTexture;
		public Texture2D DisintegratorTexture;
		public Texture2D WipeoutStarTexture;
		public Texture2D ChestGold;
		public Texture2D ChestSilver;
		public Texture2D ChestBronze;
		public Texture2D ChestNoLock;
		public Texture2D ChestEmpty;
		public Texture2D MarkerTexture;
		public Texture2D OverlayTextureShort;
		public Texture2D OverlayTextureTall;
		public Texture2D LetterBracketLeft;
		public Texture2D LetterBracketRight;
		public Texture2D LetterBracketLeftNarrow;
		public Texture2D LetterBracketRightNarrow;
		public Texture2D LetterBracketLeftWide;
		public Texture2D LetterBracketRightWide;
		public Texture2D GroundTexture;
		public Texture2D HeartTexture;

		private MarkerPens _markerPens;
		public MarkerPens MarkerPens { get { return _markerPens; } }

		/// <summary>
		/// Set once content has been loaded
		/// </summary>
		private bool _isContentLoaded;
		public bool IsContentLoaded { get { return _isContentLoaded; } }

		/// <summary>
		/// Record whether the application has been preserved by the OS. In this case we can
		/// restore content on a Android back button press without needing to use tombstoning.
		/// </summary>
		private bool _isApplicationInstancePreserved;
		public bool IsApplicationInstancePreserved { get { return _isApplicationInstancePreserved; } }

		/// <summary>
		/// Record whether we already seen a FAS resume. Used to stop the trigger of the
		/// tutorial screen every time we hit back. 
		/// </summary>
		private bool _runOnceIsApplicationInstancePreserved_Tutorial;
		public bool RunOnceIsApplicationInstancePreserved_Tutorial { get { return _runOnceIsApplicationInstancePreserved_Tutorial; } }


		/// <summary>
		/// Background image loads
		/// </summary>
		private List<Texture2D> _backgroundFadeTextures;
		private Texture2D _backgroundFadeTextureCurrent;


		/// <summary>
		/// Misc orgin vector
		/// </summary>
		private Vector2 _interstitialOrigin;

		#endregion

		/// <summary>
		/// Set once Initialize has run
		/// </summary>
		private bool _isInitialized;

		private Game _game;
		private Camera _camera;
		private SpriteSheetRuntime.ContentManagerSpriteSheet _contentManager;
		private ContentManager _contentManagerGameplay;


		/// <summary>
		/// A default SpriteBatch shared by all the screens. This saves
		/// each screen having to bother creating their own local instance.
		/// </summary>
		private SpriteBatch _spriteBatch;
		public SpriteBatch SpriteBatch { get { return _spriteBatch; } }

		/// <summary>
		/// SpriteFonts
		/// </summary>
		private SpriteFonts _spriteFonts;
		public SpriteFonts SpriteFonts { get { return _spriteFonts; } }

		/// <summary>
		/// SpriteSheets
		/// </summary>
		private SpriteSheetRuntime.SpriteSheet _spriteSheetGlobal;
		public SpriteSheetRuntime.SpriteSheet SpriteSheetGlobal { get { return _spriteSheetGlobal; } }
		private SpriteSheetRuntime.SpriteSheet _spriteSheetInterstitial;
		public SpriteSheetRuntime.SpriteSheet SpriteSheetInterstitial { get { return _spriteSheetInterstitial; } }

		#region Curve properties

		// Misc curves

		/// <summary>
		/// Curve loading
		/// </summary>
		private Curve _curveUp;
		private Curve _curveDown;
		private Curve _curveWobble;
		private Curve _curveFuse;
		private Curve _curveBounceWindow;
		private Curve _curveBounceWindowSmall;
		private Curve _curveBounceWindow_H;
		private Curve _curveBounceWindow_V;
		private Curve _curveBounceWindow_A;
		private Curve _curveBounceWindow_R;

		public Curve CurveUp { get { return _curveUp; } }
		public Curve CurveDown { get { return _curveDown; } }
		public Curve CurveWobble { get { return _curveWobble; } }
		public Curve CurveFuse { get { return _curveFuse; } }
		public Curve CurveBounceWindow { get { return _curveBounceWindow; } }
		public Curve CurveBounceWindowSmall { get { return _curveBounceWindowSmall; } }
		public Curve CurveBounceWindow_H { get { return _curveBounceWindow_H; } }
		public Curve CurveBounceWindow_V { get { return _curveBounceWindow_V; } }
		public Curve CurveBounceWindow_A { get { return _curveBounceWindow_A; } }
		public Curve CurveBounceWindow_R { get { return _curveBounceWindow_R; } }

		#endregion Curve properties

		#region Achievements textures

		// Achievement Textures
		public Texture2D LevelBadge_Gold { get; set; }
		public Texture2D LevelBadge_Silver { get; set; }
		public Texture2D LevelBadge_Bronze { get; set; }

		#endregion


		#region Derived properties

		/// <summary>
		/// Protected
		/// </summary>
		public Vector2 ScreenCenter
		{
			get
			{
				// This is half the game's screen size. For example, 800x480 gives (400, 240).
				return new Vector2(GerbilPhysicsGame.ScreenX * 0.5f, GerbilPhysicsGame.ScreenY * 0.5f);
			}
		}
		public int ScreenWidth
		{
			get { return GerbilPhysicsGame.ScreenX; }
		}
		public int ScreenHeight
		{
			get { return GerbilPhysicsGame.ScreenY; }
		}

		#endregion


		// Accessors

		/// <summary>
		/// Internal access routine to the game object
		/// </summary>
		public Game Game
		{
			get { return _game; }
		}
		/// <summary>
		/// Internal access routine to the (now default) Content Manager
		/// </summary>
		public ContentManager ContentManager
		{
			get { return _contentManager; }
		}
		public ContentManager ContentManagerGameplay
		{
			get { return _contentManagerGameplay; }
		}

		/// <summary>
		/// Internal access routine to the Animation Repository
		/// </summary>
		private Animations.AnimationRepository _animationRepository;
		public Animations.AnimationRepository AnimationRepository
		{
			get { return _animationRepository; }
		}

		public event EventHandler<EventArgs> OnGraphicsDeviceReset = delegate { };

		#region Debug member variables and accessors

		/// <summary>
		/// Debug overlay flags
		/// </summary>
		private bool _debugTraceEnabledOutput;
		private bool _debugTraceEnabledScreen;
		private Vector2 _transpPosScreenStack;
		private Vector2 _transpPosTombstone;
		private Color _transpCol;
		private Vector2 _overlayPosScreenStack;
		private Vector2 _overlayPosTombstone;
		private Vector2 _overlayPosIncrement;

		public bool TraceEnabledOutput { get { return _debugTraceEnabledOutput; } }
		public bool TraceEnabledScreen { get { return _debugTraceEnabledScreen; } }

		#endregion


		#region List declarations

		/// <summary>
		/// Workaround: ScreenManager is a DrawableGameComponent so we create a list called
		/// _screens to hold our GameScreen classes. Candidate for move to subclass.
		/// </summary>
		private List<GameScreen> _screens = new List<GameScreen>();
		private List<GameScreen> _screensToUpdate = new List<GameScreen>();

		#endregion
		#region Fields

		/// <summary>
		/// InputState instance shared by the screen manager and all screens.
		/// </summary>
		private InputState _inputState = new InputState();

		#endregion

		#region Initialization

		/*
		 * Debug overlay coordinates.
		*/
		private Vector2 _topRightHUDSpace = new Vector2(920, 1);
		private Vector2 _topLeftHUDSpace = new Vector2(20, 1);
		private float _lineIncrementHUDSpace = 30.0f;

		/// <summary>
		/// Every screen is disposed before the lists are cleared. After exit, GetScreens returns an
		/// empty array.
		/// </summary>
		private void Game_Exiting(object sender, EventArgs e)
		{
			// F19/73 This is a safe place to unload.
			foreach (GameScreen screen in _screens)
			{
				screen.Dispose();
			}
			// F18/18/98288726 Better clear the lists.
			_screens.Clear();
			_screensToUpdate.Clear();
		}

		/// <summary>
		/// Constructs a new screen manager component.
		/// </summary>
		public ScreenManager(Game game) : base(game)
		{
			Logging.WriteLine("LOG: ScreenManager Constructor");

			// Leave access to self through IServiceProvider
			game.Services.AddService(typeof(ScreenManager), this);

			// Create the two ContentManagers that are added as services.
			_contentManager = new SpriteSheetRuntime.ContentManagerSpriteSheet(game.Services);
			// Both managers use the same root. Having a separate gameplay manager lets its assets
			// be unloaded without unloading the shared ones.
			_contentManager.RootDirectory = "Content";

			_contentManagerGameplay = new ContentManager(game.Services);
			_contentManagerGameplay.RootDirectory = "Content";

			_graphicsDeviceService = (IGraphicsDeviceService)game.Services.GetService(typeof(IGraphicsDeviceService));
			// The Exiting handler is attached before the service check, so it remains attached
			// even when the constructor throws below.
			game.Exiting += new EventHandler<EventArgs>(Game_Exiting);

			if (_graphicsDeviceService == null)
			{
				throw new InvalidOperationException("No graphics device service.");
			}

			// The cast throws InvalidCastException if the running activity is not Activity1.
			Activity1 act1 = (Activity1)Game.Activity;
			act1.OnAndroidRestart += new EventHandler<EventArgs>(OnAndroidRestart);
			act1.OnAndroidPause += new EventHandler<EventArgs>(OnAndroidPause);
			_game = game;
		}


		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Every manager is null-checked because Dispose can run without Initialize having
			// created them.
			base.Dispose(disposing);

			if (_achievementManager != null)
			{
				_achievementManager.Dispose();
			}

			if (_leaderboardManager != null)
			{
				_leaderboardManager.Dispose();
			}

			if (_awardRepository != null)
			{
				_awardRepository.Dispose();
			}

			if (_storageManager != null)
			{
				_storageManager.Dispose();
			}

			if (_localisationManager != null)
			{
				_localisationManager.Dispose();
			}

			if (_tutorialManager != null)
			{
				_tutorialManager.Dispose();
			}
			// Fix for resurrection. Getting null exception error
			if (GraphicsDevice != null)
			{
				// GraphicsDevice can be null at this point, for example on a resurrected instance.
				GraphicsDevice.DeviceReset -= OnGraphicsDevice_DeviceReset;
			}
		}

		/// <summary>
		/// Initialize the ScreenManager enables input and sets up the specific class 
		/// properties for pen, font, camera and texture loading.
		/// </summary>
		/// <remarks>
		/// F19/53. Improved. Don't load the content in initialise.
		/// </remarks>
		public override void Initialize()
		{
			// Camera and ToastNotificationSystem must already be registered in GameServices.
			// Initialize calls into the camera straight away, and Draw uses the toast system every
			// frame.
			Logging.WriteLine("LOG: ScreenManager.Initialize");
			// Set the references to required services before initialisation runs through.
			_camera = (Camera)GerbilPhysicsGame.GameServices.GetService(typeof(Camera));
			// The camera shares this InputState instance and sees the same per-frame input as the
			// screens.
			_camera.ReceiveInputState(_inputState);
			_toastNotificationSystem = (ToastNotificationSystem)GerbilPhysicsGame.GameServices.GetService(typeof(ToastNotificationSystem));

			UseMouse = false;
			UseRumble = true;

			_spriteFonts = new SpriteFonts(ContentManager);

			_markerPens = new MarkerPens();

			// Level Repository 
			_levelRepository = new LevelRepository(this);
			_levelRepository.Initialize();

			// Animation Repository
			_animationRepository = new Animations.AnimationRepository();
			_animationRepository.Initialise();

			// Leaderboard Manager
			_leaderboardManager = new Live_Integration.LeaderboardManager(this);
			_leaderboardManager.Initialize();

			// Achievements Manager is a bit special in that we later change what it is at runtime
			_achievementManager = new Live_Integration.AchievementManagerLocal(this);
			_achievementManager.Initialize();

			_awardRepository = new AwardRepository(this);
			_awardRepository.Initialize();

			_storageManager = new Storage.StorageManager(this);
			_storageManager.Initialize();

			_localisationManager = new Localisation.LocalisationManager(this);
			_localisationManager.Initialize();

			_tutorialManager = new TutorialManager(this);
			_tutorialManager.Initialize();


			_audioManager = (Audio.AudioManager)GerbilPhysicsGame.GameServices.GetService(typeof(Audio.AudioManager));
			_musicManager = (Audio.MusicManager)GerbilPhysicsGame.GameServices.GetService(typeof(Audio.MusicManager));
			_effectsManager = (EffectsManager)GerbilPhysicsGame.GameServices.GetService(typeof(EffectsManager));

			// The service is looked up under IEffectsManager but cast to EffectsManager. The cast
			// throws if a different implementation is registered.
			_effectsManagerMenus = (EffectsManager)GerbilPhysicsGame.GameServices.GetService(typeof(IEffectsManager));

			_gamerManager = (Live_Integration.GamerManager)GerbilPhysicsGame.GameServices.GetService(typeof(Live_Integration.GamerManager));

			_subtitleSystem = (SubtitleSystem)GerbilPhysicsGame.GameServices.GetService(typeof(SubtitleSystem));
			// Screens added before Initialize were already initialised by AddScreen. This loop
			// calls Initialize on them again.
			foreach (GameScreen screen in _screens)
			{
				screen.Initialize();
			}

			// In XNA/MonoGame, DrawableGameComponent.Initialize calls LoadContent once a graphics
			// device exists. The managers created above must therefore exist before this call,
			// because LoadContent calls their LoadContent methods.
			base.Initialize();

			// Fix for resurrection. Getting null exception error
			GraphicsDevice.DeviceReset += OnGraphicsDevice_DeviceReset;

			// Reset input states
			_inputState.Initialize();

			_host = Game.Services.GetService(typeof(DebugTools.IDebugCommandHost)) as DebugTools.IDebugCommandHost;

			if (_host != null)
			{
				// We can now make calls into the GameConsole and create and regsiter the command here, these will be called
				// because they are located in the screenmanager "updateable stack" which is critical for command parsing
				// and responding.
				_host.RegisterCommand("screen", "ScreenManager debug output and overlays", CommandExecuteScreen);
				// This toggles the screen-stack overlay on, and "live on" below sets the live
				// flag. SetDefaultDebugOverlays(false) then runs "screen off" and "live off", so
				// both end up off after Initialize.
				_host.ExecuteCommand("screen s");
				_host.RegisterCommand("far", "Farseer debug overlay", CommandExecutePhysics);
				_host.ExecuteCommand("far off");
				_host.RegisterCommand("audio", "Audio debug info to output window", CommandExecuteAudio);
				_host.ExecuteCommand("audio off");
				_host.RegisterCommand("award", "Award debug overlay", CommandExecuteAward);
				_host.ExecuteCommand("award off");
				_host.RegisterCommand("anim", "Animation debug info to output window", CommandExecuteAnimation);
				_host.ExecuteCommand("anim off");
				_host.RegisterCommand("live", "Live debug overlay", CommandExecuteLive);
				_host.ExecuteCommand("live on");
				_host.RegisterCommand("t", "Tombstone commands (use /? for details)", CommandExecuteTombstone);
				_host.ExecuteCommand("cls");
			}
			// Set up debug settings
			SetDefaultDebugOverlays(false);

			// Calculate the debug overlay coordinates
			var x = _topRightHUDSpace.X;
			var y = _topRightHUDSpace.Y;

			// Worked example with (920, 1): the translucent box starts at (915, -4) and the text
			// at (920, -3), before conversion to the current back buffer.
			_transpPosScreenStack = new Vector2(x - 5, y - 5).ToCurrentBackBuffer();
			_overlayPosScreenStack = new Vector2(x, y - 4).ToCurrentBackBuffer();

			x = _topLeftHUDSpace.X;

			_transpPosTombstone = new Vector2(x - 5, y - 5).ToCurrentBackBuffer();
			_overlayPosTombstone = new Vector2(x, y - 4).ToCurrentBackBuffer();

			// An alpha of 142 out of 255 gives a backing about 56% opaque.
			_transpCol = new Color(0, 0, 0, 142);

			// The compound assignment makes y equal 1 + 30 = 31 before the vector is built. Each
			// overlay line is therefore 31 units apart before back-buffer scaling, not 30.
			_overlayPosIncrement = new Vector2(0.0f, y += _lineIncrementHUDSpace).ToCurrentBackBuffer();

			_isInitialized = true;
		}


		/// <summary>
		/// Monitor for graphics device reset
		/// </summary>
		private void OnGraphicsDevice_DeviceReset(object sender, EventArgs e)
		{
			Logging.WriteLine("LOG: ScreenManager.OnGraphicsDevice_DeviceReset: Begin");

			// Pen change
			_markerPens.Load(GerbilPhysicsGame.GraphicsDevice);

			// Signal event for the screens
			OnGraphicsDeviceReset(null, EventArgs.Empty);

			Logging.WriteLine("LOG: ScreenManager.OnGraphicsDevice_DeviceReset: End");
		}


		private void OnAndroidRestart(object sender, EventArgs e)
		{
			// NOTE: Guaranteed to precede level data restore on FAST resume if required
		}

		/// <summary>
		/// This is just for completeness - we know this is called FAST suspend / slow onPause 
		/// which in theory should quickly transition ot a OnDestroy, AKA very slow suspend - 
		/// slow onDestroy.
		/// </summary>
		private void OnAndroidPause(object sender, EventArgs e)
		{
			// NOTE: Guaranteed to precede level data suspend
			Logging.WriteLine("LOG: ScreenManager.OnAndroidPause: Begin");

			Logging.WriteLine("LOG: ScreenManager.OnAndroidPause: End");
		}


		#endregion

		#region ContentManager Load and Unload

		/// <summary>
		/// Load your graphics content.
		/// </summary>
		protected override void LoadContent()
		{
			_spriteBatch = new SpriteBatch(GraphicsDevice);

			Logging.WriteLine("LOG: ScreenManager.LoadContent");

			// Global item loads
			BlankTexture = _contentManager.Load<Texture2D>(@"Textures\System\blank");

			_storageManager.LoadContent();

			_localisationManager.LoadContent();

			foreach (GameScreen screen in _screens)
			{
				screen.LoadContent();
			}

			_achievementManager.LoadContent();

			_leaderboardManager.LoadContent();
			_awardRepository.LoadContent();

			_tutorialManager.LoadContent();

		}


		/// <summary>
		/// _isContentLoaded is set only after every load below has succeeded. If any load throws,
		/// the interstitial background is never drawn.
		/// </summary>
		public void LoadContentDeferred()
		{
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred Started");

			// Backgrounds
			int countOfFadingBackgroundPhotos = 10;
			_backgroundFadeTextures = new List<Texture2D>(countOfFadingBackgroundPhotos);

			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotArmy"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotBaby"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotBlank"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotBone"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotLion"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotNinja"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotPirate"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotRobe"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotRobo"));
			_backgroundFadeTextures.Add(_contentManager.Load<Texture2D>(@"Textures\MenusInterstitial\MascotSword"));

			// Set up the vector - the whole screen being centrally placed consistent image for all phones.
			var tex = _backgroundFadeTextures[0];
			// Integer division truncates odd sizes. For example, a 1281x720 texture gives an
			// origin of (640, 360).
			_interstitialOrigin = new Vector2(tex.Width / 2, tex.Height / 2);

			// This must run after the list is filled. Calling SetNewRandomBackgroundFadeTexture
			// before LoadContentDeferred would read a null list.
			SetNewRandomBackgroundFadeTexture();

			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load Backgrounds completed");

			_spriteSheetInterstitial = _contentManager.Load<SpriteSheetRuntime.SpriteSheet>(@"InterstitialSpriteSheet");
			_spriteSheetGlobal = _contentManager.Load<SpriteSheetRuntime.SpriteSheet>(@"GlobalSpriteSheet");

			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load SpriteSheets completed");

			// Other textures
			HeartTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart");
			BombTextureIcon = _contentManager.Load<Texture2D>(@"Textures\HUD\bomb");
			BombTextureCountdown02 = _contentManager.Load<Texture2D>(@"Textures\HUD\bomb_nofuse02");
			BombTextureCountdown01 = _contentManager.Load<Texture2D>(@"Textures\HUD\bomb_nofuse01");
			BombTextureCountdown00 = _contentManager.Load<Texture2D>(@"Textures\HUD\bomb_nofuse00");
			BombUndoTextureIcon = _contentManager.Load<Texture2D>(@"Textures\HUD\undoIcon");

			ButtonGoldUpLeft = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonLGold");
			ButtonGoldUpMid = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonMidGold");
			ButtonGoldUpRight = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonRGold");
			ButtonBlueUpLeft = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonL");
			ButtonBlueUpMid = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonMid");
			ButtonBlueUpRight = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonR");
			ButtonBlueDownLeft = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonDownL");
			ButtonBlueDownMid = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonDownMid");
			ButtonBlueDownRight = _contentManager.Load<Texture2D>(@"Textures\Menus\ButtonDownR");

			ButtonPauseUp = _contentManager.Load<Texture2D>(@"Textures\Menus\PauseUp");
			ButtonPauseDown = _contentManager.Load<Texture2D>(@"Textures\Menus\PauseDown");

			ButtonSkipNextUp = _contentManager.Load<Texture2D>(@"Textures\Menus\NextUp");
			ButtonSkipNextDown = _contentManager.Load<Texture2D>(@"Textures\Menus\NextDown");

			ButtonRetryUp = _contentManager.Load<Texture2D>(@"Textures\Menus\RetryUp");
			ButtonRetryDown = _contentManager.Load<Texture2D>(@"Textures\Menus\RetryDown");

			ButtonLevelSelectUp = _contentManager.Load<Texture2D>(@"Textures\Menus\SelectUp");
			ButtonLevelSelectDown = _contentManager.Load<Texture2D>(@"Textures\Menus\SelectDown");

			ExploderTexture = _contentManager.Load<Texture2D>(@"Textures\HUD\exploder");
			DisintegratorTexture = _contentManager.Load<Texture2D>(@"Textures\HUD\disint_hudB");
			WipeoutStarTexture = _contentManager.Load<Texture2D>(@"Textures\Menus\GoldStar");

			ChestGold = _contentManager.Load<Texture2D>(@"Textures\Menus\ChestGold");
			ChestSilver = _contentManager.Load<Texture2D>(@"Textures\Menus\ChestSilver");
			ChestBronze = _contentManager.Load<Texture2D>(@"Textures\Menus\ChestBronze");
			ChestNoLock = _contentManager.Load<Texture2D>(@"Textures\Menus\ChestA");
			ChestEmpty = _contentManager.Load<Texture2D>(@"Textures\Menus\ChestF");

			MarkerTexture = _contentManager.Load<Texture2D>(@"Textures\HUD\OffScreenArrow");

			GroundTexture = _contentManager.Load<Texture2D>(@"Textures\Menus\menu_ground");

			LetterBracketLeft = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderL");
			LetterBracketRight = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderR");
			LetterBracketLeftNarrow = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderLNarrow");
			LetterBracketRightNarrow = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderRNarrow");
			LetterBracketLeftWide = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderLBig");
			LetterBracketRightWide = _contentManager.Load<Texture2D>(@"Textures\Menus\LetterBorderRBig");

			// Curves
			_curveDown = _contentManager.Load<Curve>(@"Curves\CurveDown");
			_curveUp = _contentManager.Load<Curve>(@"Curves\CurveUp");
			_curveWobble = _contentManager.Load<Curve>(@"Curves\CurveWobble");
			_curveFuse = _contentManager.Load<Curve>(@"Curves\CurveFuse");
			_curveBounceWindow = _contentManager.Load<Curve>(@"Curves\CurveBounceWindow");
			_curveBounceWindowSmall = _contentManager.Load<Curve>(@"Curves\CurveBounceWindowSm");
			_curveBounceWindow_H = _contentManager.Load<Curve>(@"Curves\CurveBounceWindow_H");
			_curveBounceWindow_V = _contentManager.Load<Curve>(@"Curves\CurveBounceWindow_V");
			_curveBounceWindow_A = _contentManager.Load<Curve>(@"Curves\CurveBounceWindow_A");
			_curveBounceWindow_R = _contentManager.Load<Curve>(@"Curves\CurveBounceWindow_R");

			// Background overlays
			OverlayTextureShort = _contentManager.Load<Texture2D>(@"Textures/Menus/menu_popup_background83");
			OverlayTextureTall = _contentManager.Load<Texture2D>(@"Textures/Menus/victory_popup_background110wide");

			_markerPens.Load(GerbilPhysicsGame.GraphicsDevice);

			// This is the same asset as WipeoutStarTexture. ContentManager caches by asset name,
			// so both fields hold the same Texture2D instance.
			LevelBadge_Gold = _contentManager.Load<Texture2D>(@"Textures\Menus\GoldStar");
			LevelBadge_Silver = _contentManager.Load<Texture2D>(@"Textures\Menus\SilverStar");
			LevelBadge_Bronze = _contentManager.Load<Texture2D>(@"Textures\Menus\BronzeStarB");

			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load misc textures completed");

			_levelRepository.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load levelRepository completed");

			_animationRepository.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load animationRepository completed");

			_leaderboardManager.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load leaderboardManager completed");

			_achievementManager.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load achievementManager completed");

			_awardRepository.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load awardRepository completed");

			_storageManager.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load storageManager completed");

			_localisationManager.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load localisationManager completed");

			_tutorialManager.LoadContentDeferred();
			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred - Load tutorialManager completed");

			Logging.WriteLine("LOG: ScreenManager.LoadContentDeferred Completed");

			// Flag that our all our content that can be now can be further set up.
			_isContentLoaded = true;

		}


		#endregion



		#region Tombstone persistence

		/*
		 * Tombstone support code: there are two instances, ingame (nominally) and the state re-instanced
		 * that includes the is resurrected value.
		 */


		/// <summary>
		/// State container for serialization
		/// </summary>
		internal TombStoneState GetTombStoneState()
		{
			var tombStoneState = new ScreenManagerTombStoneState();


			// PlayerID serialisation is critical to ensuring FAST restore works, that is
			// restore the level data without having to round trip through tombstoning
			// as otherwise the game reinitialisation that occurs can set the controller
			// player to the wrong value.
			//
			// NOTE: There is no point saving this value if the game is ended because 
			// a second user had entered when we run the tombstone data - we really
			// need to save the previous value from that screen, where the controlling
			// player hadn't been set.
			if (_controllingPlayerLastSeen != null)
			{
				var enumVal = (PlayerIndex)_controllingPlayerLastSeen;
				tombStoneState.ControllingPlayer = (int)enumVal;
			}
			else
			{
				// A null controlling player is stored as 0. After Resurrect this comes back as
				// PlayerIndex value 0, so null is not preserved across a tombstone.
				tombStoneState.ControllingPlayer = 0;
			}

			return tombStoneState;

		}

		internal void Resurrect(TombStoneState tombStoneState)
		{
			// The cast throws InvalidCastException if the state passed in is not a
			// ScreenManagerTombStoneState.
			var sms = ((ScreenManagerTombStoneState)tombStoneState);

			// After this call, ControllingPlayerLastSeen is never null, and IsResurrected stays
			// true for the lifetime of this instance.
			_controllingPlayerLastSeen = (PlayerIndex)sms.ControllingPlayer;
			// We know we are resurrected.
			_isResurrected = true;
		}

		#endregion

		/// <summary>
		/// Unload, called by base?
		/// </summary>
		protected override void UnloadContent()
		{
			foreach (GameScreen screen in _screens)
			{
				screen.UnloadContent();
			}
		}




		/// <summary>
		/// Allows each screen to run logic BUT NOTE THE SCREEN LIST IS GENERATED FROM FRONT TO BACK AND
		/// SO INPUT PROCESSING OPERATES IDENTICALLY. 
		/// </summary>
		/// <remarks>
		/// The stacking order means that the last screen added has the least priority
		/// as input and the first screen (gameplay)
		/// </remarks>
		public override void Update(GameTime gameTime)
		{
			// Read the keyboard and gamepad.
			var elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

			// While inactive, neither input, subsystems nor screens are updated. The flag records
			// that a return from inactivity must be handled.
			if (!_game.IsActive)
			{
				_gameComponentHasBeenInActive = true;
				return; // Stop processing if the game component is not in focus - control returns immediately.
			}

			// The trial status is refreshed once, on the first active frame after inactivity.
			if (_gameComponentHasBeenInActive)
			{
				// Causes the trial status to be looked at each time the game
				// is brought back from suspend.
				_gamerManager.UpdateIsTrialMode();
				_gameComponentHasBeenInActive = false;
			}

			_inputState.Update(elapsedTime);

			// The camera receives the value every frame, so changes to ControllingPlayerLastSeen
			// take effect on the next Update.
			_camera.ReceiveControllingPlayer(ControllingPlayerLastSeen);

			/// Componentised compartmentalised subsystems..
			_leaderboardManager.Update(elapsedTime);
			_achievementManager.Update(elapsedTime);
			_awardRepository.Update(elapsedTime);
			_storageManager.Update(elapsedTime);
			_localisationManager.Update(elapsedTime);
			_tutorialManager.Update(elapsedTime);

			// Make a copy of the master screen list, to avoid confusion if
			// the process of updating one screen adds or removes others.
			_screensToUpdate.Clear();

			// Screens added during this frame's updates land only in _screens, so they are first
			// updated next frame.
			foreach (GameScreen screen in _screens)
			{
				_screensToUpdate.Add(screen);
			}

			// Not got focus (activity out of focus)
			bool otherScreenHasFocus = !Game.IsActive;
			// Update returns early when the game is inactive, so Game.IsActive is true on every
			// pass that reaches here. otherScreenHasFocus therefore starts false, and the first
			// active screen found gets input.
			bool coveredByOtherScreen = false;

			// Loop as long as there are screens waiting to be updated.
			while (_screensToUpdate.Count > 0)
			{
				// Pop a screen off the end of the list.
				GameScreen screen = _screensToUpdate[_screensToUpdate.Count - 1];
				// Screens are taken from the end of the list, so the most recently added (topmost)
				// screen is updated first and lower screens are updated after it.
				_screensToUpdate.RemoveAt(_screensToUpdate.Count - 1);

				// Update the screen.
				screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

				// Screens in any other state neither take input nor hide the screens beneath them.
				if (screen.ScreenState == ScreenState.TransitionOn ||
					screen.ScreenState == ScreenState.Active)
				{
					 
					// If this is the first active screen we came across,
					// give it a chance to handle input.
					if (!otherScreenHasFocus)
					{
						screen.HandleInput(_inputState, gameTime);

						// Only one screen per frame gets HandleInput, even when several active
						// screens are stacked.
						otherScreenHasFocus = true;
					}

					// If it's not a popup, any lower screens are hidden by it.
					if (!screen.IsPopup)
						coveredByOtherScreen = true;
				}
			}

			if (_debugTraceEnabledOutput ) 
			{
				TraceScreens();
			}

		}


		/// <summary>
		/// Temp debug trace routine
		/// </summary>
		private void TraceScreens()
		{
			var screenNames = new List<string>();

			// Names are logged bottom to top, once per frame while tracing is on.
			foreach (GameScreen screen in _screens)
				screenNames.Add(screen.GetType().Name);

			Logging.WriteLine(string.Join(", ", screenNames.ToArray()));
		}

		/// <summary>
		/// Tells each screen to draw itself.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

			// Always draw the interstitial regardless
			DrawInterStitial(1.0f);

			// Drawing runs in list order, bottom to top, which is the reverse of the update order.
			// Later-added screens therefore paint over earlier ones, and all paint over the
			// interstitial.
			foreach (GameScreen screen in _screens)
			{
				if (screen.ScreenState == ScreenState.Hidden)
				{
					continue;
				}
				screen.Draw(gameTime);
			}

			_achievementManager.Draw(elapsedTime); // Does nothing at present
			_leaderboardManager.Draw(elapsedTime);
			_awardRepository.Draw(elapsedTime);
			_storageManager.Draw(elapsedTime);
			_localisationManager.Draw(elapsedTime);
			_tutorialManager.Draw(elapsedTime);

			_camera.Draw(gameTime);

			_toastNotificationSystem.Draw(gameTime);

			if (_debugTraceEnabledScreen)
			{
				DrawDebugOverlay();
			}


		}


		private void DrawDebugOverlay()
		{
			_spriteBatch.Begin();

			// The box height grows with the stack. With three screens and a line step of 31, it is
			// 31 * 3 + 5 = 98 before scaling.
			var boundary = new Rectangle((int)_transpPosScreenStack.X, (int)_transpPosScreenStack.Y, 180, (int)(_overlayPosIncrement.Y * _screens.Count) + 5);

			_spriteBatch.Draw(BlankTexture, boundary, _transpCol);

			var lineZeroPos = _overlayPosScreenStack;

			foreach (GameScreen screen in _screens)
			{
				var screenName = screen.GetType().Name;

				_spriteBatch.DrawString(_spriteFonts.FrameRateCounterFont, screenName, lineZeroPos, Color.White);

				lineZeroPos += _overlayPosIncrement;
			}

			if (IsResurrected)
			{
				var width = 240;
				var message = "Resurrect by Tombstone";

				boundary = new Rectangle((int)_transpPosTombstone.X, (int)_transpPosTombstone.Y, width, (int)_overlayPosIncrement.Y + 5);
				_spriteBatch.Draw(BlankTexture, boundary, _transpCol);
				_spriteBatch.DrawString(_spriteFonts.FrameRateCounterFont, message, _overlayPosTombstone, Color.White);

			}
			// Both messages use the same rectangle and position. When both flags are set, the FAS
			// message is drawn over the tombstone one.
			if (IsApplicationInstancePreserved)
			{
				var width = 180;
				var message = "Resurrect by FAS";
				boundary = new Rectangle((int)_transpPosTombstone.X, (int)_transpPosTombstone.Y, width, (int)_overlayPosIncrement.Y + 5);
				_spriteBatch.Draw(BlankTexture, boundary, _transpCol);
				_spriteBatch.DrawString(_spriteFonts.FrameRateCounterFont, message, _overlayPosTombstone, Color.White);
			}

			_spriteBatch.End();

		}


		/// <summary>
		/// Causes a blank screen fade-in effect.
		/// </summary>
		/// <remarks>
		/// In the code as this is a standard technique used for preload splash
		/// screens before loading menu content.
		/// </remarks>
		private void DrawInterStitial(float fade)
		{
			// Fades below 0.01 are skipped to avoid a Begin/End pair that would draw nothing
			// visible.
			if (fade < 0.01f)
			{
				return;
			}

			// _backgroundFadeTextureCurrent and the sprite sheets are set only in
			// LoadContentDeferred, so nothing is drawn until that method completes.
			if (_isContentLoaded)
			{
				// Cannot proceed until the screenmanager/this class is fully loaded

				var col = Color.White * fade;

				_spriteBatch.Begin();

				// The source rectangle is taken from the texture bounds and the game's aspect
				// ratio. The image is then stretched over the full screen with that crop.
				var rect2 = _backgroundFadeTextureCurrent.Bounds.GetLargestRectangle(GerbilPhysicsGame.AspectRatio);

				_spriteBatch.Draw(_backgroundFadeTextureCurrent, GerbilPhysicsGame.FullScreen, rect2, col);

				_spriteBatch.End();
			}

		}

		/// <summary>
		/// Use this to change the background transition texture.
		/// </summary>
		public void SetNewRandomBackgroundFadeTexture()
		{
			_backgroundFadeTextureCurrent = _backgroundFadeTextures.GetRandomEntry();
		}



		#region Public ScreenHandling

		/// <summary>
		/// Adds a new screen to the screen manager.
		/// </summary>
		public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
		{
			Logging.WriteLine("LOG: ScreenManager.AddScreen {0} (calls init, loadcontent and checks IsTrialMode)", screen.ToString());
			_gamerManager.UpdateIsTrialMode();

			// ControllingPlayer and ScreenManager are set before screen.Initialize, so the screen
			// can use both during its own initialisation.
			screen.ControllingPlayer = controllingPlayer;
			screen.ScreenManager = this;
			screen.Initialize();
			screen.IsExiting = false;
			// Before Initialize has finished, content is not loaded here. The LoadContent override
			// instead loads content for every screen already in the list, once base.Initialize
			// runs.
			if (_isInitialized)
			{
				screen.LoadContent();
			}

			// The new screen becomes the top of the stack, so the touch panel takes its gestures.
			// Any gestures of the screen beneath are replaced.
			_screens.Add(screen);

			// Update the TouchPanel to respond to gestures this screen is interested in.
			TouchPanel.EnabledGestures = screen.EnabledGestures;
		}

		/// <summary>
		/// Removes a screen from the screen manager. You should normally use
		/// GameScreen.ExitScreen instead of calling this directly, so the
		/// screen can gradually transition off rather than just being removed.
		/// </summary>
		public void RemoveScreen(GameScreen screen)
		{
			// If we have a graphics device, tell the screen to unload content.
			if (_isInitialized)
			{
				// Content is unloaded before the screen leaves the list. List.Remove does not
				// throw when the screen is absent, but UnloadContent still runs on it.
				screen.UnloadContent();
			}
			Logging.WriteLine("LOG: ScreenManager.RemoveScreen {0}", screen.ToString());
			_screens.Remove(screen);
			// A screen removed while the update loop runs is also dropped from the pending list,
			// so it is not updated later in the same frame.
			_screensToUpdate.Remove(screen);

			// if there is a screen still in the manager, update TouchPanel
			// to respond to gestures that screen is interested in.
			if (_screens.Count > 0)
			{
				// Once the last screen is removed, EnabledGestures keeps the value of the removed
				// screen.
				TouchPanel.EnabledGestures = _screens[_screens.Count - 1].EnabledGestures;
			}
			// The trial status is refreshed after every removal as well as every addition.
			_gamerManager.UpdateIsTrialMode();
		}

		/// <summary>
		/// Expose an array holding all the screens.  We return a copy rather
		/// than returning the internal list directly, to avoid any code changing,
		/// the list without going via one of the Add/RemoveScreen methods.
		/// </summary>
		public GameScreen[] GetScreens()
		{
			return _screens.ToArray();
		}

		/// <summary>
		/// Expose an array holding all the screens as a list - simpler to work with than
		/// the underlying array itself.
		/// </summary>
		public List<GameScreen> GetScreensAsList()
		{
			// The result is a fresh list, so changes to it never alter the manager's stack.
			var list = new List<GameScreen>(2);
			var screens = GetScreens();
			for (var i = 0; i < screens.Length; i++)
			{
				list.Add(screens[i]);
			}
			return list;
		}


		/// <summary>
		/// Simply tests if there are any other upsell screens being displayed. By
		/// definition this is the one that gets polled. 
		/// </summary>
		public bool IsThereAnyOtherUpsellScreensBeingDisplayed()
		{
			bool hasAnyOtherUpsellScreensBeingDisplayed = false;
			var allScreens = GetScreensAsList();
			// The check includes every screen on the stack. A calling upsell screen that is
			// already on the stack counts itself.
			foreach (var screen in allScreens) 
			{
				if (screen is MessageBoxUpsellScreen) 
				{
					hasAnyOtherUpsellScreensBeingDisplayed = true;
					break;
				}
			}
			return hasAnyOtherUpsellScreensBeingDisplayed;
		}

		#endregion



		/// <summary>
		/// Helper draws a translucent black fullscreen sprite, used for fading
		/// screens in and out, and for darkening the background behind popups.
		/// </summary>
		public void FadeBackBufferToBlack(float fade)
		{
			if (fade < 0.01f)
			{
				return;
			}

			// This opens its own Begin/End pair. SpriteBatch throws if Begin is called again
			// before End, so callers must not be inside their own Begin on this batch.
			_spriteBatch.Begin();
			_spriteBatch.Draw(BlankTexture, new Rectangle(0, 0, GerbilPhysicsGame.ScreenX, GerbilPhysicsGame.ScreenY), Color.Black * fade);
			_spriteBatch.End();
		}


		/// <summary>
		/// Indirection to interstitial code 
		/// </summary>
		public void FadeBackBufferToInterstitial(float fade)
		{
			DrawInterStitial(fade);
		}


		/// <summary>
		/// Act on console command
		/// </summary>
		void CommandExecuteAudio(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			// Any call with more than one argument is rewritten into the help request. The
			// caller's argument list is modified in the process.
			if (arguments.Count > 1)
			{
				// Only single arguement allowed, so much the help page
				arguments.Clear();
				arguments.Add("/?");
			}

			// "audio on" / "audio off"
			if (arguments.Count == 0)
			{
				_debugAudioEnabled = !_debugAudioEnabled;
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "on":
						_debugAudioEnabled = true;
						break;
					case "off":
						_debugAudioEnabled = false;
						break;
					case "/?":
					case "-h":
						host.Echo("Usage: audio [filter]");
						host.Echo("Options:");
						host.Echo("    filter   string of soundID name, only show these.");
						break;
					default:
						// Any unrecognised word is taken as a filter. It enables audio debug and
						// passes the lowercased word to the AudioManager.
						_debugAudioEnabled = true;
						_audioManager.SetDebugFilter(arg.ToLower());
						break;
				}
			}
		}

		void CommandExecuteAward(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			//  "award on" / "award off" / "award"
			if (arguments.Count == 0)
			{
				// With no arguments the flag toggles. Unrecognised arguments are ignored and leave
				// the flag unchanged.
				_debugAwardEnabled = !_debugAwardEnabled;
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "on":
						_debugAwardEnabled = true;
						break;
					case "off":
						_debugAwardEnabled = false;
						break;
				}
			}
		}
		void CommandExecuteLive(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			// "live on" / "live off" / "live"
			if (arguments.Count == 0)
			{
				_debugLiveEnabled = !_debugLiveEnabled;
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "on":
						_debugLiveEnabled = true;
						break;
					case "off":
						_debugLiveEnabled = false;
						break;
				}
			}
		}
		void CommandExecutePhysics(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{

			// "far on" / "far off" / "far"
			if (arguments.Count == 0)
			{
				_debugPhysicsEnabled = !_debugPhysicsEnabled;
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "on":
						_debugPhysicsEnabled = true;
						break;
					case "off":
						_debugPhysicsEnabled = false;
						break;
				}
			}
			// The flag is pushed to every screen currently on the stack, even when it did not
			// change. Screens added later are not updated from here.
			foreach (GameScreen screen in _screens)
			{
				screen.SetDebugPhysicsView(_debugPhysicsEnabled);
			}
		}


		void CommandExecuteScreen(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			// If we got an empty statement, just show the help as if screen /? had
			// been typed.

			if (arguments.Count == 0)
			{
				// With no arguments, help is shown. Arguments run in order, so "screen s s"
				// toggles twice and leaves the overlay unchanged.
				arguments.Add("/?");
			}

			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "t":

						_debugTraceEnabledOutput = !_debugTraceEnabledOutput;
						if (_debugTraceEnabledOutput)
							host.Echo("trace to debug window is on");
						else
							host.Echo("trace to debug window is off");
						break;

					case "s":

						_debugTraceEnabledScreen = !_debugTraceEnabledScreen;

						if (_debugTraceEnabledScreen)
							host.Echo("screenstack overlay is on");
						else
							host.Echo("screenstack overlay is off");
						break;

					case "on":
						_debugTraceEnabledScreen = true;
						host.Echo("screenstack overlay is on");
						break;

					case "off":
						_debugTraceEnabledScreen = false;
						host.Echo("screenstack overlay is off");
						break;

					case "/?":
					case "-h":
						host.Echo("Usage: screen [t|s]");
						host.Echo("Options:");
						host.Echo("       t     output window trace");
						host.Echo("       s     screenstack overlay toggle");
						host.Echo("       on    screenstack overlay on");
						host.Echo("       off   screenstack overlay off");
						break;

					default:
						// Command ignored
						break;
				}
			}
		}

		void CommandExecuteTombstone(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			// "t s" (store)
			// "t r" (resurrect)
			if (arguments.Count == 0)
			{
				arguments.Add("/?");
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "s":
						// The state is kept only in memory and replaces any earlier stored state.
						var gameplayScreen = GetGameplayScreen();
						if (gameplayScreen != null)
						{
							_tombStoneEmulationState = (GameplayScreenTombStoneState)gameplayScreen.GetTombStoneState();
							var data = DataContractSerializerHelpers.Serialize(_tombStoneEmulationState);
							host.Echo("level data tombstone emulated");
						}
						else
						{
							host.Echo("no GameplayScreen found");
						}
						break;

					case "r":
						if (_tombStoneEmulationState == null)
						{
							host.Echo("no tombstone emulated data found");
						}
						else
						{
							// The stored state is not cleared, so "t r" can restore it repeatedly.
							// Each restore builds a new GameplayScreen, controlled by
							// PlayerIndex.One, with a pause menu on top.
							var gs = new GameplayScreen();
							gs.Resurrect(this, _tombStoneEmulationState);
							LoadingScreen.Load(
								this,
										BackButtonBehaviour.Pause,
										false,
										PlayerIndex.One,
										gs,
										new PauseMenuScreen());
							host.Echo("level data restore emulated");
						}
						break;

					case "/?":
					case "-h":
						host.Echo("Usage: t [s|r]");
						host.Echo("Options:");
						host.Echo("       s     store level (only from level screen)");
						host.Echo("       r     restore level");
						break;

					default:
						// Command ignored
						break;
				}
			}
		}

		public GameplayScreen GetGameplayScreen()
		{
			foreach (GameScreen screen in _screens)
			{
				// The search runs from the bottom of the stack, so the lowest GameplayScreen is
				// returned. If none is found, the result is null.
				if (screen is GameplayScreen)
					return (GameplayScreen)screen;
			}
			return null;
		}

		public bool IsItSafeToAddAPauseScreen()
		{
			// Return true if we can add a pause menu now. We don't want a 
			// pause menu to be added when display is transitioning to or
			// from the settings screen.
			if (_screens.Count == 0)
				return false;


			int topOfStackIndex = _screens.Count - 1;
			GameScreen topOfStackGameScreen = null;
			try
			{
				topOfStackGameScreen = _screens[topOfStackIndex];
			}
			catch
			{
				topOfStackGameScreen = null;
			}
			if (topOfStackGameScreen != null)
			{
				// True only when the topmost screen is a GameplayScreen. An empty stack returns
				// false above.
				if (topOfStackGameScreen is GameplayScreen)
				{
					return true;
				}
			}
			return false;
		}

		void CommandExecuteAnimation(DebugTools.IDebugCommandHost host, string command, IList<string> arguments)
		{
			// "anim on" / "anim off" / "anim"
			if (arguments.Count == 0)
			{
				_debugAnimationEnabled = !_debugAnimationEnabled;
			}
			foreach (var arg in arguments)
			{
				switch (arg.ToLower())
				{
					case "on":
						_debugAnimationEnabled = true;
						break;
					case "off":
						_debugAnimationEnabled = false;
						break;
				}
			}
			if (_animationRepository != null)
			{
				// The repository is null until Initialize has run, so this command then changes
				// only the local flag.
				_animationRepository.SetDebugFlag(_debugAnimationEnabled);
			}
		}

		public void SetDefaultDebugOverlays(bool isOn)
		{
			if (isOn)
			{
				CommandExecute("fps on");
				CommandExecute("screen on");
				CommandExecute("live on");
			}
			else
			{
				CommandExecute("fps off");
				CommandExecute("screen off");
				CommandExecute("live off");
			}
		}

		public void CommandExecute(String command)
		{
			// Without a debug host every command is a no-op, so SetDefaultDebugOverlays then has
			// no effect. Any exception thrown by the host is swallowed.
			if (_host != null)
			{
				try
				{
					_host.ExecuteCommand(command);
				}
				catch
				{
					// Swallow exception just in case we attempted a command
					// before there had been some initialisation.
				}
			}
		}

		public void SetApplicationInstancePreserved(bool isPreserved)
		{
			// This flag selects the "Resurrect by FAS" message in the debug overlay.
			_isApplicationInstancePreserved = isPreserved;

		}

		public void SetRunOnceApplicationInstancePreserved_Tutorial(bool hasRunOnce)
		{
			_runOnceIsApplicationInstancePreserved_Tutorial = hasRunOnce;
		}
	}
}
