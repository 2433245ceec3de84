/*
 * Runs the end-of-level results overlay as a frame-driven state machine. Update steps Wait →
 * WaitFadeIn → FadeIn → PopIn → Animate → coin and score stages → Wipeout → Improve, and Draw
 * renders whatever the current state calls for. The expected call order is constructor,
 * Initialize, LoadContent, the score snapshots, then Trigger, then Update and Draw every frame.
 * Update and Draw share state. Draw sets _animationDone, which lets Update leave Animate, and Draw
 * also clears the first-draw flags that fire particles once. The tombstone methods save and
 * restore progress, including the played-sound flags, so a resumed overlay does not replay sounds
 * or effects.
 */
using System;
using System.Collections.Generic;
using GP.Animations;
using GP.Localisation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Plugin.InAppBilling;

namespace GP
{
	public sealed class ScoreOverlay
	{
		#region Fields

		/// <summary>
		/// Becomes true only on reaching Improve; Initialize clears it, and the public setter lets
		/// callers reset it.
		/// </summary>
		private bool    _isFullyDisplayed;
		/// <summary>
		/// True from WaitFadeIn until Improve, so callers can tell the overlay is mid-sequence.
		/// </summary>
		private bool    _isPartlyDisplayed;
		/// <summary>
		/// Starts at Wait, the enum's first member. In Wait, Update does nothing and Draw returns
		/// early until Trigger moves the state on.
		/// </summary>
		private ScoreOverlayState _state;

		private GameplayScreen    _gameplayScreen;
		private ScreenManager     _screenManager;
		private ContentManager    _contentManager;
		private LevelRepository   _levelRepository;
		/// <summary>
		/// Captured once at construction and used by the snapshots. Trigger and SetTombStoneState
		/// instead read the repository's current level, falling back to 0.
		/// </summary>
		private int               _levelNumber;
		/// <summary>
		/// Holds the level's best score as it stood before this run; in this file it is only saved
		/// and restored.
		/// </summary>
		private ScoreSnapshot     _scoreSnapshotBefore;
		/// <summary>
		/// Holds the repository's current score; its LevelScore picks the chest, the message and
		/// the tallied number.
		/// </summary>
		private ScoreSnapshot     _scoreSnapshotAfter;

		// Controllers
		private AppearanceController _appearanceControllerScores;
		/// <summary>
		/// Each appearance controller supplies the alpha and scale of one element; the state
		/// machine turns them on one at a time by setting IsActive.
		/// </summary>
		private AppearanceController _appearanceControllerImprove;
		private AppearanceController _appearanceControllerNoLockChest;
		private AppearanceController _appearanceControllerWipeout;
		private AppearanceController _appearanceControllerGamerScore;
		/// <summary>
		/// Plays the ChestClosed → ChestOpen frames; Draw reads its first, current and last frame
		/// names from the global sprite sheet.
		/// </summary>
		private AnimationController  _animationController;

		// To keep gettign the same message we make random choice when object is constructed
		private List<string> _goldAndWipeoutDone;
		private string       _goldAndWipeoutDoneText;
		private List<string> _justGoldNoWipeoutPossible;
		private string       _justGoldNoWipeoutPossibleText;
		private List<string> _goldGoForWipeout;
		private string       _goldGoForWipeoutText;
		private List<string> _getXMoreForMedalY;
		/// <summary>
		/// The chosen text holds ":X:" and ":Y:" placeholders, which Draw replaces with the target
		/// score and chest colour.
		/// </summary>
		private string       _getXMoreForMedalYText;

		// Internal state
		private Texture2D _backgroundTexture;

		/// <summary>
		/// Countdown shared by every Wait* state. Trigger seeds it with the caller's delay, and the
		/// state machine then seeds it with 0.2 s, 0.3 s and 0.1 s. It is not saved in the
		/// tombstone.
		/// </summary>
		private float    _timer;
		private Texture2D _chestBronze;
		private Texture2D _chestSilver;
		private Texture2D _chestGold;
		private Texture2D _chestEmpty;
		private Texture2D _chestNoLock;
		/// <summary>
		/// Set by Draw, not Update, once the chest animation reports a finished image. Update needs
		/// Draw to run before it can leave Animate.
		/// </summary>
		private bool      _animationDone;
		/// <summary>
		/// Cleared on the first chest draw after the coin explosion, so the coin particle effect
		/// fires once.
		/// </summary>
		private bool      _firstChestCoinDraw     = true;
		private TimeSpan  _scoreIntervalTime      = new TimeSpan(0, 0, 0, 0, 35);
		/// <summary>
		/// Filled by reference from the repository in Trigger and SetTombStoneState. The silver and
		/// gold values decide the chest and the message.
		/// </summary>
		private int       _goldAwardScore;
		private int       _silverAwardScore;
		private int       _bronzeAwardScore;
		private Vector2   _chestEffectPos;
		private Texture2D _wipeoutStar;
		/// <summary>
		/// Both set by DetermineDrawItems from the after-score; the tombstone does not store them,
		/// so they are recomputed on restore.
		/// </summary>
		private Texture2D _chestToDraw;
		private ParticleEffectType _chestParticleToFire;

