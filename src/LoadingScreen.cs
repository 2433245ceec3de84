using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GP
{
	/// <summary>
	/// The loading screen coordinates transitions between the menu system and the
	/// game proper. It decides which screens need to be loaded (destory the old screens (which were the previous menus) and 
	/// load the gameplay and overlays) even and which ones need to be unloaded (destroy the gameplay and overlays and recreate the new menus).
	/// The loading screen then displays itself briefly whilst loading new screens.
	/// </summary>
	internal class LoadingScreen : GameScreen
	{
		/// <summary>
		/// When set, a pulsing "Loading" text is drawn while the old screens leave; otherwise the
		/// loading screen draws nothing.
		/// </summary>
		private bool					_loadingIsSlow;
		/// <summary>
		/// Set in Draw and acted on in the next Update, so the load happens only after at least one
		/// frame is drawn with this as the only screen.
		/// </summary>
		private bool					_otherScreensAreGone;
		
		private BackButtonBehaviour		_backButtonBehaviour = BackButtonBehaviour.LevelsMenuScreen;
		/// <summary>
		/// Null entries are skipped when the screens are added.
		/// </summary>
		private GameScreen[]			_screensToLoad;

		private TimeSpan				_loadAnimationTimer;

		/// <summary>
		/// Set by Resurrect so that the next Update, after a tombstone restore, runs the recovery
		/// branch exactly once.
		/// </summary>
		private bool					_hasRunOnceAfterTombstoneRestoreIsRequired		= false;
		private bool					_hasRunOnceAfterTombstoneRestoreHasBeenDone		= false;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LoadingScreen()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		private LoadingScreen( ScreenManager screenManager, BackButtonBehaviour backButtonBehaviour, bool loadingIsSlow, GameScreen[] screensToLoad)
		{
			Logging.WriteLine("LOG: LoadingScreen constructor");
			
			_loadingIsSlow 			= loadingIsSlow;
			_screensToLoad 			= screensToLoad;

			_backButtonBehaviour 	= backButtonBehaviour;

			TransitionOnTime = TimeSpan.FromSeconds(0.5);
		}
		
		/// <summary>
		/// Every screen currently on the manager is told to exit before the loading screen is
		/// added. The load then waits until those screens have finished transitioning off and been
		/// removed.
		/// </summary>
		public static void Load( ScreenManager screenManager,
								 BackButtonBehaviour backButtonBehaviour,
								 bool loadingIsSlow,
								 PlayerIndex? controllingPlayer,
								 params GameScreen[] screensToLoad)
        {
			Logging.WriteLine("LOG: LoadingScreen.Load");
			
			//
			// Make sure the existing screens will transition off the screen.
			//
			foreach (GameScreen screen in screenManager.GetScreens())
			{
                screen.ExitScreen();
			}

			LoadingScreen loadingScreen = new LoadingScreen(screenManager, backButtonBehaviour, loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			
			//
			// POST TOMBSTONE RESUME
			//
			if (_screenManager.IsResurrected && _hasRunOnceAfterTombstoneRestoreIsRequired && ! _hasRunOnceAfterTombstoneRestoreHasBeenDone)
			{
				_hasRunOnceAfterTombstoneRestoreHasBeenDone = true;

				foreach (GameScreen screen in _screenManager.GetScreens())
				{
					// This screen must survive, or nothing would be left to finish the load.
					if (screen != null && screen != this)
					{
						screen.ExitScreen();
					}
				}
			
				// We were tombstoned just as we are loading the LevelSnap thumbnails entering the LevelsMenuScreen.
				// We cant really go back to where we where because the season is new and all new level snap thumbs are loaded.
				
				_screensToLoad = new GameScreen[] {
							new BackgroundScreen(),
							new MainMenuScreen(),
							new LevelsMenuScreen(),
						};
			}

			if ( _otherScreensAreGone )
			{
				// This screen removes itself before the new screens are added, so it never sits in
				// the stack with them.
				this.ScreenManager.RemoveScreen( this );

				foreach ( GameScreen screen in _screensToLoad )
				{
					if ( screen != null )
					{
						this.ScreenManager.AddScreen( screen, this.ControllingPlayer );
					}
				}

				// Once the load has finished, we use ResetElapsedTime to tell the game's
				// timing mechanism that we have just finished a very long frame, and that
				// it should not try to catch up.
				this.ScreenManager.Game.ResetElapsedTime();
			}
		}

        protected override bool HandlePlayerInput(InputState input, PlayerIndex playerIndex, GameTime gameTime)
        {
            // Only the raw state of pad one is read, whichever player index is passed in.
            GamePadState gamepadState = input.GetRawInput_Gamepad(PlayerIndex.One);
            if (gamepadState.Buttons.Back == ButtonState.Pressed)
            {
				switch (_backButtonBehaviour)
				{
				case BackButtonBehaviour.LanguageMenuScreen:
				case BackButtonBehaviour.Pause:
					// Returning true consumes the press, so the base input handling never sees it.
					// LevelsMenuScreen is not handled here and falls through to the base.
					RepointScreensToLoad();
					return true;
				}
			}
			
			return base.HandlePlayerInput(input, playerIndex, gameTime);
        }
		
		private void RepointScreensToLoad()
		{
			switch (_backButtonBehaviour)
			{
			case BackButtonBehaviour.LevelsMenuScreen:
				_screensToLoad = new GameScreen[] {
							new BackgroundScreen(),
							new MainMenuScreen(),
							new LevelsMenuScreen(),
						};
				break;
			case BackButtonBehaviour.LanguageMenuScreen:
				_screensToLoad = new GameScreen[] {
							new BackgroundScreen(),
							new MainMenuScreen(),
							new HelpAndOptionsMenuScreen(),
							new LanguageMenuScreen(),
						};					
				break;
			case BackButtonBehaviour.Pause:
				// Pause leaves the pending screens unchanged.
				break;
			}
		}

		/// <summary>
		/// Draws the loading screen.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			//
			// If all the previous screens have finished transitioning
			// off, it is time to actually perform the load.
			//
			if (this.ScreenState == GP.ScreenState.Active && this.ScreenManager.GetScreens().Length == 1)
			{
				_otherScreensAreGone = true;
			}

			if (_loadingIsSlow)
			{
				SpriteBatch 	spriteBatch 	= this.ScreenManager.SpriteBatch;
				SpriteFont 		font 			= this.ScreenManager.SpriteFonts.MenuSpriteFont;

				string message = @"Loading";

				// Center the text in the viewport.
				Viewport viewport 		= this.ScreenManager.GraphicsDevice.Viewport;
				Vector2 viewportSize 	= new Vector2(viewport.Width, viewport.Height);
				Vector2 textSize 		= font.MeasureString(message);
				Vector2 textPosition 	= (viewportSize - textSize) / 2;
				// This pushes the text below centre. For example, a viewport 480 high and text 40
				// high gives (480-40)/2 = 220, and 220 * 1.5 = 330.
				textPosition.Y 			*= 1.5f;

				// Fade the text to black alongside the transition.
				Color color = Color.White * this.TransitionAlpha;

				_loadAnimationTimer += gameTime.ElapsedGameTime;
				// This adds one dot every 0.2 s and cycles from 0 to 9 dots every 2 s. At 1.3 s,
				// 1.3 * 5 = 6.5, which truncates to 6 dots.
				int count = (int)(_loadAnimationTimer.TotalSeconds * 5.0) % 10;

				message += new string('.', count);

				spriteBatch.Begin();
				spriteBatch.DrawString(font, message, textPosition, color);
				spriteBatch.End();
			}
		}

		#region TOMBSTONING
		
		internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
		{
			LoadingScreenTombStoneState tss = tombStoneState as LoadingScreenTombStoneState;

			// Only the back button behaviour is persisted. The screens to load are rebuilt in
			// Update instead.
			_backButtonBehaviour = tss.BackButtonBehaviour;

			_hasRunOnceAfterTombstoneRestoreIsRequired		= true;
			_hasRunOnceAfterTombstoneRestoreHasBeenDone		= false;
		}

		internal override TombStoneState GetTombStoneState()
		{
			LoadingScreenTombStoneState tss = new LoadingScreenTombStoneState();
			
			tss.BackButtonBehaviour = _backButtonBehaviour;

			return tss;
		}
		
		#endregion //TOMBSTONING
	}
}
