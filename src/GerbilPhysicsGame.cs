using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Phone.Shell;

namespace GP
{
	/// <summary>
	/// The game: makes the graphics device, the components and services every screen relies on,
	/// then starts with the splash screen and the content load screen.
	/// </summary>
	public class GerbilPhysicsGame : Game
	{
		/// <summary>
		/// Back buffer size in pixels, 1280x720 being the design resolution.
		/// </summary>
		public static int ScreenX;
		public static int ScreenY;
		public static float AspectRatio;
		public static Rectangle FullScreen;

		/// <summary>
		/// The game's services, reachable from anywhere (the same container as Game.Services).
		/// </summary>
		public static GameServiceContainer GameServices;

		public static new GraphicsDevice GraphicsDevice;

		/// <summary>
		/// HUD offsets from the 1280x720 design corners to the real screen corners when the aspect ratio is not 16:9.
		/// </summary>
		public static Vector2 PushVectorToGetTopRightMovement;
		public static Vector2 PushVectorToGetTopLeftMovement;
		public static Vector2 PushVectorToGetTopCentreMovement;
		public static Vector2 PushVectorToGetBottomRightMovement;

		public static bool IsRecoveringFromTombstoneOrFAS;
		public static bool IsTouchscreenAvailableWindows7;

		/// <summary>
		/// Tombstone data read back at start, for ContentLoadScreen to resurrect the screens.
		/// </summary>
		public bool IsDeSerialized;
		public TombStoneState ScreenManagerTombStone;
		public List<string> TombstoneScreenStackList;
		public IList<TombStoneState> TombStoneStateList;

		// The keys of PhoneApplicationService.State that StreamPersisterTombstone writes and reads.
		private const string TombStoneScreenStackKey = "TombStoneScreenStack";
		private const string ScreenManagerKey = "ScreenManager";

		private GraphicsDeviceManager _graphics;
		private ScreenManager _screenManager;
		private bool _hasDrawnSplash;
		private bool _isContentLoadScreenAdded;

		public GerbilPhysicsGame()
		{
			_graphics = new GraphicsDeviceManager(this);
			_graphics.PreferredBackBufferWidth = 1280;
			_graphics.PreferredBackBufferHeight = 720;
			_graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;

			Content.RootDirectory = "Content";
			GameServices = Services;

			ScreenX = _graphics.PreferredBackBufferWidth;
			ScreenY = _graphics.PreferredBackBufferHeight;
			AspectRatio = ScreenX / (float)ScreenY;
			FullScreen = new Rectangle(0, 0, ScreenX, ScreenY);

			// The HUD is laid out for 1280x720 and scaled to the screen's width.
			Dashboard.MenuCameraZoom = ScreenX / 1280f;
			float pushX = (ScreenX / Dashboard.MenuCameraZoom - 1280f) / 2f;
			float pushY = (ScreenY / Dashboard.MenuCameraZoom - 720f) / 2f;
			PushVectorToGetTopRightMovement = new Vector2(pushX, -pushY);
			PushVectorToGetTopLeftMovement = new Vector2(-pushX, -pushY);
			PushVectorToGetTopCentreMovement = new Vector2(0, -pushY);
			PushVectorToGetBottomRightMovement = new Vector2(pushX, pushY);

			// Components register themselves as services in their constructors.
			var camera = new Camera(this);
			camera.Visible = false; // drawn by the ScreenManager
			Components.Add(camera);

			// The phone shell hears the game's Exiting before the ScreenManager, which clears the screens on Exiting.
			var phoneApplicationService = new PhoneApplicationService(this);
			phoneApplicationService.Activated += OnPhoneApplicationService_Activated;
			phoneApplicationService.Deactivated += OnPhoneApplicationService_Deactivated;
			Components.Add(phoneApplicationService);

			_screenManager = new ScreenManager(this);
			Components.Add(_screenManager);

			Components.Add(new Audio.AudioManager(this));
			Components.Add(new Audio.MusicManager(this));

			Components.Add(new EffectsManager(this, EffectsMode.GameplayWorld) { Visible = false });
			Components.Add(new EffectsManager(this, EffectsMode.GameplayHUDScoreOverlay) { Visible = false });
			Components.Add(new EffectsManager(this, EffectsMode.UpsellScreen) { Visible = false, Enabled = false });

			Components.Add(new Live_Integration.GamerManager(this));
			Components.Add(new SubtitleSystem(this));
			Components.Add(new ToastNotificationSystem(this));
			Components.Add(new Monitoring(this));

			PerformanceUtility.GameDebugTools.DebugSystem.Initialize(this, @"Fonts\monitorFont");
#if !DEBUG
			PerformanceUtility.GameDebugTools.DebugSystem.Instance.DebugCommandUI.Enabled = false;
#endif
			var multitouchSimulator = new MultitouchSimulator(this);
			Services.AddService(typeof(MultitouchSimulator), multitouchSimulator);
			Components.Add(multitouchSimulator);
			TestManager.Initialize(this);
		}

		protected override void Initialize()
		{
			GraphicsDevice = base.GraphicsDevice;
			IsTouchscreenAvailableWindows7 = TouchPanel.GetCapabilities().IsConnected;

			base.Initialize();

			_screenManager.AddScreen(new SplashScreen(), null);
		}

		protected override void Update(GameTime gameTime)
		{
			if (_hasDrawnSplash && !_isContentLoadScreenAdded)
			{
				_isContentLoadScreenAdded = true;
				_screenManager.AddScreen(new ContentLoadScreen(), null);
			}

			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);

			base.Draw(gameTime);

			_hasDrawnSplash = true;
		}

		/// <summary>
		/// The phone shell has read the tombstone back into its State: keep it for ContentLoadScreen to resurrect.
		/// </summary>
		private void OnPhoneApplicationService_Activated(object sender, ActivatedEventArgs e)
		{
			var state = ((PhoneApplicationService)sender).State;
			IsDeSerialized = state.ContainsKey(TombStoneScreenStackKey);
			IsRecoveringFromTombstoneOrFAS = IsDeSerialized;
			if (!IsDeSerialized)
			{
				return;
			}

			TombstoneScreenStackList = (List<string>)state[TombStoneScreenStackKey];
			TombStoneStateList = new List<TombStoneState>(TombstoneScreenStackList.Count);
			foreach (string screenType in TombstoneScreenStackList)
			{
				TombStoneStateList.Add((TombStoneState)state[screenType.Substring(screenType.LastIndexOf('.') + 1)]);
			}
			ScreenManagerTombStone = (TombStoneState)state[ScreenManagerKey];
		}

		/// <summary>
		/// The game is going away: fill the phone shell's State with the screen stack, each screen's state and the
		/// ScreenManager's, for it to write to the tombstone.
		/// </summary>
		private void OnPhoneApplicationService_Deactivated(object sender, DeactivatedEventArgs e)
		{
			var state = ((PhoneApplicationService)sender).State;
			var screenStack = new List<string>();
			foreach (GameScreen screen in _screenManager.GetScreens())
			{
				screenStack.Add(screen.GetType().FullName);
				state[screen.GetType().Name] = screen.GetTombStoneState();
			}
			state[TombStoneScreenStackKey] = screenStack;
			state[ScreenManagerKey] = _screenManager.GetTombStoneState();
		}
	}
}