		/// <summary>
		/// Once-only guards: Update runs every frame while a state lasts, so without them the
		/// sounds and effects would repeat each frame.
		/// </summary>
		private bool _popInSoundPlayed;
		private bool _chestOpenSoundPlayed;
		private bool _scoreTallySoundPlayed;
		private bool _wipeoutSoundPlayed;
		private bool _firstScoreDraw      = true;
		private bool _coinExplodeSoundPlayed;
		/// <summary>
		/// Read from the level's par data in Trigger. It chooses between the two gold messages when
		/// no wipeout was achieved.
		/// </summary>
		private bool _isWipeoutable;

		#endregion

		#region Facade Properties

		/// <summary>
		/// The public setter lets the owner clear the flag without going back through Initialize.
		/// </summary>
		public bool IsFullyDisplayed
		{
			get { return _isFullyDisplayed;  }
			set { _isFullyDisplayed = value; }
		}

		/// <summary>
		/// Read-only; only Initialize and the state machine change it.
		/// </summary>
		public bool IsPartlyDisplayed
		{
			get { return _isPartlyDisplayed; }
		}


		#endregion

		#region Enums

		/// <summary>
		/// The members are listed in the order Update walks through them. Improve is terminal, and
		/// Wait is idle until Trigger.
		/// </summary>
		public enum ScoreOverlayState
		{
			Wait,
			WaitFadeIn,
			FadeIn,
			PopIn,
			Animate,
			WaitCoinExplode,
			CoinExplode,
			WaitScoreTally,
			ScoreTally,
			WaitWipeout,
			Wipeout,
			Improve,
		}

		/// <summary>
		/// Chooses which score GetSnaphot records; every other snapshot field is read the same way
		/// in both modes.
		/// </summary>
		private enum SnapshotMode
		{
			Before,
			After
		}

		#endregion

		#region Construction

		/// <summary>
		/// The constructor reads ScreenManager from gameplayScreen straight away, so a null
		/// argument throws here. One message per category is picked now and kept for this
		/// instance's lifetime.
		/// </summary>
		public ScoreOverlay(GameplayScreen gameplayScreen)
		{
			// Random messages
			_goldAndWipeoutDone = new List<string>
			{
				ScoreOverlayResource.GoldAndWipeout_01,
				ScoreOverlayResource.GoldAndWipeout_02,
				ScoreOverlayResource.GoldAndWipeout_03,
				ScoreOverlayResource.GoldAndWipeout_04,
				ScoreOverlayResource.GoldAndWipeout_05,
				ScoreOverlayResource.GoldAndWipeout_06
			};

			_justGoldNoWipeoutPossible = new List<string>
			{
				ScoreOverlayResource.JustGoldNoWipeout_01,
				ScoreOverlayResource.JustGoldNoWipeout_02
		 };

			_goldGoForWipeout = new List<string>
			{
					ScoreOverlayResource.GoldGoForWipeout_01,
					ScoreOverlayResource.GoldGoForWipeout_02,
					ScoreOverlayResource.GoldGoForWipeout_03,
					ScoreOverlayResource.GoldGoForWipeout_04,
					ScoreOverlayResource.GoldGoForWipeout_05,
					ScoreOverlayResource.GoldGoForWipeout_06,
					ScoreOverlayResource.GoldGoForWipeout_07,
					ScoreOverlayResource.GoldGoForWipeout_08
		 };

			_getXMoreForMedalY = new List<string>
			{
				ScoreOverlayResource.GetXMoreForMedalY_01,
				ScoreOverlayResource.GetXMoreForMedalY_02,
				ScoreOverlayResource.GetXMoreForMedalY_03,
				ScoreOverlayResource.GetXMoreForMedalY_04,
				ScoreOverlayResource.GetXMoreForMedalY_05,
				ScoreOverlayResource.GetXMoreForMedalY_06,
				ScoreOverlayResource.GetXMoreForMedalY_07
			};

			// util
			_gameplayScreen   = gameplayScreen;
			// The content manager, level repository and level number all come through the gameplay
			// screen's ScreenManager, so that must already be set up.
			_screenManager    = _gameplayScreen.ScreenManager;
			_contentManager   = _screenManager.ContentManager;
			_levelRepository  = _screenManager.LevelRepository;
			_levelNumber      = _gameplayScreen.CurrentLevelNumber;

			// Random texts
			_justGoldNoWipeoutPossibleText = _justGoldNoWipeoutPossible.GetRandomEntry();
			_goldGoForWipeoutText          = _goldGoForWipeout.GetRandomEntry();
			_getXMoreForMedalYText         = _getXMoreForMedalY.GetRandomEntry();
			_goldAndWipeoutDoneText        = _goldAndWipeoutDone.GetRandomEntry();
		}

