/*
 * Plays one of three timed upsell performances over a message box, choosing among them in turn
 * across instances through a static counter. LoadContent builds hidden sprites and queues one-shot
 * timers that, at fixed times after loading, reveal the sprites, play sounds, spawn particle
 * effects and change gerbil expressions. Update advances the effects, the sprites and the timers
 * by each frame's elapsed seconds. Draw renders the base box, then the particles, then the visible
 * sprites. Textures come from a content manager local to the screen, which UnloadContent releases,
 * and tombstoning keeps only the message and the button set.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;
using System.Xml.Serialization;
using GP;
using GP.Audio;
using GP.Localisation;
using GP.Helpers;
#endregion

namespace GP
{
    class MessageBoxUpsellScreen : MessageBoxScreen
    {
        // Additional members

        protected TimerInterpolator.TimerCollection _timerCollection;

        /// <summary>
        /// Created per screen in LoadContent, so the performance textures can be released together
        /// in UnloadContent without unloading assets held by the game's own content manager.
        /// </summary>
        ContentManager _localContentManager;
        EffectsManager _effectsManagerUpsell;
        /// <summary>
        /// Sprites for the current performance; each one is updated every frame but drawn only
        /// while IsVisible.
        /// </summary>
        List<Sprite> _sprites;

        /// <summary>
        /// The gerbil sprites are kept in fields and reached from timer callbacks that change their
        /// expression states after creation.
        /// </summary>
        Sprite _spriteUpsellCircleGerbil;
        Sprite _spriteUpsellSneezeGerbil;

        const int _constUpsellMessageBoxWidth = 600;
        
        /// <summary>
        /// Static, so it carries over from one instance to the next and decides which performance
        /// the next screen plays.
        /// </summary>
        static int _upsellDisplayCount;

        #region Constructors

        /// <summary>
        /// The constructors differ only in which of title, message and buttons they forward; every
        /// one except the parameterless one passes 600 as its last base argument.
        /// </summary>
        public MessageBoxUpsellScreen()
            : base()
        {     
        }

        public MessageBoxUpsellScreen(string message)
            : base(message, _constUpsellMessageBoxWidth)
        {

        }

        public MessageBoxUpsellScreen(string message, MessageBoxButtons messageBoxButtons)
            : base(message, messageBoxButtons, _constUpsellMessageBoxWidth)
        {
 
        }

        public MessageBoxUpsellScreen(string title, string message)
            : base(title, message, _constUpsellMessageBoxWidth)
        {
 
        }

        public MessageBoxUpsellScreen(string title, string message, MessageBoxButtons messageBoxButtons)
            : base(title, message, messageBoxButtons, _constUpsellMessageBoxWidth)
        {
        }

        #endregion

        #region Load and Unload

        /// <summary>
        /// The changes below are applied after base.Initialize, so they adjust whatever centre and
        /// scale the base left.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Moves the box centre left by 15% of its own X, so 640 becomes 544.
            _messageBoxCenterX -= 0.15f * _messageBoxCenterX;
            // Replaces the base scale with the menu camera zoom.
            _messageBoxScreenScale = Dashboard.MenuCameraZoom;

            // Looks the effects manager up under the IEffectsManagerUpsell service key and casts
            // it to the concrete EffectsManager used by Draw and Update.
            _effectsManagerUpsell = (EffectsManager)GerbilPhysicsGame.GameServices.GetService(typeof(IEffectsManagerUpsell));
        }

        public override void LoadContent()
        {
            base.LoadContent();

            _localContentManager = new ContentManager(GerbilPhysicsGame.GameServices);
            _localContentManager.RootDirectory = "Content";

            _sprites = new List<Sprite>(16);
            _timerCollection = new TimerInterpolator.TimerCollection();

            // The rotation follows the count: 0 plays the screenshots performance, 1 the text
            // smash and 2 the sneeze, so the first, fourth and seventh displays show screenshots.
            int wrappedDisplayCount = _upsellDisplayCount % 3;
            Logging.WriteLine("LOG: GamerManager.UpsellDisplayCount is {0}", _upsellDisplayCount);
            Logging.WriteLine("LOG: Wrapped Display Count is {0}", wrappedDisplayCount);

            if (wrappedDisplayCount == 0)
                LoadContent_UpsellPerformance02_Screenshots();
            else if (wrappedDisplayCount == 1)
                LoadContent_UpsellPerformance01_TextsSmash();
            else
                LoadContent_UpsellPerformance03_Sneeze();

            // Incremented after the choice is made, so the next screen plays the next performance
            // in the rotation.
            _upsellDisplayCount++;
        }

        /// <summary>
        /// Schedule: the first text, an explosion sound and a bomb burst at 1.7 s; the castle
        /// sprite, a medal sound and rays at 2.7 s; the second text and a swoosh at 3.5 s.
        /// </summary>
        private void LoadContent_UpsellPerformance01_TextsSmash()
        {
            const float _constTextSmashApearTime = 1.7f;
            const float _constSmashApearTime = _constTextSmashApearTime + 1.0f;
            const float _constTextWorthApearTime = _constSmashApearTime + 0.8f;

            const float _constTextUpsellScale = 1.4f;
            
            const float _constTextSmashWidth_A = 850.0f;

            const float _constTextWothItXpos = 110.0f;
            const float _constTextWothItYpos = 580.0f;

            const float _constSmashCastleX = 960.0f; 
            const float _constSmashCastleY = 450.0f;
            const float _constSmashCastleScale = 2.0f;

            // Both particle effects in this performance spawn at the castle sprite's position.
            Vector2 gerbilPos = new Vector2(_constSmashCastleX, _constSmashCastleY);

            Texture2D textureSprite;
            string _messageTextUpsell = UpsellMessageBoxResource.Performance01_Message01;
            string _messageTextLegup = UpsellMessageBoxResource.Performance01_Message02;

            Sprite spriteText1 = new Sprite("SmashEmAll", _messageTextUpsell, Color.Wheat, _constTextSmashWidth_A, 100.0f, _constTextUpsellScale, this, _screenManager);
            spriteText1.Load(null, null, AppearanceType.Bounce);
            spriteText1.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            // Every sprite starts hidden and is shown only by its timer, so nothing appears before
            // its scheduled time.
            spriteText1.IsVisible = false;
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { spriteText1.IsVisible = true; timer = null; });
            _sprites.Add(spriteText1);
            
            // The sound and particle timers share the text's time, so all three fire together.
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0, 0); timer = null; });
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, gerbilPos); timer = null; });

            // Load sprite gerbil

            textureSprite = _localContentManager.Load<Texture2D>(@"Textures\Upsell\SmashCastle");
            Sprite spriteGerbil = new Sprite("upsellsmash", _constSmashCastleX, _constSmashCastleY, _constSmashCastleScale, this, _screenManager);
            spriteGerbil.Load(textureSprite, null, AppearanceType.Bounce);
            spriteGerbil.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteGerbil.IsVisible = false;
            _timerCollection.Create(_constSmashApearTime, false, (timer) => { spriteGerbil.IsVisible = true; timer = null; });
            _sprites.Add(spriteGerbil);

            _timerCollection.Create(_constSmashApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuMedalAppear, 1.0f, 0, 0.5f); timer = null; });
            _timerCollection.Create(_constSmashApearTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos); timer = null; });

            // The closing text of every performance is placed at Y 580, with X at 110 or 115.
            Sprite spriteText2 = new Sprite("WorthIt", _messageTextLegup, Color.Wheat, _constTextWothItXpos, _constTextWothItYpos, _constTextUpsellScale, this, _screenManager);
            spriteText2.Load(null, null, AppearanceType.Bounce);
            spriteText2.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteText2.IsVisible = false;
            _timerCollection.Create(_constTextWorthApearTime, false, (timer) => { spriteText2.IsVisible = true; timer = null; });
            _sprites.Add(spriteText2);
            
            _timerCollection.Create(_constTextWorthApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuSwoosh, 1.0f, 0, 0); timer = null; });
        } 

        /// <summary>
        /// Schedule: the first text, an explosion and a bomb at 0.7 s; six screenshots from 1.0 s,
        /// one every 0.4 s (1.0, 1.4, 1.8, 2.2, 2.6, 3.0), each with a move sound; the second text
        /// at 3.3 s, just after the last screenshot; the gerbil with a medal sound and rays at 4.0
        /// s, a fear expression at 4.5 s, a surprise sound at 4.65 s and idle again at 6.0 s.
        /// </summary>
        private void LoadContent_UpsellPerformance02_Screenshots()
        {
            const float _constTextScreenApearTime = 0.7f;
            // Not const because the loop advances it by 0.4 s after each screenshot.
            float _constTextScreensApearTime = 1.0f;
            const float _constTextAdvanceTime = 0.4f;
            const float _constTextSmashApearTime = 3.3f;

            const float _constTextScale = 1.3f;
            const float _constTextSmashWidth_A = 720.0f;

            const float _constTextWothItXpos = 110.0f;
            const float _constTextWothItYpos = 580.0f;
            
            Vector2 screenPos = new Vector2(930.0f, 355.0f);
            Vector2 gerbilPos = new Vector2(920.0f, 500.0f);
            
            string _messageTextUpsell = UpsellMessageBoxResource.Performance02_Message01;
            string _messageTextLegup = UpsellMessageBoxResource.Performance02_Message02;

            // Screenshot texture paths append the tag, 1 to 6, to this base.
            const string _fileNameBase = "Textures\\Upsell\\Upsell_0";

            Sprite spriteText1 = new Sprite("AwesomeSites", _messageTextUpsell, Color.Wheat, _constTextSmashWidth_A, 60.0f, _constTextScale, this, _screenManager);
            spriteText1.Load(null, null, AppearanceType.Bounce);
            spriteText1.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteText1.IsVisible = false;
            _timerCollection.Create(_constTextScreenApearTime, false, (timer) => { spriteText1.IsVisible = true; timer = null; });
            _sprites.Add(spriteText1);

            _timerCollection.Create(_constTextScreenApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0, 0); timer = null; });
            _timerCollection.Create(_constTextScreenApearTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, screenPos); timer = null; });

            // Load each of the screenshots

            const int _constScreenshotsCount = 6;
            const float _constRandomXOffset = 2.0f;
            const float _constRandomYOffsetMin = 4.0f;
            const float _constRandomYOffsetMax = 8.0f;
            const float _constRandomAngle = 0.2f;

            for (int index = 0; index < _constScreenshotsCount; index++)
            {
                // Tags run from 1 to 6 and name both the sprite and its texture.
                int tag = index + 1;
                
                string screenTag = "screen0" + tag;
                string textureString = _fileNameBase + tag;
                // Each screenshot gets its own random tilt between -0.2 and 0.2.
                float angle = RandomHelper.NextFloat(-_constRandomAngle, _constRandomAngle);
        
                // The position and time are passed by value, so each screenshot keeps this
                // iteration's values.
                CreateSpriteForScreenshot(screenTag, screenPos.X, screenPos.Y, _constTextScreensApearTime, angle, textureString);
                
                _timerCollection.Create(_constTextScreensApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuMove, 1.0f, 0, 0.8f); timer = null; });

                // Stagger the position and appearance time of screenshots

                screenPos.X += RandomHelper.NextFloat(-_constRandomXOffset, _constRandomXOffset);
                // Each step shifts the position by up to 2 sideways and by 4 to 8 downward, so
                // after five steps the last screenshot sits 20 to 40 below the first.
                screenPos.Y += RandomHelper.NextFloat(_constRandomYOffsetMin, _constRandomYOffsetMax);
                _constTextScreensApearTime += _constTextAdvanceTime;
            }

            Sprite spriteText2 = new Sprite("BurningFur", _messageTextLegup, Color.Wheat, _constTextWothItXpos, _constTextWothItYpos, _constTextScale, this, _screenManager);
            spriteText2.Load(null, null, AppearanceType.Bounce);
            spriteText2.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteText2.IsVisible = false;
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { spriteText2.IsVisible = true; timer = null; });
            _sprites.Add(spriteText2);

            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuSwoosh, 1.0f, 0, 0); timer = null; });

            // Seed the gerbil sprite

            _spriteUpsellCircleGerbil = new Sprite("upsellcircle", ExprState.Idle, "Teal", "Circle", "TealNormCircle_to_BombTwoA", gerbilPos.X, gerbilPos.Y, 1.8f, this, _screenManager);
            _spriteUpsellCircleGerbil.Load(null, null, AppearanceType.Bounce);
            _spriteUpsellCircleGerbil.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            _spriteUpsellCircleGerbil.IsVisible = false;

            const float _constBombTwoApperatTime = 4.0f;

            _timerCollection.Create(_constBombTwoApperatTime, false, (timer) => { _spriteUpsellCircleGerbil.IsVisible = true; timer = null; });
            _timerCollection.Create(_constBombTwoApperatTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuMedalAppear, 1.0f, 0, 0.5f); timer = null; });
            _timerCollection.Create(_constBombTwoApperatTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos); timer = null; });
            
            _timerCollection.Create(_constBombTwoApperatTime + 0.5f, false, (timer) => { _spriteUpsellCircleGerbil.SetExpressionState(ExprState.FearOfBombTwo); timer = null; });
            _timerCollection.Create(_constBombTwoApperatTime + 0.65f, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.BlockSurprise, 1.0f, 0, 0.8f); timer = null; });
            _timerCollection.Create(_constBombTwoApperatTime + 2.0f, false, (timer) => { _spriteUpsellCircleGerbil.SetExpressionState(ExprState.Idle); timer = null; });

            _sprites.Add(_spriteUpsellCircleGerbil);
        }

        /// <summary>
        /// Schedule: the first text, an explosion and a bomb at 0.7 s; the gerbil, a medal sound
        /// and rays at 1.5 s; the second text and a swoosh at 2.0 s; the sneeze expression at 3.0
        /// s, a sneeze sound at 3.35 s and idle again at 5.2 s.
        /// </summary>
        private void LoadContent_UpsellPerformance03_Sneeze()
        {
            const float _constTextSmashApearTime = 0.7f;
            const float _constSmashApearTime = _constTextSmashApearTime + 0.8f;
            const float _constTextWorthApearTime = _constSmashApearTime + 0.5f;

            const float _constTextScale = 1.35f;
            
            const float _constTextSmashWidth_A = 785.0f;

            const float _constTextWothItXpos = 115.0f;
            const float _constTextWothItYpos = 580.0f;

            Vector2 gerbilPos = new Vector2(920.0f, 520.0f);
            
            string _messageTextUpsell = UpsellMessageBoxResource.Performance03_Message01;
            string _messageTextLegup = UpsellMessageBoxResource.Performance03_Message02;

            Sprite spriteText1 = new Sprite("NoGerbilSafe", _messageTextUpsell, Color.Wheat, _constTextSmashWidth_A, 110.0f, _constTextScale, this, _screenManager);
            spriteText1.Load(null, null, AppearanceType.Bounce);
            spriteText1.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteText1.IsVisible = false;
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { spriteText1.IsVisible = true; timer = null; });
            _sprites.Add(spriteText1);
            
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0, 0); timer = null; });
            _timerCollection.Create(_constTextSmashApearTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Bomb_01, gerbilPos); timer = null; });

            Sprite spriteText2 = new Sprite("GerbilHasSneezes", _messageTextLegup, Color.Wheat, _constTextWothItXpos, _constTextWothItYpos, _constTextScale, this, _screenManager);
            spriteText2.Load(null, null, AppearanceType.Bounce);
            spriteText2.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            spriteText2.IsVisible = false;
            _timerCollection.Create(_constTextWorthApearTime, false, (timer) => { spriteText2.IsVisible = true; timer = null; });
            _sprites.Add(spriteText2);
            
            _timerCollection.Create(_constTextWorthApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuSwoosh, 1.0f, 0, 0); timer = null; });

            // Add the sneeze gerbil

            _spriteUpsellSneezeGerbil = new Sprite("upsellsneeze", ExprState.Idle, "Teal", "Circle", "TealNormCircle_to_IdleSneezeA", gerbilPos.X, gerbilPos.Y, 2.2f, this, _screenManager);
            _spriteUpsellSneezeGerbil.Load(null, null, AppearanceType.Bounce);
            _spriteUpsellSneezeGerbil.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            _spriteUpsellSneezeGerbil.IsVisible = false;

            _timerCollection.Create(_constSmashApearTime, false, (timer) => { _spriteUpsellSneezeGerbil.IsVisible = true; timer = null; });
            _timerCollection.Create(_constSmashApearTime, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.MenuMedalAppear, 1.0f, 0, 0.5f); timer = null; });
            _timerCollection.Create(_constSmashApearTime, false, (timer) => { _effectsManagerUpsell.CreateParticleEffect(ParticleEffectType.Upsell_Rays_01, gerbilPos); timer = null; });

            // 1.5 s after the gerbil appears, which gives 3.0 s.
            const float _constSmashApperatTime = _constSmashApearTime + 1.5f;

            _timerCollection.Create(_constSmashApperatTime, false, (timer) => { _spriteUpsellSneezeGerbil.SetExpressionState(ExprState.IdleSneeze); timer = null; });
            _timerCollection.Create(_constSmashApperatTime + 0.35f, false, (timer) => { _screenManager.AudioManager.PlaySound(SoundItemID.BlockSneeze, 1.0f, 0, 0.8f); timer = null; });
            _timerCollection.Create(_constSmashApperatTime + 2.2f, false, (timer) => { _spriteUpsellSneezeGerbil.SetExpressionState(ExprState.Idle); timer = null; });

            _sprites.Add(_spriteUpsellSneezeGerbil);
        }

        /// <summary>
        /// Each call has its own local sprite, so the reveal callback shows exactly the screenshot
        /// created here.
        /// </summary>
        private void CreateSpriteForScreenshot(string tag, float x, float y, float appearTime, float angle, string textureString)
        {
            // Screenshot sprite

            Texture2D textureSprite = _localContentManager.Load<Texture2D>(textureString);

            Sprite screenSprite = new Sprite(tag, x, y, 1.0f, this, _screenManager);

            screenSprite.Load(textureSprite, null, AppearanceType.Bounce);
            screenSprite.SpriteSpriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            screenSprite.IsVisible = false;
            // The rotation is set once at load, from the angle the caller chose.
            screenSprite.SetRotation(angle);

            // Setup timer to show the sprite

            _timerCollection.Create(appearTime, false, (timer) => { screenSprite.IsVisible = true; timer = null; });
            
            // Add to list

            _sprites.Add(screenSprite);
        }
        #endregion

        #region Draw

        /// <summary>
        /// Order matters: the base message box first, then the particles, then the sprites, so each
        /// later layer draws over the earlier ones.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            _effectsManagerUpsell.Draw(gameTime);

            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont spriteFont = this.ScreenManager.SpriteFonts.MenuSpriteFont;
            Color tintColor = Color.White * TransitionAlpha;

            // The menu font is shared through ScreenManager; its line spacing is forced to 40 for
            // multi-line sprite text and restored after the batch ends, so other users keep the
            // original spacing.
            int originalSpacing = spriteFont.LineSpacing;
            spriteFont.LineSpacing = 40;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, cz.CameraMatrixHUD);

            foreach (Sprite spr in _sprites)
            {
                if (spr.IsVisible)
                {
                    // Hidden sprites are skipped here but are still updated every frame in Update.
                    spr.Draw(deltaTime, spriteBatch, spriteFont, 1.0f);
                }
            }

            spriteBatch.End();

            spriteFont.LineSpacing = originalSpacing;
        }
        #endregion

        #region Update and Handle Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The base updates first, then the particles advance by the frame's seconds, then the
            // sprites, then the timers that may reveal sprites for the next draw.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            _effectsManagerUpsell.UpdateForcedParticles(deltaTime);

            foreach (Sprite spr in _sprites)
            {
                spr.Update(deltaTime);
            }

            if (_timerCollection != null)
            {
                _timerCollection.Update(deltaTime);
            }
        }

        /// <summary>
        /// The base unloads first, then every texture loaded through this screen's local manager is
        /// released.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            // Release local content specific to this screen class

            _localContentManager.Unload();
        }
        #endregion

        #region Tombstoning

        /// <summary>
        /// Expects a MessageBoxUpsellScreenTombStoneState as produced by GetTombStoneState, and
        /// restores only the message and the button set.
        /// </summary>
        internal override void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
        {
            MessageBoxUpsellScreenTombStoneState mbTSS = tombStoneState as MessageBoxUpsellScreenTombStoneState;

            _message = mbTSS.Message;
            _messageBoxButtons = mbTSS.MessageBoxButtons;
        }

        /// <summary>
        /// Saves the message and the buttons but not which performance was playing; the static
        /// counter chooses again on the next LoadContent.
        /// </summary>
        internal override TombStoneState GetTombStoneState()
        {
            MessageBoxUpsellScreenTombStoneState mbTSS = new MessageBoxUpsellScreenTombStoneState();

            mbTSS.Message = _message;
            mbTSS.MessageBoxButtons = _messageBoxButtons;

            return mbTSS;
        }

        #endregion
    }
}
