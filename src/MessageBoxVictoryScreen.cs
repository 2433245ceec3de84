/*
 * Shows a message box with a short timed show behind its message: text, a picture, sounds and
 * particle bursts. Each constructor that takes arguments passes a width of 600. LoadContent builds
 * every sprite hidden and registers one-shot timers in a shared collection. When a timer's length
 * elapses, its action reveals a sprite, plays a sound, starts a particle effect or changes a
 * gerbil's expression. Update advances the particles, sprites and timers each frame, and Draw
 * paints the particles and then the visible sprites in list order. Textures come from a private
 * content manager that UnloadContent releases, and tombstoning keeps only the message and its
 * buttons.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using GP.Utility;
using GP.UserData;
using GP.Ceremony.ElderTreeWorlds;
using GP.Localisation;


namespace GP
{
	/// <summary>
	/// Specific upsell-only MessageBoxScreen
	/// </summary>
	class MessageBoxVictoryScreen : MessageBoxScreen
	{
		/// <summary>
		/// One-shot timers created in LoadContent. Several share one length so that a sprite, its
		/// sound and its particles start together. The field is null until LoadContent runs, which
		/// Update checks for.
		/// </summary>
		protected TimerInterpolator.TimerCollection _timerCollection;

		/// <summary>
		/// Holds the textures loaded for this screen apart from shared content, so one Unload call
		/// in UnloadContent frees them all.
		/// </summary>
		private ContentManager _localContentManager;
		
		private EffectsManager _effectsManagerUpsell;
		
		/// <summary>
		/// Sprites in the order they were added. Draw walks this list, so later entries are painted
		/// over earlier ones, and Update ticks every entry, hidden or not.
		/// </summary>
		private List<Sprite> _sprites;

		/// <summary>
		/// Kept as fields because later timer actions switch these gerbils' expression states after
		/// they appear.
		/// </summary>
		private Sprite _spriteUpsellCircleGerbil;
		private Sprite _spriteUpsellSneezeGerbil;

		/// <summary>
		/// Width handed to every base constructor below that takes arguments.
		/// </summary>
		private const int _constUpsellMessageBoxWidth = 600;

		/// <summary>
		/// Passes no message and no width to the base.
		/// </summary>
		public MessageBoxVictoryScreen() { }

		public MessageBoxVictoryScreen(string message) : base(message, _constUpsellMessageBoxWidth) { }

		public MessageBoxVictoryScreen(string message, MessageBoxButtons messageBoxButtons) : base(message, messageBoxButtons, _constUpsellMessageBoxWidth) { }

		public MessageBoxVictoryScreen(string title, string message) : base(title, message, _constUpsellMessageBoxWidth) { }

		public MessageBoxVictoryScreen(string title, string message, MessageBoxButtons messageBoxButtons) : base(title, message, messageBoxButtons, _constUpsellMessageBoxWidth) { }


		public override void Initialize()
		{
			base.Initialize();

			// Centres the box on the screen; for example, a ScreenX of 1280 gives a centre X of
			// 640.
			_messageBoxCenterX = GerbilPhysicsGame.ScreenX / 2;
			_messageBoxCenterY = GerbilPhysicsGame.ScreenY / 2;

			_messageBoxScreenScale = Dashboard.MenuCameraZoom;

			// Looks up the service registered under IEffectsManagerUpsell and casts it to
			// EffectsManager. Draw and Update call it every frame, so it must be registered before
			// Initialize runs.
			_effectsManagerUpsell = (EffectsManager)GerbilPhysicsGame.GameServices.GetService(typeof(IEffectsManagerUpsell));
		}


		public override void LoadContent()
		{
			base.LoadContent();

			// Built on the game services and rooted at "Content", so asset paths below are
			// relative to that folder.
			_localContentManager = new Microsoft.Xna.Framework.Content.ContentManager(GerbilPhysicsGame.GameServices);
			_localContentManager.RootDirectory = "Content";

			// 16 is only the starting capacity; the list grows if more sprites are added.
			_sprites = new List<Sprite>(16);

			_timerCollection = new TimerInterpolator.TimerCollection();

			// Only the first performance is built here. It fills the list and timer collection
			// created just above, so those two must exist before this call.
			LoadContent_UpsellPerformance01();
		}


		private void LoadContent_UpsellPerformance01()
		{
			// Timeline in seconds from when Update starts ticking the timers: 1.7 text with an
			// explosion sound and bomb burst, 2.7 castle picture with the medal sound and rays,
			// 3.5 second text with a swoosh.
			float textAppearTime = 1.7f;
			float gerbilAppearTime = 2.7f;
			float secondTextAppearTime = 3.5f;

			// Shared by the castle sprite and both particle effects, so the bursts centre on the
			// picture.
			Vector2 gerbilPos = new Vector2(960, 450);

			Texture2D texture;

			// The embedded line breaks and leading spaces stagger the four words over four lines;
			// Draw's 40-pixel line spacing sets the gap between them.
			string text01 = "YOU\n BEAT\n THEM\n  ALL!";
			string text02 = "ALL HAIL YOUR TALENT!";
			float textScale = 1.4f;

			// first sprite ("YOU BEAT THEM ALL")
			Sprite spriteText1 = new Sprite("SmashEmAll", text01, Color.Wheat, 850, 100, textScale, this, this.ScreenManager);
			// A null texture makes this a text-only sprite that uses the menu font set on the next
			// line.
			spriteText1.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText1.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			// Stays hidden until its timer fires, because Draw skips invisible sprites.
			spriteText1.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: textAppearTime, loop: false, action: (
				(timer) =>
				{
					spriteText1.IsVisible = true;

					timer = null; // destroy this timer

				})
			);
			// add to sprites collection
			_sprites.Add(spriteText1);


			// Same length as the reveal timer, so the explosion sound fires together with the text
			// appearing.
			_timerCollection.Create(timerLength: textAppearTime, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.Explosion, 1f, 0f, 0f);

					timer = null; // destroy this timer

				})
			);

			// sprite emitters
			_timerCollection.Create(timerLength: textAppearTime, loop: false, action: (
				(timer) =>
				{
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, gerbilPos);

					timer = null; // destroy this timer

				})
			);


			// "build" castle gerbil
			// texture only
			texture = _localContentManager.Load<Texture2D>(@"Textures\Upsell\SmashCastle");

			// normal sprite
			Sprite spriteGerbil = new Sprite("upsellsmash", gerbilPos.X, gerbilPos.Y, 2.0f, this, this.ScreenManager);
			// The castle texture was loaded through the local content manager, so UnloadContent
			// frees it.
			spriteGerbil.Load(texture, appearance: AppearanceType.Bounce);
			spriteGerbil.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteGerbil.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: gerbilAppearTime, loop: false, action: (
				(timer) =>
				{
					spriteGerbil.IsVisible = true;

					timer = null; // destroy this timer
				})
			);

			// add to sprites collection
			_sprites.Add(spriteGerbil);


			_timerCollection.Create(timerLength: gerbilAppearTime, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuMedalAppear, 1f, 0f, 0.5f);

					timer = null; // destroy this timer

				})
			);

			// special star effect
			_timerCollection.Create(timerLength: gerbilAppearTime, loop: false, action: (
				(timer) =>
				{
					// Rays start at the castle's position at 2.7 s, together with its reveal and
					// the medal sound.
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos);

					timer = null; // destroy this timer

				})
			);

			// second sprite
			Sprite spriteText2 = new Sprite("WorthIt", text02, Color.Wheat, 110, 580, textScale, this, this.ScreenManager);
			spriteText2.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText2.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteText2.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: secondTextAppearTime, loop: false, action: (
				(timer) =>
				{
					spriteText2.IsVisible = true;
					timer = null; // destroy this timer
				})
			);
			// add to sprites collection
			_sprites.Add(spriteText2);


			_timerCollection.Create(timerLength: secondTextAppearTime, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuSwoosh, 1f, 0f, 0f);

					timer = null; // destroy this timer
				})
			);
		}


		private void LoadContent_UpsellPerformance02()
		{
			// Timeline: 0.7 first text with explosion and bomb burst; screenshots from 1.0 every
			// 0.4 s; 3.3 second text; 4.0 gerbil with medal and rays; 4.5 fear expression; 4.65
			// surprise sound; 6.0 back to idle.
			float textAppearTime01 = 0.7f;
			float gerbilScreensStartTime = 1.0f;
			float gerbilScreensDelta = 0.40f;
			float textAppearTime02 = 3.3f;

			float gerbilAwesomeAppearTime = 4.0f;


			// Position of the first screenshot; each later one drifts from here.
			Vector2 screenshotPos = new Vector2(930, 355);

			Vector2 gerbilPos = new Vector2(920, 500);


			// Text comes from localised resources, unlike the literal strings in the first
			// performance.
			string text02 = Localisation.UpsellMessageBoxResource.Performance02_Message01;
			string text03 = Localisation.UpsellMessageBoxResource.Performance02_Message02;

			float textScale = 1.3f;


			// first sprite
			Sprite spriteText1 = new Sprite("AwesomeSites", text02, Color.Wheat, 720, 60, textScale, this, this.ScreenManager);
			spriteText1.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText1.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteText1.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					spriteText1.IsVisible = true;

					timer = null; // destroy this timer
				}));
			// add to sprites collection
			_sprites.Add(spriteText1);


			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.Explosion, 1f, 0f, 0f);

					timer = null; // destroy this timer
				})
			);

			// sprite emitters
			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, gerbilPos);

					timer = null; // destroy this timer

				})
			);


			// screenshots
			for (int i = 0; i < 6; i++)
			{
				// num runs from 1 to 6, giving tags screen01 to screen06 and textures Upsell_01 to
				// Upsell_06. The hard-coded "0" prefix only fits single-digit numbers.
				int num = i + 1;

				string spriteTag = "screen0" + num.ToString();
				string textureString = @"Textures\Upsell\Upsell_0" + num.ToString();


				// Random tilt between -0.2 and 0.2, passed to SetRotation so the cards look
				// scattered.
				float randomRotation = Helpers.RandomHelper.NextFloat(-0.2f, 0.2f);

				CreateSpriteForScreenshot(spriteTag, screenshotPos.X, screenshotPos.Y, gerbilScreensStartTime, randomRotation, textureString);

				// The timer length is read at this call, so each MenuMove sound uses this pass's
				// start time even though the variable changes afterwards.
				_timerCollection.Create(timerLength: gerbilScreensStartTime, loop: false, action: (
					(timer) =>
					{
						_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuMove, 1f, 0f, 0.8f);

						timer = null; // destroy this timer
					})
				);

				// Each card shifts by up to 2 sideways and 4 to 8 downward, so the six fan into a
				// stack. After five shifts, Y lies between 375 and 395 from its start of 355.
				screenshotPos.X += Helpers.RandomHelper.NextFloat(-2f, 2f);
				screenshotPos.Y += Helpers.RandomHelper.NextFloat(4f, 8f);
				// Start times run 1.0, 1.4, 1.8, 2.2, 2.6 and 3.0 s, give or take float rounding.
				gerbilScreensStartTime += gerbilScreensDelta;
			}

			Sprite spriteText2 = new Sprite("BurningFur", text03, Color.Wheat, 110, 580, textScale, this, this.ScreenManager);
			spriteText2.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText2.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteText2.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: textAppearTime02, loop: false, action: (
				(timer) =>
				{
					spriteText2.IsVisible = true;

					timer = null; // destroy this timer
				})
			);
			// add to sprites collection
			_sprites.Add(spriteText2);


			_timerCollection.Create(timerLength: textAppearTime02, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuSwoosh, 1f, 0f, 0f);

					timer = null; // destroy this timer

				})
			);


			// Animated gerbil built from named parts and an idle state, with no texture from the
			// local content manager.
			_spriteUpsellCircleGerbil = new Sprite("upsellcircle", ExprState.Idle, "Teal", "Circle", "TealNormCircle_to_BombTwoA", gerbilPos.X, gerbilPos.Y, 1.8f, this, this.ScreenManager);
			_spriteUpsellCircleGerbil.Load(texture: null, appearance: AppearanceType.Bounce);
			_spriteUpsellCircleGerbil.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			_spriteUpsellCircleGerbil.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: gerbilAwesomeAppearTime, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellCircleGerbil.IsVisible = true;

					timer = null; // destroy this timer
				})
			);
			
			_timerCollection.Create(timerLength: gerbilAwesomeAppearTime, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuMedalAppear, 1f, 0f, 0.5f);

					timer = null; // destroy this timer

				})
			);

			// special star effect
			_timerCollection.Create(timerLength: gerbilAwesomeAppearTime, loop: false, action: (
				(timer) =>
				{
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos);

					timer = null; // destroy this timer

				})
			);

			// Half a second after the gerbil appears, at 4.5 s, it switches to the fear
			// expression.
			_timerCollection.Create(timerLength: (gerbilAwesomeAppearTime) + 0.5f, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellCircleGerbil.SetExpressionState(ExprState.FearOfBombTwo);

					timer = null; // destroy this timer

				})
			);

			// Surprise sound at 4.65 s, just after the expression change.
			_timerCollection.Create(timerLength: (gerbilAwesomeAppearTime) + 0.65f, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.BlockSurprise, 1f, 0f, 0.8f);

					timer = null; // destroy this timer

				})
			);

			// Back to idle at 6.0 s, 2 s after the gerbil appeared.
			_timerCollection.Create(timerLength: (gerbilAwesomeAppearTime) + 2f, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellCircleGerbil.SetExpressionState(ExprState.Idle);

					timer = null; // destroy this timer

				})
			);

			// add to sprites collection
			_sprites.Add(_spriteUpsellCircleGerbil);
		}


		private void LoadContent_UpsellPerformance03()
		{
			// Timeline: 0.7 first text with explosion and bomb burst; 1.5 gerbil with medal and
			// rays; 2.0 second text; 3.0 sneeze expression; 3.35 sneeze sound; 5.2 back to idle.
			float textAppearTime01 = 0.7f;
			float gerbilSneezeAppearTime = 1.5f;
			float textAppearTime02 = 2.0f;

			Vector2 gerbilPos = new Vector2(920, 520);


			string text02 = Localisation.UpsellMessageBoxResource.Performance03_Message01;
			string text03 = Localisation.UpsellMessageBoxResource.Performance03_Message02;
			float textScale = 1.35f;

			// first sprite
			Sprite spriteText1 = new Sprite("NoGerbilSafe", text02, Color.Wheat, 785, 110, textScale, this, this.ScreenManager);
			spriteText1.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText1.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteText1.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					spriteText1.IsVisible = true;

					timer = null; // destroy this timer
				})
			);

			// add to sprites collection
			_sprites.Add(spriteText1);

			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.Explosion, 1f, 0f, 0f);

					timer = null; // destroy this timer
				})
			);

			// sprite emitters
			_timerCollection.Create(timerLength: textAppearTime01, loop: false, action: (
				(timer) =>
				{
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, gerbilPos);

					timer = null; // destroy this timer
				})
			);

			Sprite spriteText2 = new Sprite("GerbilHasSneezes", text03, Color.Wheat, 115, 580, textScale, this, this.ScreenManager);
			spriteText2.Load(texture: null, appearance: AppearanceType.Bounce);
			spriteText2.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			spriteText2.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: textAppearTime02, loop: false, action: (
				(timer) =>
				{
					spriteText2.IsVisible = true;

					timer = null; // destroy this timer
				})
			);
			// add to sprites collection
			_sprites.Add(spriteText2);

			_timerCollection.Create(timerLength: textAppearTime02, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuSwoosh, 1f, 0f, 0f);

					timer = null; // destroy this timer

				})
			);


			_spriteUpsellSneezeGerbil = new Sprite("upsellsneeze", ExprState.Idle, "Teal", "Circle", "TealNormCircle_to_IdleSneezeA", gerbilPos.X, gerbilPos.Y, 2.2f, this, this.ScreenManager);
			_spriteUpsellSneezeGerbil.Load(texture: null, appearance: AppearanceType.Bounce);
			_spriteUpsellSneezeGerbil.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			_spriteUpsellSneezeGerbil.IsVisible = false;

			// timers
			_timerCollection.Create(timerLength: gerbilSneezeAppearTime, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellSneezeGerbil.IsVisible = true;

					timer = null; // destroy this timer
				})
			);

			_timerCollection.Create(timerLength: gerbilSneezeAppearTime, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.MenuMedalAppear, 1f, 0f, 0.5f);

					timer = null; // destroy this timer

				})
			);

			// special star effect
			_timerCollection.Create(timerLength: gerbilSneezeAppearTime, loop: false, action: (
				(timer) =>
				{
					_effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos);

					timer = null; // destroy this timer

				})
			);

			// 1.5 + 1.5 gives the sneeze expression at 3.0 s.
			_timerCollection.Create(timerLength: (gerbilSneezeAppearTime) + 1.5f, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellSneezeGerbil.SetExpressionState(ExprState.IdleSneeze);

					timer = null; // destroy this timer

				})
			);

			// 1.5 + 1.85 plays the sneeze sound at 3.35 s, partway into the sneeze.
			_timerCollection.Create(timerLength: (gerbilSneezeAppearTime) + 1.85f, loop: false, action: (
				(timer) =>
				{
					_screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.BlockSneeze, 1f, 0f, 0.8f);

					timer = null; // destroy this timer

				})
			);

			// 1.5 + 3.7 returns the gerbil to idle at 5.2 s.
			_timerCollection.Create(timerLength: (gerbilSneezeAppearTime) + 3.7f, loop: false, action: (
				(timer) =>
				{
					_spriteUpsellSneezeGerbil.SetExpressionState(ExprState.Idle);

					timer = null; // destroy this timer

				})
			);

			// add to sprites collection
			_sprites.Add(_spriteUpsellSneezeGerbil);
		}


		/// <summary>
		/// Each call loads one texture, makes one hidden, rotated sprite at scale 1, schedules one
		/// reveal timer and appends the sprite to the list.
		/// </summary>
		private void CreateSpriteForScreenshot(string tag, float x, float y, float appearTime, float angle, string textureString)
		{
			Texture2D texture;

			// screenshot texture
			texture = _localContentManager.Load<Texture2D>(textureString);


			// create screenshot sprite, apply texture, timers and add it to the collection
			Sprite screenSprite = new Sprite(tag, x, y, 1f, this, this.ScreenManager);

			screenSprite.Load(texture, appearance: AppearanceType.Bounce);
			screenSprite.SpriteSpriteFont = ScreenManager.SpriteFonts.MenuSpriteFont;
			screenSprite.IsVisible = false;
			// Tilts the sprite by the angle chosen by the caller.
			screenSprite.SetRotation(angle);

			// schedule for later
			_timerCollection.Create(timerLength: appearTime, loop: false, action: (
				(timer) =>
				{
					screenSprite.IsVisible = true;

					timer = null; // destroy this timer
				})
			);

			// add to sprites collection
			_sprites.Add(screenSprite);
		}


		public override void Draw(GameTime gameTime)
		{
			// The base draws the message box first, so the particles and sprites below are painted
			// over it.
			base.Draw(gameTime);

			float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

			// Particles are drawn before the sprite batch begins, so the sprites appear over them.
			_effectsManagerUpsell.Draw(gameTime);


			SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
			SpriteFont spriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;


			Color messageColor = Color.White * TransitionAlpha;


			// The font comes from the screen manager, so its spacing is saved here, set to 40 for
			// the multi-line texts and restored after the batch.
			int tempLineSpacing = spriteFont.LineSpacing;
			spriteFont.LineSpacing = 40;

			// Deferred mode keeps the list order, and the HUD camera matrix places sprites in the
			// same space as the menu.
			spriteBatch.Begin(
				SpriteSortMode.Deferred,
				BlendState.AlphaBlend,
				null,
				null,
				null,
				null,
				cz.CameraMatrixHUD
			);

			foreach (Sprite sprite in _sprites)
			{
				// Hidden sprites are skipped, so the reveal timers decide what shows.
				if (sprite.IsVisible)
					sprite.Draw(elapsedTime, spriteBatch, spriteFont, 1.0f);
			}

			spriteBatch.End();

			// Restores the saved spacing so later users of the shared font are unaffected.
			spriteFont.LineSpacing = tempLineSpacing;
		}


		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

			// The base update runs before the particles, sprites and timers advance.
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// Particles advance by the frame's elapsed seconds.
			_effectsManagerUpsell.UpdateForcedParticles(elapsedTime);

			foreach (Sprite sprite in _sprites)
			{
				// Ticks every sprite, hidden ones included.
				sprite.Update(elapsedTime);
			}

			// Timers advance last, so a sprite revealed this frame first shows at the next Draw.
			if (_timerCollection != null)
				_timerCollection.Update(elapsedTime);
		}


		public override void UnloadContent()
		{
			base.UnloadContent();
			// Frees the textures loaded through the local manager, such as the castle and
			// screenshot images.
			_localContentManager.Unload();
		}


		#region tombstoning

		internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
		{
			// Expects the state type built by GetTombStoneState and restores only the message and
			// buttons; the animation starts from what LoadContent builds.
			MessageBoxUpsellScreenTombStoneState ts = tombStoneState as MessageBoxUpsellScreenTombStoneState;

			_message = ts.Message;
			_messageBoxButtons = ts.MessageBoxButtons;
		}


		internal override TombStoneState GetTombStoneState()
		{
			// Stores only the message text and its buttons; sprites and timers are not saved.
			MessageBoxUpsellScreenTombStoneState ts = new MessageBoxUpsellScreenTombStoneState();

			ts.Message = _message;
			ts.MessageBoxButtons = _messageBoxButtons;

			return ts;
		}

		#endregion
	}
}