		/// <summary>
		/// Creates the controllers, so it must run before LoadContent, which uses
		/// _animationController, and before Update or Draw. The scores fade loads without the
		/// bounce curve that the other four controllers share.
		/// </summary>
		public void Initialize()
		{
			_appearanceControllerScores        = new AppearanceController(Vector2.One);
			_appearanceControllerScores.Load(0.5f);

			_appearanceControllerImprove       = new AppearanceController(Vector2.One);
			_appearanceControllerImprove.Load(_screenManager.CurveBounceWindowSmall, 0.6f);

			_appearanceControllerNoLockChest   = new AppearanceController(Vector2.One);
			_appearanceControllerNoLockChest.Load(_screenManager.CurveBounceWindowSmall, 0.6f);

			_appearanceControllerWipeout       = new AppearanceController(Vector2.One);
			_appearanceControllerWipeout.Load(_screenManager.CurveBounceWindowSmall, 0.6f);

			_appearanceControllerGamerScore    = new AppearanceController(Vector2.One);
			_appearanceControllerGamerScore.Load(_screenManager.CurveBounceWindowSmall, 0.6f);

			_animationController               = new AnimationController(_screenManager.AnimationRepository);

			// Only Initialize and the state machine reset these flags; Trigger leaves them
			// unchanged.
			_isFullyDisplayed = false;
			_isPartlyDisplayed = false;
		}

		/// <summary>
		/// Borrows the chest and star textures that ScreenManager already holds, so nothing is
		/// loaded from _contentManager here.
		/// </summary>
		public void LoadContent()
		{
			_chestBronze   = _screenManager.ChestBronze;
			_chestSilver   = _screenManager.ChestSilver;
			_chestGold     = _screenManager.ChestGold;
			_chestEmpty    = _screenManager.ChestEmpty;
			_chestNoLock   = _screenManager.ChestNoLock;
			_wipeoutStar   = _screenManager.WipeoutStarTexture;

			// Prepares the same closed/open pair that Animate triggers and that Draw samples for
			// its first and last frames.
			_animationController.ReadyBeginEndFrames(ExprState.ChestClosed, ExprState.ChestOpen);
		}

		/// <summary>
		/// Saves the state, the snapshots, every controller and the once-only flags. The timer,
		/// _animationDone, _isPartlyDisplayed, the thresholds and the chosen texts are not saved.
		/// </summary>
		public ScoreOverlayTombStoneState GetTombStoneState()
		{
			ScoreOverlayTombStoneState sotss = new ScoreOverlayTombStoneState();

			sotss.State                            = _state;         
			sotss.IsFullyDisplayed                 = _isFullyDisplayed;
			sotss.ScoreSnapshotBefore              = _scoreSnapshotBefore.GetTombStoneState();
			sotss.ScoreSnapshotAfter               = _scoreSnapshotAfter.GetTombStoneState();
			sotss.AppearanceControllerScores       = _appearanceControllerScores.GetTombStoneState();
			sotss.AppearanceControllerImprove      = _appearanceControllerImprove.GetTombStoneState();
			sotss.AppearanceControllerWipeout      = _appearanceControllerWipeout.GetTombStoneState();
			sotss.AppearanceControllerNoLockChest  = _appearanceControllerNoLockChest.GetTombStoneState();
			sotss.AppearanceControllerGamerScore   = _appearanceControllerGamerScore.GetTombStoneState();
			sotss.AnimationControllerTombStoneStateTest1 = _animationController.GetTombStoneState();

			sotss.PopInSoundPlayed                 = _popInSoundPlayed;                
			sotss.ChestOpenSoundPlayed             = _chestOpenSoundPlayed;            
			sotss.ScoreTallySoundPlayed            = _scoreTallySoundPlayed;           
			sotss.WipeoutSoundPlayed               = _wipeoutSoundPlayed;              
			sotss.FirstScoreDraw                   = _firstScoreDraw;                  
			sotss.FirstChestCoinDraw               = _firstChestCoinDraw;              
			sotss.CoinExplodeSoundPlayed           = _coinExplodeSoundPlayed;          
			sotss.IsWipeoutable                    = _isWipeoutable;

			return sotss;
		}

