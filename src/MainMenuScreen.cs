/*
 * The main menu builds its menu entries, each wired to a handler that opens another screen, starts
 * a purchase or exits, and it animates a mascot beside the menu. LoadContent picks one of four
 * mascot animations and readies the animation controller, so it has to run before Update and Draw,
 * which both use that controller. Update then runs a cycle: wait a random time, trigger the
 * animation, play its sound after a short delay, and re-arm once the animation ends. After a Ninja
 * animation the mascot is hidden for a random time and then fades back in over two seconds. Draw
 * picks the sprite-sheet frame from the controller's state and draws the mascot and its rock
 * before the menu itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GP.Storage;
using GP.Audio;
using GP.Animations;
using GP.Localisation;

namespace GP
{
	/// <summary>
	/// The main menu screen is the first thing displayed when the game starts up.
	/// </summary>
	internal class MainMenuScreen : MenuScreen
	{
		/// <summary>
		/// The mascot variants. None only lasts until the first main menu in the process loads its
		/// content, because the field that holds the choice is static and every branch of
		/// DecideMascotAnimation replaces None.
		/// </summary>
		private enum ChosenAnimation
		{
			None,
			Normal,
			Baby,
			Sword,
			Ninja,
		}

		private AnimationController	_animationController;

		private MenuEntry			_buyMenuEntry = new MenuEntry(MenuResource.MainMenu_Buy);

		private ExprState			_exprStateStart;
		private ExprState			_exprStateStop;
		
		/// <summary>
		/// While this is positive the mascot is drawn with alpha 0 and the value counts down. It is
		/// only set after a Ninja animation ends.
		/// </summary>
		private TimeSpan			_timeToFadeInMascot		= TimeSpan.Zero;
		/// <summary>
		/// Elapsed time of the fade-in. It starts at 2000 ms so the mascot is fully visible at
		/// first, goes back to zero when the hide countdown ends, and grows back to 2000.
		/// </summary>
		private TimeSpan			_timeFade				= new TimeSpan(0,0,0,0, 2000);
		/// <summary>
		/// Countdown to the next trigger. The first value is 2000 to 3000 ms from the constructor,
		/// and each finished animation sets a new one of 4000 to 10000 ms.
		/// </summary>
		private TimeSpan			_timeToNextAnimation	= TimeSpan.Zero;

		private Texture2D			_mascotTexture			= null;
		private Rectangle			_mascotSourceRect;

		/// <summary>
		/// Because this is static, each newly loaded main menu moves one step along the cycle
		/// Normal, Baby, Sword, Ninja and back to Normal.
		/// </summary>
		private static ChosenAnimation		_chosenAnimation		= ChosenAnimation.None;
		/// <summary>
		/// Seconds between triggering an animation and playing its sound. The value is copied into
		/// _audioDelayTimer when the animation is triggered.
		/// </summary>
		private float						_chosenAnimationAudioDelay;
		private SoundItemID					_chosenAnimationAudio;
		private float						_audioDelayTimer		= 0.0f;

		private Texture2D				_mascotRock;

		/// <summary>
		/// Constructor.
		/// </summary>
		public MainMenuScreen() : base(MenuResource.MainMenu_GameTitle, true, false, 16, 6, false)
		{
			_lineHeightAdjustment	= 5.0f;

			_timeToNextAnimation = new TimeSpan(0,0,0,0, ExtensionMethods.GetRandomInt(2000, 3000));

			// Create our menu entries.
			MenuEntry playGameMenuEntry		= new MenuEntry(MenuResource.MainMenu_Play);
			playGameMenuEntry.Selected		+= SinglePlayerMenuEntrySelected;

			MenuEntry achievementsMenuEntry	= new MenuEntry(MenuResource.MainMenu_Achievements);
			achievementsMenuEntry.Selected	+= AchievementsMenuEntrySelected;

			MenuEntry leadMenuEntry			= new MenuEntry(MenuResource.MainMenu_Leaderboards);
			leadMenuEntry.Selected			+= LeaderboardsMenuEntrySelected;

			MenuEntry optionsMenuEntry		= new MenuEntry(MenuResource.MainMenu_HelpAndOptions);
			optionsMenuEntry.Selected		+= OptionsMenuEntrySelected;
			
			MenuEntry inAppPurchMenuEntry	= new MenuEntry("IAP Test");
			inAppPurchMenuEntry.Selected	+= InAppPurchMenuEntrySelected;
			
			_buyMenuEntry.Selected			+= BuyMenuEntrySelected;

			MenuEntry exitMenuEntry			= new MenuEntry("Exit");
			exitMenuEntry.Selected			+= OnExitEntrySelected;

			// Add entries to the menu.
			MenuEntries.Add(playGameMenuEntry);
			MenuEntries.Add(achievementsMenuEntry);
			MenuEntries.Add(optionsMenuEntry);
			MenuEntries.Add(_buyMenuEntry);

			_positionTopMenuItem =  Dashboard.menuItemTopLeft_MainMenuScreen;
		}
		
		public override void Initialize()
		{
			base.Initialize();
			cz.ConfigureForMenuUsage();
		}

		public override void LoadContent()
		{
			base.LoadContent();

			// Start playing a song.
			_screenManager.MusicManager.SetPlaylistStyle(PlaylistStyle.Menus);

			// This has to run before the controller is readied, because it sets the start and stop
			// states passed to ReadyBeginEndFrames.
			DecideMascotAnimation();
			_animationController = new AnimationController(_screenManager.AnimationRepository);
			_animationController.ReadyBeginEndFrames(_exprStateStart, _exprStateStop);

			_mascotRock = _screenManager.ContentManager.Load<Texture2D>(@"Textures\Menus\MascotRock");
		}

		public override void UnloadContent()
		{
			Dispose();
			base.UnloadContent();
		}

		/// <summary>
		/// Sets the start and stop expression states, the sound and the sound delay. On the first
		/// call the saved panel number picks the variant, and panels 4 and up are clamped to 3
		/// (Ninja), so PanelNumber 2 gives Sword and PanelNumber 7 gives Ninja. Later calls step
		/// through the static cycle instead.
		/// </summary>
		private void DecideMascotAnimation()
		{
			int next = 0;

			LevelSelectionData selectionData = new LevelSelectionData();
			// If the file is missing or loading throws, selectionData stays a freshly constructed
			// object and its default PanelNumber is used.
			if ( _screenManager.StorageManager.FileExists(selectionData.GetType()) )
			{
				// load file using the appropriate entity class
				try
				{
					selectionData = (LevelSelectionData)_screenManager.StorageManager.Load(selectionData.GetType());
				}
				catch (System.Exception)
				{
				}
			}
			
			if (_chosenAnimation == ChosenAnimation.None)
			{
				if (selectionData.PanelNumber >= 4)
				{
					next = 3;
				}
				else
				{
					next = selectionData.PanelNumber;
				}
			}
			else if (_chosenAnimation == ChosenAnimation.Normal)
			{
				_chosenAnimation = ChosenAnimation.Baby;
				next = 1;
			}
			else if (_chosenAnimation == ChosenAnimation.Baby)
			{
				_chosenAnimation = ChosenAnimation.Sword;
				next = 2;
			}
			else if (_chosenAnimation == ChosenAnimation.Sword)
			{
				_chosenAnimation = ChosenAnimation.Ninja;
				next = 3;
			}
			else if (_chosenAnimation == ChosenAnimation.Ninja)
			{
				_chosenAnimation = ChosenAnimation.Normal;
				next = 0;
			}

			// Maps the index to a variant: 0 Normal, 1 Baby, 2 Sword, 3 Ninja. Each case also
			// writes _chosenAnimation so the static cycle continues from here.
			switch (next)
			{
				case 0:
					_exprStateStart = ExprState.InterstitialNormalRest;
					_exprStateStop = ExprState.InterstitialNormalActive;
					_chosenAnimation = ChosenAnimation.Normal;
					_chosenAnimationAudio = SoundItemID.BlockTalkingTutorial;
					_chosenAnimationAudioDelay = 0.3f;
					break;
				case 1:
					_exprStateStart = ExprState.InterstitialBabyRest;
					_exprStateStop = ExprState.InterstitialBabyActive;
					_chosenAnimation = ChosenAnimation.Baby;
					_chosenAnimationAudio = SoundItemID.BabyDummy;
					_chosenAnimationAudioDelay = 0.05f;
					break;
				case 2:
					_exprStateStart = ExprState.InterstitialSwordRest;
					_exprStateStop = ExprState.InterstitialSwordActive;
					_chosenAnimation = ChosenAnimation.Sword;
					_chosenAnimationAudio = SoundItemID.SwordSwipe;
					_chosenAnimationAudioDelay = 0.3f;
					break;
				case 3:
					_exprStateStart = ExprState.InterstitialNinjaRest;
					_exprStateStop = ExprState.InterstitialNinjaActive;
					_chosenAnimation = ChosenAnimation.Ninja;
					_chosenAnimationAudio = SoundItemID.SmokePuff;
					_chosenAnimationAudioDelay = 0.3f;
					break;
				// Only reached when the panel number is negative, since every other path sets next
				// to a value from 0 to 3.
				default :
					_exprStateStart = ExprState.InterstitialNormalRest;
					_exprStateStop = ExprState.InterstitialNormalActive;
					_chosenAnimation = ChosenAnimation.Normal;
					_chosenAnimationAudioDelay = 0.3f;
					break;
			}
		}

		/// <summary>
		/// Plays the animation from the start state to the stop state chosen by
		/// DecideMascotAnimation, and always returns true.
		/// </summary>
		public bool TriggerMascotAnimation()
		{
			_animationController.Trigger(_exprStateStart, _exprStateStop, null, null);
			return true;
		}

		/// <summary>
		/// Responds to user input, changing the selected entry and accepting or cancelling.
		/// </summary>
		public override void HandleInput(InputState input, GameTime gameTime)
		{
			ControllingPlayer = null;
			base.HandleInput(input, gameTime);
		}

		/// <summary>
		/// Event handler for when the Single Player menu entry is selected.
		/// </summary>
		private void SinglePlayerMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.AddScreen( new LevelsMenuScreen(), ControllingPlayer);

			FlurryEvents.ParamEvent("Menu - Main Menu", "Menu Entry", "SinglePlayer Tapped");
		}

		private void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			FlurryEvents.ParamEvent("Menu - Main Menu", "Menu Entry", "Options Tapped");
			ScreenManager.AddScreen(new HelpAndOptionsMenuScreen(), ControllingPlayer);
		}

		private void InAppPurchMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.AddScreen(new InAppPurchMenuScreen(), ControllingPlayer);
		}
		
		/// <summary>
		/// Event handler for when the user selects the exit menu entry -
		/// ask the user if they really meant it.
		/// </summary>
		protected void OnExitEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			PlayerIndex playerIndex = e.PlayerIndex;
			MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(@"~1Please Confirm~", "Are you sure you want to leave?", 580);			
			confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
			this.ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
		}
		
		/// <summary>
		/// Event handler for when the user selects ok on the "are you sure
		/// you want to exit" message box.
		/// </summary>
		private void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
		{
			ScreenManager.Game.Exit();
		}

		/// <summary>
		/// When the user cancels out of the first screen of the game
		/// we should just exit the game without prompting with the quit venture message box.
		/// </summary>
		protected override void OnCancel(PlayerIndex playerIndex)
		{
			// Cancelling on this first menu exits at once, without the confirmation box that
			// OnExitEntrySelected shows.
			ScreenManager.Game.Exit();
		}
		
		/// <summary>
		/// Event handler for when the Buy menu entry is selected.
		/// </summary>
		private void BuyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			FlurryEvents.ParamEvent("Menu - Main Menu", "Menu Entry", "Buy Tapped");
			_screenManager.GamerManager.BuyGame();
		}
		
		/// <summary>
		/// Event handler for when the Achievements menu entry is selected.
		/// </summary>
		private void AchievementsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			FlurryEvents.ParamEvent("Menu - Main Menu", "Menu Entry", "Achievements Tapped");
			ScreenManager.AddScreen(new AchievementsMenuScreen(), ControllingPlayer);
		}

		/// <summary>
		/// Event handler for when the Leaderboards menu entry is selected.
		/// </summary>
		private void LeaderboardsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			FlurryEvents.ParamEvent("Menu - Main Menu", "Menu Entry", "Leaderboards Tapped");
			ScreenManager.AddScreen(new SelectLeaderboardMenuScreen(), ControllingPlayer);
		}

        public override void Draw(GameTime gameTime)
        {
      		float secondsPerFrame = (float)gameTime.ElapsedGameTime.TotalSeconds;
			
			//
			// Mascot animation.
			//
			_mascotTexture = _screenManager.SpriteSheetInterstitial.Texture;
			
			// While the animation plays, the current frame is shown. After it ends, but before
			// Update cleans the image, the last frame is shown. Otherwise the first frame of the
			// readied animation is shown.
			if (_animationController.IsActive)
			{
				_mascotSourceRect = _screenManager.SpriteSheetInterstitial.SourceRectangle(_animationController.CurrentAnimationFrameImageName);
			}
			else if (_animationController.IsImageDirty)
			{
				_mascotSourceRect = _screenManager.SpriteSheetInterstitial.SourceRectangle(_animationController.LastAnimationFrameImageName);
			}
			else
			{
				_mascotSourceRect = _screenManager.SpriteSheetInterstitial.SourceRectangle(_animationController.FirstAnimationFrameImageName);
			}

            // The mascot and rock go in their own batch with cz.CameraMatrixHUD as the transform,
            // and base.Draw draws the menu entries after it.
            _screenManager.SpriteBatch.Begin( SpriteSortMode.Deferred,
												BlendState.AlphaBlend, 
												null, 
												null, 
												null, 
												null,
												cz.CameraMatrixHUD );

			// The alpha is 0 while the mascot is hidden, rises during the fade (for example 500 ms
			// into the fade gives 0.25), and is 1 otherwise.
			float alpha = 1.0f;
			if (_timeToFadeInMascot > TimeSpan.Zero)
			{
				alpha = 0.0f;
			}
			else if (_timeFade.TotalMilliseconds < 2000.0)
			{
				alpha = (float)((double)_timeFade.TotalMilliseconds / 2000.0);
			}

			_screenManager.SpriteBatch.Draw(_mascotTexture, Dashboard.destRect_MainMenuMascot, _mascotSourceRect, Color.White * TransitionAlpha * alpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

			// The rock follows only the screen transition, not the mascot's hide and fade alpha.
			_screenManager.SpriteBatch.Draw(_mascotRock, Dashboard.destRect_MainMenuMascotRock, null, Color.White * TransitionAlpha, 0f, Vector2.Zero, SpriteEffects.None, 0);

            _screenManager.SpriteBatch.End();
			
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
      		float secondsPerFrame = (float)gameTime.ElapsedGameTime.TotalSeconds;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			
			// The Buy entry is removed once the game is no longer in trial mode. The IndexOf check
			// makes this per-frame test harmless after the first removal.
			if (! _screenManager.GamerManager.IsTrialMode)
			{
				int remove = MenuEntries.IndexOf(_buyMenuEntry);
				if (remove != -1)
				{
					MenuEntries.RemoveAt(remove);
				}
			}

			if (_animationController != null)
			{
				_animationController.Update(secondsPerFrame);

				// A dirty image means the animation has just finished. The controller is re-armed
				// with the same frames and given a fresh 4 to 10 second wait, and a Ninja run also
				// sets a 2 to 4 second hide.
				if (_animationController.IsImageDirty)
				{
					if (_chosenAnimation == ChosenAnimation.Ninja)
					{
						_timeToFadeInMascot = new TimeSpan(0,0,0,0, ExtensionMethods.GetRandomInt(2000, 4000));
					}

					_animationController.CleanImage();
					_animationController.ReadyBeginEndFrames(_exprStateStart, _exprStateStop);

					_timeToNextAnimation = new TimeSpan(0,0,0,0, ExtensionMethods.GetRandomInt(4000, 10000));
				}
			}
			
			// These timers only advance while the menu is visible, not covered and not animating.
			// The early returns mean only one stage advances per frame: first the hide countdown,
			// then the fade, then the wait for the next animation.
			if ( ! coveredByOtherScreen && this.ScreenState != GP.ScreenState.Hidden && ! _animationController.IsActive )
			{
				if (_timeToFadeInMascot > TimeSpan.Zero)
				{
					_timeToFadeInMascot = _timeToFadeInMascot.Subtract(gameTime.ElapsedGameTime);
				}
				
				// When the hide countdown drops below zero, the fade restarts from 0 and takes
				// 2000 ms of game time to reach full alpha.
				if (_timeToFadeInMascot < TimeSpan.Zero)
				{
					_timeToFadeInMascot = TimeSpan.Zero;
					_timeFade = TimeSpan.Zero;
					return;
				}
				else if (_timeFade.TotalMilliseconds < 2000.0)
				{
					_timeFade = _timeFade.Add(gameTime.ElapsedGameTime);
					return;
				}
				else
				{
					_timeToNextAnimation = _timeToNextAnimation.Subtract(gameTime.ElapsedGameTime);
					// Once the trigger fires, IsActive keeps this block from running until the
					// animation ends and the code above sets a new countdown, so each countdown
					// triggers only once.
					if (_timeToNextAnimation < TimeSpan.Zero)
					{
						TriggerMascotAnimation();
						_audioDelayTimer = _chosenAnimationAudioDelay;
					}
				}
			}
			
			// This timer runs even when the menu is covered. For example, Baby's 0.05 s delay
			// plays the sound on the first frame that brings the timer to zero or below. The sound
			// plays only once, because the timer then stays at or below zero until the next
			// trigger.
			if (_audioDelayTimer > 0.0f)
			{
				_audioDelayTimer -= secondsPerFrame;
				if (_audioDelayTimer <= 0.0f)
				{
					_screenManager.AudioManager.PlaySound( _chosenAnimationAudio, 1.0f, 0.0f, 0.7f );
				}
			}
		}
	}
}