		/// <summary>
		/// Restores into the existing snapshot and controller fields, so Initialize must have run
		/// on this instance first. The par thresholds are fetched again because the tombstone does
		/// not hold them.
		/// </summary>
		public void SetTombStoneState(ScoreOverlayTombStoneState sotss)
		{
			_state                     = sotss.State;
			_isFullyDisplayed          = sotss.IsFullyDisplayed;
			_scoreSnapshotBefore.SetTombStoneState(sotss.ScoreSnapshotBefore); 
			_scoreSnapshotAfter.SetTombStoneState(sotss.ScoreSnapshotAfter);  
			_appearanceControllerScores.SetTombStoneState(sotss.AppearanceControllerScores); 
			_appearanceControllerImprove.SetTombStoneState(sotss.AppearanceControllerImprove);
			_appearanceControllerNoLockChest.SetTombStoneState(sotss.AppearanceControllerNoLockChest);
			_appearanceControllerWipeout.SetTombStoneState(sotss.AppearanceControllerWipeout); 
			_appearanceControllerGamerScore.SetTombStoneState(sotss.AppearanceControllerGamerScore);
			_animationController.SetTombStoneState(sotss.AnimationControllerTombStoneStateTest1);


			_popInSoundPlayed          = sotss.PopInSoundPlayed;
			_chestOpenSoundPlayed      = sotss.ChestOpenSoundPlayed;
			_scoreTallySoundPlayed     = sotss.ScoreTallySoundPlayed;
			_wipeoutSoundPlayed        = sotss.WipeoutSoundPlayed;
			_firstScoreDraw            = sotss.FirstScoreDraw;
			_firstChestCoinDraw        = sotss.FirstChestCoinDraw;
			_coinExplodeSoundPlayed    = sotss.CoinExplodeSoundPlayed;
			_isWipeoutable             = sotss.IsWipeoutable;

			// A level number of 0 is used when the repository reports no current level.
			int levelNumber = _screenManager.LevelRepository.CurrentLevelNumber.HasValue ? _screenManager.LevelRepository.CurrentLevelNumber.Value : 0;
			_screenManager.LevelRepository.GetLevelParScoreAll(levelNumber, ref _goldAwardScore, ref _silverAwardScore, ref _bronzeAwardScore);

			// The chest texture and particle type are not saved, so they are derived again from
			// the restored after-score.
			DetermineDrawItems();
		}

		#endregion

		#region Update and Draw

		/// <summary>
		/// Ticks every controller first, then makes at most one state change per call. Wait states
		/// count _timer down by elapsedTime, and the other states wait on controller progress or on
		/// flags set by Draw.
		/// </summary>
		public void Update(GameTime gameTime, float elapsedTime)
		{
			_appearanceControllerScores       .Update(elapsedTime);
			_appearanceControllerImprove      .Update(elapsedTime);
			_appearanceControllerNoLockChest  .Update(elapsedTime);
			_appearanceControllerWipeout      .Update(elapsedTime);
			_appearanceControllerGamerScore   .Update(elapsedTime);
			_animationController              .Update(elapsedTime);

			switch (_state)
			{
				case ScoreOverlayState.Wait:
					break;

				// Counts down the delay passed to Trigger. For example, a delay of 0.5 with frames
				// of 0.016 moves on after about 32 frames, once the timer drops strictly below
				// zero.
				case ScoreOverlayState.WaitFadeIn:
					_isPartlyDisplayed   = true;
					_timer              -= elapsedTime;
					if (_timer < 0)
					{
						_state            = ScoreOverlayState.FadeIn;
					}
					break;

				// Moves on once alpha is within 0.001 of 1, which allows for float rounding in the
				// fade.
				case ScoreOverlayState.FadeIn:
					_appearanceControllerScores.IsActive = true;
					if (_appearanceControllerScores.Alpha >= 1 - 0.001f)
					{
						_state = ScoreOverlayState.PopIn;
					}
					break;

				// Shows the closed chest and waits for its pop-in transition to finish before
				// opening it.
				case ScoreOverlayState.PopIn:
					_appearanceControllerNoLockChest.IsActive = true;
					if (!_popInSoundPlayed)
					{
						_popInSoundPlayed = true;
						_screenManager.AudioManager.PlaySound(Audio.SoundItemID.ThresholdLineShow);
					}

					if (_appearanceControllerNoLockChest.TransitionAmount >= 1)
					{
						_state            = ScoreOverlayState.Animate;
					}
					break;

				// The animation starts only while the controller is neither active nor dirty. Once
				// it finishes and turns dirty, it is not restarted on later frames.
				case ScoreOverlayState.Animate:
					// ChestClosed->ChestOpen
					if (    !_animationController.IsActive
									&& !_animationController.IsImageDirty)
					{
						_animationController.Trigger(ExprState.ChestClosed, ExprState.ChestOpen, null, null);
					}

					if (!_chestOpenSoundPlayed)
					{
						_chestOpenSoundPlayed = true;
						_screenManager.AudioManager.PlaySound(Audio.SoundItemID.ChestOpen);
					}

					// When done then go to next stage
					if (_animationDone)
					{
						_state            = ScoreOverlayState.WaitCoinExplode;
						// A 0.2 s pause separates the chest opening from the coin burst.
						_timer            = 0.2f;
					}
					break;

				case ScoreOverlayState.WaitCoinExplode:
					_timer -= elapsedTime;
					if (_timer < 0)
					{
						_state            = ScoreOverlayState.CoinExplode;
					}
					break;

				// The money sound plays once and the state advances in the same frame. Draw
				// handles CoinExplode and WaitScoreTally together, so the coin particles still
				// fire.
				case ScoreOverlayState.CoinExplode:
					// Here we play a sound, then wait for a little while to tally the score
					if (!_coinExplodeSoundPlayed)
					{
						_coinExplodeSoundPlayed = true;
						_screenManager.AudioManager.PlaySound(Audio.SoundItemID.ChestMoney);
						_timer                  = 0.3f;

						_state                  = ScoreOverlayState.WaitScoreTally;
					}
					break;

				case ScoreOverlayState.WaitScoreTally:
					_timer -= elapsedTime;
					if (_timer < 0)
					{
						_state            = ScoreOverlayState.ScoreTally;
					}
					break;

				// Plays twinkles for a wipeout and a pickup sound otherwise, then waits for the
				// score's bounce-in to finish.
				case ScoreOverlayState.ScoreTally:
					_appearanceControllerGamerScore.IsActive = true;

					if (!_scoreTallySoundPlayed)
					{
						_scoreTallySoundPlayed = true;
						if (_gameplayScreen.LevelStatusWipeout)
						{
							_screenManager.AudioManager.PlaySound(Audio.SoundItemID.MenuTwinkles);  
						}
						else
						{
							_screenManager.AudioManager.PlaySound(Audio.SoundItemID.Pickup);
						}
					}

					if (_appearanceControllerGamerScore.TransitionAmount >= 1)
					{
						// A 0.1 s pause comes before the wipeout stage.
						_timer  = 0.1f;
						_state  = ScoreOverlayState.WaitWipeout;
					}
					break;

				case ScoreOverlayState.WaitWipeout:
					_timer -= elapsedTime;
					if (_timer < 0)
					{
						_state  = ScoreOverlayState.Wipeout;
					}
					break;

				// Without a wipeout the overlay skips straight to Improve. With one, it activates
				// the star's controller and stays here until that transition completes.
				case ScoreOverlayState.Wipeout:
					if (_gameplayScreen.LevelStatusWipeout)
					{
						_appearanceControllerWipeout.IsActive = true;

						if (!_wipeoutSoundPlayed)
						{
							_wipeoutSoundPlayed = true;

						}
					}
					else
					{
						_state  = ScoreOverlayState.Improve;
					}


					// In the non-wipeout branch the state is already Improve, so this check
					// decides the outcome only after a wipeout.
					if (_appearanceControllerWipeout.TransitionAmount >= 1)
					{
						_state  = ScoreOverlayState.Improve;
					}
					break;

				// Terminal: the overlay stays here and reports itself fully displayed until the
				// owner resets it.
				case ScoreOverlayState.Improve:
					_isFullyDisplayed = true;
					_isPartlyDisplayed = false;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// All drawing is delegated to DrawLayout3.
		/// </summary>
		public void Draw(GameTime gameTime, int yStartCoord, SpriteBatch sb, SpriteFont sf, SpriteFont sfHighRes)
		{
			DrawLayout3(yStartCoord, sb, sf, sfHighRes);
		}

		/// <summary>
		/// Uses a fixed layout offset by yStartCoord. Drawing has side effects: it sets
		/// _animationDone and fires particle effects on first draw, so skipping Draw stalls the
		/// sequence in Animate.
		/// </summary>
		private void DrawLayout3(int yStartCoord, SpriteBatch sb, SpriteFont sf, SpriteFont sfHighRes)
		{
			// Nothing is drawn before Trigger has moved the state out of Wait.
			if (_state == ScoreOverlayState.Wait) return;

			// Handy objects
			float  chestScale                    = 1.00f;
			float  highResScoreScale             = 1.05f;
			float  improveSize                   = 1.20f;

			// Override these values
			Vector2 posChest                     = new Vector2(690, yStartCoord + 55); // 55
			// The origin is the no-lock chest's centre (for example 200×160 gives (100,80) with
			// integer division), so every chest sprite is placed and scaled around the same point.
			Vector2 originChest                  = new Vector2(_chestNoLock.Width/2, _chestNoLock.Height/2);

			Rectangle scoreRect                  = new Rectangle(0, 0, 0, 0);
			Rectangle backdropRect               = new Rectangle(140, yStartCoord, 920, 260);

			Vector2 wipeoutPos                   = new Vector2(_wipeoutStar.Width / 2, _wipeoutStar.Height / 2);
			Vector2 posWipeoutStar               = new Vector2(500, yStartCoord + 90);

			Color colorScores                    = (Color.White * _appearanceControllerScores.Alpha);
			// The backdrop follows the scores fade at 78% strength; for example, a scores alpha of
			// 0.5 gives 0.39.
			Color colorBackdrop                  = (Color.White * _appearanceControllerScores.Alpha * 0.78f);
			Color colorNumber                    = (Color.White * _appearanceControllerScores.Alpha);
			Color colorWipeout                   = (Color.White * _appearanceControllerWipeout.Alpha);
			Color colorScoreTally                = (Color.White * _appearanceControllerGamerScore.Alpha);
			Color colorChest                     = (Color.White * _appearanceControllerNoLockChest.Alpha);

			_backgroundTexture                   = _screenManager.OverlayTextureTall;
			_chestEffectPos                      = new Vector2(690, yStartCoord + 65);
			Vector2 posPuff                      = new Vector2(500, yStartCoord + 100);

			Vector2 textSize                     = Vector2.Zero;
			Vector2 textOrigin                   = Vector2.Zero;
			Vector2 posImprove                   = new Vector2(600, yStartCoord + 185);


			// Draw backdrop
			sb.Draw(_backgroundTexture, backdropRect, null, colorBackdrop, 0, Vector2.Zero, SpriteEffects.None, 0);

			// Draw coins and score

			switch (_state)
			{
				// Shows the animation's first frame, the closed chest, scaled by the pop-in
				// controller.
				case ScoreOverlayState.PopIn:
					scoreRect = _screenManager.SpriteSheetGlobal.SourceRectangle(_animationController.FirstAnimationFrameImageName);
					sb.Draw(_screenManager.SpriteSheetGlobal.Texture, posChest, scoreRect, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);
					break;

				case ScoreOverlayState.Animate:
				case ScoreOverlayState.WaitCoinExplode:
				  // Determine scoreRect
					if (_animationController.IsImageDirty)
					{
						scoreRect  = _screenManager.SpriteSheetGlobal.SourceRectangle(_animationController.LastAnimationFrameImageName);
						_animationDone = true;
					}
					else if (_animationController.IsActive)
					{
						scoreRect = _screenManager.SpriteSheetGlobal.SourceRectangle(_animationController.CurrentAnimationFrameImageName);
					}
					else
					{
						scoreRect = _screenManager.SpriteSheetGlobal.SourceRectangle(_animationController.FirstAnimationFrameImageName);
					}
					sb.Draw(_screenManager.SpriteSheetGlobal.Texture, posChest, scoreRect, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);
					break;

				// After opening, the medal chest chosen by DetermineDrawItems replaces the
				// animation frames, and its coin particles fire on the first draw.
				case ScoreOverlayState.CoinExplode:
				case ScoreOverlayState.WaitScoreTally:
					sb.Draw(_chestToDraw, posChest, null, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);
					if (_firstChestCoinDraw)
					{
						_firstChestCoinDraw = false;
						_screenManager.EffectsManagerMenus.CreateParticleEffect(_chestParticleToFire, _chestEffectPos);
					}
					break;

				case ScoreOverlayState.ScoreTally:
				case ScoreOverlayState.WaitWipeout:
					sb.Draw(_chestToDraw, posChest, null, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);

					// The score is centred on posPuff. A black copy offset by 5 px is drawn first,
					// so the main text covers it when sprites go out in call order.
					textSize    = sfHighRes.MeasureString(_scoreSnapshotAfter.LevelScore.ToString());
					textOrigin  = new Vector2(textSize.X / 2, textSize.Y / 2);
					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(), new Vector2(posPuff.X + 5, posPuff.Y + 5), (Color.Black) * _appearanceControllerGamerScore.Alpha, 0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);
					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(), posPuff, colorScoreTally, 0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);
					// The score particle fires once, on the first draw of the tallied score.
					if (_firstScoreDraw)
					{
						_firstScoreDraw = false;
						_screenManager.EffectsManagerMenus.CreateParticleEffect(ParticleEffectType.MenuScore_01, posPuff);
					}
					break;

				// The wipeout star and its shadow are drawn at layer depth 0.003, using the
				// wipeout controller's alpha and scale on top of a base scale of 1.4.
				case ScoreOverlayState.Wipeout:
					sb.Draw(_chestToDraw, posChest, null, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);
					if (_gameplayScreen.LevelStatusWipeout)
					{
						sb.Draw(_wipeoutStar, new Vector2(posWipeoutStar.X + 5, posWipeoutStar.Y + 5), null, (Color.Black * _appearanceControllerWipeout.Alpha), 0, wipeoutPos, 1.4f * _appearanceControllerWipeout.Scale, SpriteEffects.None, 0.003f);
						sb.Draw(_wipeoutStar, posWipeoutStar, null, colorWipeout,  0, wipeoutPos, 1.4f * _appearanceControllerWipeout.Scale, SpriteEffects.None, 0.003f);
					}
					textSize    = sfHighRes.MeasureString(_scoreSnapshotAfter.LevelScore.ToString());
					textOrigin  = new Vector2(textSize.X / 2, textSize.Y / 2);
					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(), new Vector2(posPuff.X + 5, posPuff.Y + 5), (Color.Black) * _appearanceControllerGamerScore.Alpha, 0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);
					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(), posPuff, colorScoreTally, 0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);
					break;

				// Repeats the final chest, star and score, then adds the message line underneath.
				case ScoreOverlayState.Improve:
					sb.Draw(_chestToDraw, posChest, null, colorChest, 0, originChest, chestScale * _appearanceControllerNoLockChest.Scale, SpriteEffects.None, 0);
					if (_gameplayScreen.LevelStatusWipeout)
					{
						sb.Draw(_wipeoutStar, new Vector2(posWipeoutStar.X + 5, posWipeoutStar.Y + 5), null, (Color.Black * _appearanceControllerWipeout.Alpha), 0, wipeoutPos, 1.4f * _appearanceControllerWipeout.Scale, SpriteEffects.None, 0.003f);
						sb.Draw(_wipeoutStar, posWipeoutStar, null, colorWipeout, 0, wipeoutPos, 1.4f * _appearanceControllerWipeout.Scale, SpriteEffects.None, 0);
					}
					textSize    = sfHighRes.MeasureString(_scoreSnapshotAfter.LevelScore.ToString());
					textOrigin  = new Vector2(textSize.X / 2, textSize.Y / 2);
					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(),
						new Vector2(posPuff.X + 5, posPuff.Y + 5), (Color.Black) * _appearanceControllerGamerScore.Alpha,
						0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);

					sb.DrawString(sfHighRes, _scoreSnapshotAfter.LevelScore.ToString(),
						posPuff, colorScoreTally,
						0, textOrigin, highResScoreScale * _appearanceControllerGamerScore.Scale, SpriteEffects.None, 0);

					// Draw sentence of how far off or how awesome the player was



					string textImprove  = "";
					// X is the threshold itself, not the shortfall. With silver 1000 and gold
					// 1500, a score of 800 asks for 1000 for silver, and 1200 asks for 1500 for
					// gold. At 1500 or more, the wipeout and wipeoutable flags pick between the
					// three gold messages.
					if (_scoreSnapshotAfter.LevelScore < _silverAwardScore)
					{
						textImprove       = _getXMoreForMedalYText;
						textImprove       = textImprove.Replace(":X:", _silverAwardScore.ToString());
						textImprove       = textImprove.Replace(":Y:", ScoreOverlayResource.ChestColor_Silver);
					}
					else if (_scoreSnapshotAfter.LevelScore < _goldAwardScore)
					{
						textImprove       = _getXMoreForMedalYText;
						textImprove       = textImprove.Replace(":X:", _goldAwardScore.ToString());
						textImprove       = textImprove.Replace(":Y:", ScoreOverlayResource.ChestColor_Gold);
					}
					else if (_gameplayScreen.LevelStatusWipeout)
					{
						textImprove       = _goldAndWipeoutDoneText;
					}
					else if (_isWipeoutable)
					{
						textImprove       = _goldGoForWipeoutText;
					}
					else
					{
						textImprove       = _justGoldNoWipeoutPossibleText;
					}

					// Centred horizontally and top-aligned at posImprove, scaled 1.2 times the
					// improve controller's scale. The shadow is offset by 2 px and fades with the
					// score's alpha.
					textSize              = sf.MeasureString(textImprove);
					textOrigin            = new Vector2(textSize.X / 2f, 0);

					float offset          = 2;
					sb.DrawString(sf, textImprove, new Vector2(posImprove.X + offset, posImprove.Y + offset), (Color.Black) * _appearanceControllerGamerScore.Alpha, 0, textOrigin, improveSize * _appearanceControllerImprove.Scale, SpriteEffects.None, 0);
					sb.DrawString(sf, textImprove, posImprove, colorScoreTally, 0, textOrigin, improveSize * _appearanceControllerImprove.Scale, SpriteEffects.None, 0);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Draws the star twice at scale 0.41. The shadow sits depth pixels further down and right
		/// than the main star, which is itself offset by (4,2).
		/// </summary>
		private void DrawWipeoutStarWithShadow(SpriteBatch sb, int x, int y, ref Color color, ref Color colorShadow)
		{
			float scale                   = 0.41f;
			int offx                      = 4;
			int offy                      = 2;
			int depth                     = 2;
			sb.Draw(_screenManager.WipeoutStarTexture, new Vector2(x + offx + depth, y + offy + depth), null, colorShadow, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
			sb.Draw(_screenManager.WipeoutStarTexture, new Vector2(x + offx,         y + offy        ), null, color,       0, Vector2.Zero, scale, SpriteEffects.None, 1);
		}

		/// <summary>
		/// Maps a chest status to its texture, falling back to the no-lock chest for None and
		/// unknown values. It draws at scale 0.27, offset by (6,-5).
		/// </summary>
		private void DrawChest(SpriteBatch sb, LevelChestStatus chestStatus, int x, int y, ref Color color, ref Color colorShadow)
		{
			float scale = 0.27f;
			int offx = 6;
			int offy = -5;
			Texture2D tx;

			switch (chestStatus)
			{
				case LevelChestStatus.None:
					tx = _screenManager.ChestNoLock;
					break;
				case LevelChestStatus.Bronze:
					tx = _screenManager.ChestBronze;
					break;
				case LevelChestStatus.Silver:
					tx = _screenManager.ChestSilver;
					break;
				case LevelChestStatus.Gold:
					tx = _screenManager.ChestGold;
					break;
				default:
					tx = _screenManager.ChestNoLock;
					break;
			}

			sb.Draw(tx, new Vector2(x + offx, y + offy), null, color, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
		}

		#endregion

		#region Logic

		// Scores in their snapshot versions

		public void SnaphotScoresAfter()
		{
			// Trigger and SetTombStoneState read this snapshot's score, so it must be taken before
			// them for the chest and message to match this run.
			_scoreSnapshotAfter = GetSnaphot(SnapshotMode.After);
		}

		public void SnapshotScoresBefore()
		{
			// Records the level's stored best score together with the current level and game
			// totals.
			_scoreSnapshotBefore = GetSnaphot(SnapshotMode.Before);
		}

		/// <summary>
		/// Only LevelScore depends on the mode. Wipeout and chest status and the game-wide totals
		/// are read from the repository as they stand at call time.
		/// </summary>
		private ScoreSnapshot GetSnaphot(SnapshotMode snaphotMode)
		{
			var ss                  = new ScoreSnapshot();
			if (snaphotMode == SnapshotMode.Before)
			{
				ss.LevelScore           = _levelRepository.GetLevelBestScore(_levelNumber);
			}
			else
			{
				ss.LevelScore           = _levelRepository.Score;
			}
			ss.LevelIsWipedout      = _levelRepository.GetLevelWipeoutStatus(_levelNumber);
			ss.LevelChestStatus     = _levelRepository.GetLevelChestStatus(_levelNumber);
			ss.GameScore            = _levelRepository.GetTotalScore();
			ss.GameWipeoutCount     = _levelRepository.GetTotalWipeouts();
			ss.GameGoldCount        = _levelRepository.GetTotalGold();

			return ss;
		}

		/// <summary>
		/// Loads the current level's thresholds and wipeoutable flag and starts the sequence. A
		/// delay of 1.0 holds the overlay in WaitFadeIn for one second before the fade.
		/// </summary>
		public void Trigger(float delay)
		{
			int levelNumber = _screenManager.LevelRepository.CurrentLevelNumber.HasValue ? _screenManager.LevelRepository.CurrentLevelNumber.Value : 0;
			_screenManager.LevelRepository.GetLevelParScoreAll(levelNumber, ref _goldAwardScore, ref _silverAwardScore, ref _bronzeAwardScore);
			_isWipeoutable               = _screenManager.LevelRepository.GetLevelParIsWipeoutableFlag(levelNumber);

			_timer                       = delay;
			_state                       = ScoreOverlayState.WaitFadeIn;
			DetermineDrawItems();
		}

		/// <summary>
		/// Anything below silver gets the bronze chest, even a score below the bronze threshold.
		/// With silver 1000 and gold 1500, 999 gives bronze, 1000 gives silver and 1500 gives gold,
		/// each with matching coin particles.
		/// </summary>
		private void DetermineDrawItems()
		{
			if (_scoreSnapshotAfter.LevelScore < _silverAwardScore)
			{
				_chestToDraw         = _chestBronze;
				_chestParticleToFire = ParticleEffectType.MenuCoinsBronze_01;
				return;
			}

			if (_scoreSnapshotAfter.LevelScore < _goldAwardScore)
			{
				_chestToDraw         = _chestSilver;
				_chestParticleToFire = ParticleEffectType.MenuCoinsSilver_01;
				return;
			}

			_chestToDraw             = _chestGold;
			_chestParticleToFire     = ParticleEffectType.MenuCoinsGold_01;
		}

		#endregion


	}
}
