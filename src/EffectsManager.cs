/*
 * Runs short-lived visual effects for one of three modes chosen at construction (world gameplay,
 * HUD score overlay or upsell screen): particle bursts, floating text popups and pulsing
 * rectangular highlights. The constructor registers the instance as a service under a key that
 * depends on the mode, and Initialize resolves the screen manager, camera and graphics device.
 * LoadContentDeferred must run before anything shows, because Update and Draw return early until
 * it sets _contentLoaded. Create methods fill capped lists of text and highlight records and
 * trigger particle effects by type. Each frame, Update ages and animates those records unless the
 * game is paused, and Draw renders the particles, then a world-camera sprite pass, then a
 * HUD-camera sprite pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using GP;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using GP.Helpers;

namespace GP
{
	public sealed partial class EffectsManager : DrawableGameComponent, IEffectsManager, ILoadContentDeferrable, IEffectsManagerUpsell
	{
		#region Variables

		/// <summary>
		/// Set once in the constructor. It picks the service key, the particle effects loaded in
		/// LoadContentDeferred, and which camera matrix the particle renderer uses.
		/// </summary>
		EffectsMode _effectsMode;

		//Handles
		ScreenManager _screenManager;
		Camera _camera;

		//Content
		ContentManager _contentManager;
		SpriteBatch _spriteBatch;
		SpriteFont _spriteFont;
		SpriteFont _spriteFontPopups;
		
		//TEMP TEST
		Texture2D _explosionTexture01;
		Texture2D _explosionTexture02;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        Vector2 _explosionCentre01 = new Vector2(256, 256);

        /// <summary>
        /// Loaded in LoadContentDeferred and stretched by per-line scale vectors to draw each edge
        /// of a highlight rectangle.
        /// </summary>
        Texture2D _highlightLineTexture;
        /// <summary>
        /// Centre of the line texture, used as the rotation origin for the left edge of each
        /// highlight.
        /// </summary>
        Vector2 _highlightLineOffset;

		//Services for Particles
		GraphicsDeviceManager _graphicsDeviceManager;
		SpriteBatchRenderer _rendererSpriteBatch;
		/// <summary>
		/// Passed by reference to the particle renderer on every draw; Initialize resets all three
		/// to identity.
		/// </summary>
		Matrix World, View, Projection;
		/// <summary>
		/// Initialize overwrites this initial value with Vector3.Zero, so 950 only holds between
		/// construction and Initialize.
		/// </summary>
		Vector3 CameraPosition = new Vector3(0f, 0f, 950);
		/// <summary>
		/// Created in LoadContentDeferred, so any method that walks this list throws if it runs
		/// before that call.
		/// </summary>
		List<ParticleEffect> _particleEffectsServices;
		/// <summary>
		/// Gleam variants that Gleam_AnyATM picks from at random. Adding a type more than once
		/// gives it more weight. This list is filled only in the HUD overlay mode.
		/// </summary>
		List<ParticleEffectType> _gleamParticleEffectTypes;
		/// <summary>
		/// Maps each particle effect type to its position in _particleEffectsServices, so effects
		/// are triggered and terminated by type instead of by index.
		/// </summary>
		Dictionary<ParticleEffectType, int> _particleEffectsIndex;
		
		//Logic
		List<TextData> _textList;
        /// <summary>
        /// Highlight handles are positions in this list, so entries are recycled in place and never
        /// removed, to keep handles stable.
        /// </summary>
        List<HighlightData> _highlightList;

        int _handleTextEffectNext = 1; //At 0 would start at 0 which is 'text at -1 doesn't exist'

		/// <summary>
		/// Delta of the last unpaused frame, in seconds. CreateParticleEffect also passes it to
		/// Trigger, so it is 0 until the first such Update.
		/// </summary>
		float _elapsedTime;
		/// <summary>
		/// Pixel nudge applied to the left and right highlight edges and to the description shadow.
		/// </summary>
		const int _offset = 2;
		bool _contentLoaded;
		int _particleEffectLoadingIndex;

		#endregion Variables

		#region Initialization

		/// <summary>
		/// Only sets up bookkeeping and the content manager; fonts, sprite batch and particle
		/// effects wait for LoadContentDeferred.
		/// </summary>
		public EffectsManager(Game game, EffectsMode effectsMode) : base(game)
		{
			Logging.WriteLine("LOG: EffectsManager Constructor");

			//Keep track of the effects mode for case controls
			_effectsMode = effectsMode;

			//Add this to the global services container for use elsewhere
			switch (_effectsMode)
			{
				// Each mode registers under a different service type, so a world instance, a HUD
				// instance and an upsell instance can be fetched separately.
				case EffectsMode.GameplayWorld:
					game.Services.AddService(typeof(EffectsManager), this);
					break;
				case EffectsMode.GameplayHUDScoreOverlay:
					game.Services.AddService(typeof(IEffectsManager), this);
					break;
				case EffectsMode.UpsellScreen:
					game.Services.AddService(typeof(IEffectsManagerUpsell), this);
					break;
				// Any other mode fails here, before the content manager or the lists exist.
				default:
					throw new System.Exception("Not implemented");
			}

			//Content manager
			_contentManager = new ContentManager(game.Services);
			// Paths passed to Load, such as the highlight line texture, are relative to this
			// folder.
			_contentManager.RootDirectory = "Content";

            //Service lists are created in Load content

            //Structs are one per frame really but we can store a few just in case
            _textList = new List<TextData>(Constants.EFFECTS_TEXTMAX);
            // The capacity is only a starting size; AddHighlight allows up to 32 entries.
            _highlightList = new List<HighlightData>(4);
        }

        /// <summary>
        /// Must run before LoadContentDeferred: that method loads renderer content only when
        /// _rendererSpriteBatch, created here, is not null.
        /// </summary>
        public override void Initialize()
		{
			Logging.WriteLine("LOG: EffectsManager.Initialize");
			//Services
			_screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));
			_camera = (Camera)GerbilPhysicsGame.GameServices.GetService(typeof(Camera));
			_graphicsDeviceManager = (GraphicsDeviceManager)GerbilPhysicsGame.GameServices.GetService(typeof(IGraphicsDeviceManager));
			_rendererSpriteBatch = new SpriteBatchRenderer() { GraphicsDeviceService = _graphicsDeviceManager };
            World = Matrix.Identity;
			View = Matrix.Identity;
			Projection = Matrix.Identity;
			// Overrides the field initializer's 950, so the particle renderer receives the origin
			// as camera position.
			CameraPosition = Vector3.Zero;

			base.Initialize();
		}

		#endregion Initialization

		#region Update and Delete

		/// <summary>
		/// Advances only the particle effects, with no content or pause check, so a caller can keep
		/// particles moving while Update is skipping them. Texts and highlights are not advanced.
		/// </summary>
		public void UpdateForcedParticles(float elapsedTime)
		{
			UpdateParticles(elapsedTime);
		}

		public override void Update(GameTime gameTime)
		{
			// base.Update is also skipped here, so nothing runs until LoadContentDeferred
			// completes.
			if (!_contentLoaded)
            {
                return;
            }

            //Don't do game effects when paused
            if (_screenManager.IsGamePaused)
            {
                // When paused, particles, texts and highlights all freeze in place, but
                // base.Update still runs.
                base.Update(gameTime);
                return;
            }

			#region Main effects update

			// Stored in a field as well as passed on, because CreateParticleEffect triggers with
			// this frame time.
			_elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            UpdateParticles(_elapsedTime);
            // The Count checks skip the loops when the lists are empty.
            if (_textList.Count > 0) UpdateTexts(_elapsedTime);
            if (_highlightList.Count > 0) UpdateHighlights(_elapsedTime);

            #endregion
            
            base.Update(gameTime);
		}

        /// <summary>
        /// Advances every loaded particle effect by the given seconds, whether or not it currently
        /// has live particles.
        /// </summary>
        void UpdateParticles(float elapsedTime)
        {
            for (int index = 0; index < _particleEffectsServices.Count; index++)
            {
                _particleEffectsServices[index].Update(elapsedTime);
            }
        }

        /// <summary>
        /// Particle effects are terminated but stay loaded and registered, so they can be triggered
        /// again; the text and highlight lists are emptied, so all of their slots are freed.
        /// </summary>
        public void DeleteAllEffects()
		{
			for (int index = 0; index < _particleEffectsServices.Count; index++)
			{
				_particleEffectsServices[index].Terminate();
			}
			_textList.Clear();
            _highlightList.Clear();
        }

		public void DeleteEffect_Text(int textHandle)
		{
            // Ignores the handle AddText returns when the text list was full.
            if (textHandle == Constants.EFFECTS_TEXT_NOT_AVAILABLE)
            {
                return;
            }

            // Text handles come from an ever-growing counter, while slots are reused in any order,
            // so a handle cannot be used as an index. The loop matches on the stored Handle and
            // stops at the first match.
            for(int index = 0; index < _textList.Count; index++)
            {
                if (_textList[index].Handle == textHandle)
                {
                    //For some reason using the handle as an index isn't precise enough so do a loop ana manual delete
                    //Otherwise a handle of '2' gets deletedVERY easily...
                    TextData textData = _textList[index];
                    textData.isActive = false;
                    return;
                }    
            }
		}

        /// <summary>
        /// Highlight handles are list indices, so -1 (list full) and out-of-range values are
        /// ignored. This only flags the highlight; UpdateHighlights turns it off once its pulse is
        /// near its peak.
        /// </summary>
        public void DeleteEffect_Highlight(int highlightHandle)
        {
            if (highlightHandle < _highlightList.Count && highlightHandle >= 0)
            {
                HighlightData highlightData = _highlightList[highlightHandle];
                highlightData.deletionIsRequested = true;
                // Writes the modified copy back to the list so the flag is kept.
                _highlightList[highlightHandle] = highlightData;
            }
        }

        /// <summary>
        /// Flags every active highlight for deletion; each one disappears on its own later frame,
        /// when its pulse passes 0.9.
        /// </summary>
        public void DeleteEffect_HighlightsAll()
        {
            for (int index = 0; index < _highlightList.Count; index++)
            {
                HighlightData highlightData = _highlightList[index];
                if (highlightData.isActive)
                {
                    highlightData.deletionIsRequested = true;
                    _highlightList[index] = highlightData;
                }                
            }
        }

        #endregion Update and Delete

        #region Creation Basic

        /// <summary>
        /// Always red, with a lifetime of 200 seconds and a pulse that grows the scale by up to
        /// 0.3. Returns the list index, or -1 when all 32 slots are in use.
        /// </summary>
        public int CreateHighlightEffect(Rectangle rect, float freq, string desc, Vector2 descLoc, bool isUsingWorldCamera)
        {
            //Add to list
            int handle = AddHighlight(
                rect,
                freq,
                200f,
                0.3f,
                Color.Red,
                desc,
                descLoc,
                isUsingWorldCamera);

            return handle;
        }

        /// <summary>
        /// Centres the text on StartPosition using its size at scale 1, and sets the growth so the
        /// scale reaches EndScale when Life runs out. Needs _spriteFont, so it must follow
        /// LoadContentDeferred.
        /// </summary>
        public int CreateTextEffect(TextEffectDefinition ted)
        {
            //Center the text
            Vector2 stringSize = _spriteFont.MeasureString(ted.Text);
            // Example: text measuring 80 by 20 with StartPosition (400, 300) starts drawing at
            // (360, 290).
            ted.StartPosition.X -= (stringSize.X/2);
            ted.StartPosition.Y -= (stringSize.Y/2);

            // UpdateTexts adds this amount gradually, so the scale goes from StartScale to
            // StartScale plus extraScale, which equals EndScale.
            float extraScale = ted.EndScale - ted.StartScale;

            int handle = AddText(
				ted.StartPosition,
				ted.Direction,
				ted.Speed,
				ted.Text,
				ted.Life,
				ted.StartScale,
				extraScale,
				ted.Color,
				ted.IsUsingWorldCamera,
				ted.IsUsingShadow);

            return handle;
        }

        /// <summary>
        /// Drifts toward negative Y at 60 units per second for 1.3 seconds while growing from 0.75
        /// to 1.7, drawn through the world camera with no shadow. The handle is not returned, so
        /// the text cannot be deleted early.
        /// </summary>
        public void CreateTextEffect_Combo(Vector2 origin, string stringToDisplay)
        {
			Vector2 direction = new Vector2(0f, -1f);

            //Add to list
			AddText(
				origin,
				direction,
				60f,
				stringToDisplay,
				1.3f,
				0.75f,
				0.95f,
				Color.Wheat,
				true,
                false);
        }

        #endregion Creation Basic

        #region Creation GamePlay POPUPS

        /// <summary>
        /// A zero direction keeps the text still, and 0 extra scale keeps its size constant. It
        /// only fades out over 0.9 seconds, in HUD space with a shadow.
        /// </summary>
        public int CreateTextEffect_GlowHUD(Vector2 origin, string text, Color color, float startScale)
        {
            Vector2 vel = Vector2.Zero;

            //Add to list
            int textHandle = AddText(
                   origin,
                   vel,
                   1f,
                   text,
                   0.9f,
                   startScale,
                   0.0f,
                   color,
                   false,
                   true);

            return textHandle;
        }

        /// <summary>
        /// Moves mostly toward negative Y with a slight leftward drift at speed 50, grows from 0.5
        /// to 1.1 over 0.9 seconds, and is drawn through the world camera.
        /// </summary>
        public void CreateTextEffect_FloatingWorld(Vector2 origin, int numberToDisplay)
        {
            Vector2 velocity = new Vector2(-0.1f, -1.0f);

            //Add to list
            AddText(
                   origin,
                   velocity,
                   50f,
                   numberToDisplay.ToString(),
                   0.9f,
                   0.5f,
                   0.6f,
                   Color.LightBlue,
                   true,
                   true);
        }

        public void CreateTextEffect_FloatingHUD(Vector2 origin, string text, Color color, float startScale, float plusScale)
        {
            // The random direction varies each popup: X in [-3, -1.5] and Y in [0.5, 0.8], scaled
            // by speed 50. For example, (-2, 0.6) moves 100 units left and 30 units toward
            // positive Y per second.
            float velX = GP.Helpers.RandomHelper.NextFloat(-3.0f, -1.5f);
            float velY = GP.Helpers.RandomHelper.NextFloat(0.5f, 0.8f); 
            
            Vector2 distance = new Vector2(velX, velY);

            //Add to list
            AddText(
                    origin,
                    distance,
                    50f,
                    text,
                    1.15f,
                    startScale,
                    plusScale,
                    color,
                    false,
                    true);
        }

        #endregion Creation GamePlay POPUPS

        #region Particle Effects

        public void CreateParticleEffect(ParticleEffectType particleEffectType, Vector2 origin)
        {
            // Replaces the wildcard with a weighted random pick from the gleam list; in the HUD
            // mode, Gleam_01 has a 1 in 5 chance and Gleam_02 and Gleam_03 have 2 in 5 each.
            if (particleEffectType == ParticleEffectType.Gleam_AnyATM)
            {
                particleEffectType = _gleamParticleEffectTypes.GetRandomEntry();
            }

            // Types that were not loaded for the current mode are silently ignored.
            if (_particleEffectsIndex.ContainsKey(particleEffectType) == true)
            {
                int particleEffectsIndex = _particleEffectsIndex[particleEffectType];
                // The 2D origin is lifted to depth 350 for the 3D trigger position.
                Vector3 originAs3d = new Vector3(origin, 350);
                _particleEffectsServices[particleEffectsIndex].Trigger(_elapsedTime, ref originAs3d);
            }
        }

        /// <summary>
        /// The gleam wildcard cannot tell which variant to stop, so it terminates every gleam
        /// variant. Any other type terminates only that type's effect.
        /// </summary>
        public void DeleteParticleEffectsForType(ParticleEffectType particleEffectType)
        {
            //Options ATM
            // 1. Gleams. Either delete all OR need to pass in more info to say which one to delete
            // 2. Else just do one effect, no different types
            if (particleEffectType == ParticleEffectType.Gleam_AnyATM)
            {
                // Types listed twice in the gleam list are terminated twice.
                foreach (ParticleEffectType gleamType in _gleamParticleEffectTypes)
                {
                    if (_particleEffectsIndex.ContainsKey(gleamType) == true)
                        {
                        int particleEffectsIndex = _particleEffectsIndex[gleamType];
                        _particleEffectsServices[particleEffectsIndex].Terminate();
                    }
                }
            }
            else if (_particleEffectsIndex.ContainsKey(particleEffectType) == true)
            {
                int particleEffectsIndex = _particleEffectsIndex[particleEffectType];
                _particleEffectsServices[particleEffectsIndex].Terminate();
            }
        }

        #endregion

        #region Add To Lists

		//Adds to the list of active popups, recycling where appropriate
		int AddText(Vector2 startPos, Vector2 direction, float speed, string text, float maxAge, float startScale, float maxExtraScale, Color col, bool isUsingWorldCamera, bool isUsingShadow)
		{
			TextData td = new TextData();

            //Core
            td.Handle = _handleTextEffectNext;
            // The counter advances even when the text ends up rejected, so handles are never
            // reused.
            _handleTextEffectNext++;
            td.isActive = true;
            td.isUsingWorldCamera = isUsingWorldCamera;
            td.isUsingShadow = isUsingShadow;

            //Position and Movement
            td.orginalPosition = startPos;
			// Written to these fields only here; UpdateTexts then changes currentPosition and
			// leaves the original untouched.
			td.currentPosition = td.orginalPosition;

			td.direction = direction;
			td.speed = speed;

            //Age and Scale
            td.text = text;
			td.currentAge = 0;
			td.maxAge = maxAge;
			td.startScale = startScale;
			td.currentScale = startScale;
            td.maxExtraScale = maxExtraScale;

            //Colour
            td.color = col;
			td.colorOrig = col;
			// The shadow always starts black and fades with the text.
			td.shadowColor = Color.Black;
			td.shadowColorOrig = Color.Black;

            //See whether the index is available (ie not active)
			Boolean foundSlot = false;
			// Reuses the first inactive slot, so the list grows only when every existing entry is
			// still active.
			for (int index = 0; index < _textList.Count; index++)
			{
				if (_textList[index].isActive == false)
				{
					foundSlot = true;
					//Overwrite 'dead' data
					_textList[index] = td;
					break;
				}
			}

            //Didn't find a slot, so either add a new one or display an error
			if (foundSlot == false)
			{
				if (_textList.Count < Constants.EFFECTS_TEXTMAX)
				{
					_textList.Add(td);
				}
				else
				{
                    td.Handle = Constants.EFFECTS_TEXT_NOT_AVAILABLE;
				}
			}

            // Returns the handle stored in td, which is overwritten when the list is full.
            return td.Handle;
		}

        /// <summary>
        /// Returns the slot index as the handle, so 0 is a valid handle and -1 means all 32 slots
        /// are active.
        /// </summary>
        int AddHighlight(Rectangle rect, float freq, float maxAge, float maxExtraScale, Color color, string desc, Vector2 descLoc, bool isUsingWorldCamera)
        {
			int handle = 0;

			// Dark grey, fully opaque shadow colour shared by every highlight.
			Color shadowColo = new Color(20, 20, 20, 255);

			HighlightData highlightData = new HighlightData();

			highlightData.isActive = true;
			highlightData.isUsingWorldCamera = isUsingWorldCamera;
			highlightData.deletionIsRequested = false;
			highlightData.currentAge = 0f;
			highlightData.maxAge = maxAge;
			highlightData.pulseFreq = freq;
			// currentScale starts at 1; pulse is not set here, so the first UpdateHighlights call
			// reads that field's default value.
			highlightData.currentScale = 1f;
			highlightData.maxExtraScale = maxExtraScale;
			highlightData.color = color;
			highlightData.colorOrig = color;
            highlightData.shadowColor = shadowColo;
            highlightData.shadowColorOrig = shadowColo;
            highlightData.lineTopOrigin = new Vector2(rect.Left, rect.Top);
			// Scale is relative to the texture size: the X scale stretches the top edge across the
			// rectangle width, and Y stays at one texture height.
			highlightData.lineTopScale = new Vector2((rect.Width), 1f);

			// The bottom edge sits 6 units above rect.Bottom.
			highlightData.lineBottomOrigin = new Vector2(rect.Left, rect.Bottom - 6f);
			highlightData.lineBottomScale = new Vector2((rect.Width), 1f);

			highlightData.lineLeftOrigin = new Vector2((rect.Left + _offset), (rect.Top + _offset));
			// The left and right edges are drawn rotated by a quarter turn, so their X scale of
			// rect.Height stretches them vertically.
			highlightData.lineLeftScale = new Vector2((rect.Height), 1f);

			// The right edge starts _offset (2) units right of and below the rectangle's top-right
			// corner.
			highlightData.lineRightOrigin = new Vector2((rect.Right + _offset), (rect.Top + _offset));
			highlightData.lineRightScale = new Vector2((rect.Height), 1f);

            highlightData.desc = desc;
            highlightData.descLoc = descLoc;

			Boolean foundSlot = false;
            // Reuses the first inactive slot, so a handle freed by deactivation can be handed out
            // again to a new highlight.
            for (int index = 0; index < _highlightList.Count; index++)
			{
                if (_highlightList[index].isActive == false)
				{
					foundSlot = true;
					//Overwrite 'dead' data
					_highlightList[index] = highlightData;
					handle = index;
					break;
				}
			}

			if (foundSlot == false)
			{
                if (_highlightList.Count < 32)
				{
					_highlightList.Add(highlightData);
                    handle = _highlightList.Count - 1;
				}
				else
				{
					handle = -1;
				}
			}
            
            return handle;
        }

        #endregion Add To Lists

        #region Update Lists

        /// <summary>
        /// Ages each active text record. It deactivates a record once the age passes maxAge;
        /// otherwise it moves, grows and fades the record according to t = age / maxAge.
        /// </summary>
        private void UpdateTexts(float elapsedTime)
		{
			// TextData is copied out of the list and written back at the end, so changes apply
			// only through that write-back.
			TextData td;

            for (int index = 0; index < _textList.Count; index++)
            {
                td = _textList[index];

                if (td.isActive)
                {
                    //Age

                    td.currentAge += elapsedTime;

                    // Once the age passes maxAge, only isActive changes; the slot keeps its last
                    // look and becomes free for AddText to reuse.
                    if (td.currentAge > td.maxAge)
                    {
                        td.isActive = false;
                    }
                    else
                    {
                        // t runs from 0 to 1 over the lifetime and drives both the growth and the
                        // fade below.
                        float scale = (td.currentAge / td.maxAge);

                        // Static texts, such as the HUD glow with speed 1 and a zero direction,
                        // skip the position update.
                        if (td.speed != 0)
                        {
                            //Movement
                            Vector2 moveAmount = (td.speed * td.direction);
                            // Scaled by elapsed seconds, so speed is in units per second whatever
                            // the frame rate.
                            td.currentPosition += moveAmount * elapsedTime; 
                        }

                        //Update the scale
                        td.currentScale = (td.startScale + (td.maxExtraScale * scale));

                        //Update the colour
                        double alpha = Math.Pow(scale, 2);

                        //Fade in sharpe hyberbola type curve of opacity
                        td.color = td.colorOrig * (float)(1 - alpha);
                        // Opacity is 1 - t², which stays high early and drops fast near the end;
                        // at t = 0.5 the colour is multiplied by 0.75, and at t = 0.9 by 0.19.
                        td.shadowColor = td.shadowColorOrig * (float)(1 - alpha);
                    }

                    //Write the struct back after updating
                    _textList[index] = td;
                }
			}
		}

        /// <summary>
        /// Drives each active highlight's pulse from its age. A highlight is deactivated only while
        /// the pulse stored on the previous frame is above 0.9, when the colour is dimmest, so it
        /// never disappears while bright.
        /// </summary>
        private void UpdateHighlights(float elapsedTime)
        {
            HighlightData highlightData;

            for (int index = 0; index < _highlightList.Count; index++)
            {
                highlightData = _highlightList[index];

                if (highlightData.isActive)
                {
                    //Age

                    highlightData.currentAge += elapsedTime;

                    // Expiry waits for a pulse peak as well as maxAge, so a highlight can outlive
                    // maxAge by up to one pulse cycle.
                    if (highlightData.currentAge > highlightData.maxAge && highlightData.pulse > 0.9f)
                    {
                        highlightData.isActive = false;
                    }
                    else
                    {
                        // A deletion request waits for the same near-peak pulse before the
                        // highlight turns off.
                        if (highlightData.deletionIsRequested == true && highlightData.pulse > 0.9f)
                        {
                            highlightData.isActive = false;
                        }
                        else
                        {
                            //Calculate the pulse once
                            highlightData.pulse = (float)((Math.Cos(highlightData.currentAge * highlightData.pulseFreq) + 1f) / 2f);

                            // Scale goes from 1 to 1 + maxExtraScale at the pulse peak.
                            highlightData.currentScale = 1 + (highlightData.maxExtraScale * highlightData.pulse);

                            //Color
                            highlightData.color = highlightData.colorOrig * MathHelper.Lerp(1, 0.1f, highlightData.pulse);
                            // Lerp from 1 to 0.1 means the colour is at full strength when the
                            // pulse is 0 and at 10% when the pulse is 1. With freq 2, one full
                            // cycle takes about 3.14 seconds.
                            highlightData.shadowColor = highlightData.shadowColorOrig * MathHelper.Lerp(1, 0.1f, highlightData.pulse);
                        }
                    }

					//Save changes to struct
					_highlightList[index] = highlightData;
                }
            }
        }

        #endregion Update Lists

        #region Draw

        /// <summary>
        /// Draw order puts particles first, then world-space sprites, then HUD sprites, so HUD
        /// texts and highlights appear over world ones and all sprites appear over particles.
        /// </summary>
        public override void Draw(GameTime gameTime)
		{
            if (!_contentLoaded)
            {
                return;
            }
            
            // Sets the renderer transformation before the particle loop, so every particle effect
            // in this frame uses the same matrix.
            PrepareSpriteBatchRenderer();
            foreach (ParticleEffect pe in _particleEffectsServices)
            {
                _rendererSpriteBatch.RenderEffect(pe, ref World, ref View, ref Projection, ref CameraPosition);
            }

            // First pass draws only the records flagged isUsingWorldCamera, through the world
            // camera matrix.
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                                   null, null, null, null, _camera.CameraMatrix);
            
            DrawTexts(true);
            DrawHighlights(true);

            _spriteBatch.End();
            
            // Second pass draws the remaining records through the HUD matrix.
            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                                   null, null, null, null, _camera.CameraMatrixHUD);
            
            DrawTexts(false);
            DrawHighlights(false);

            _spriteBatch.End();

            base.Draw(gameTime);
		}

        /// <summary>
        /// Particles follow the world camera only in world mode while the camera is not frozen; a
        /// frozen camera or any other mode draws particles in HUD space.
        /// </summary>
        void PrepareSpriteBatchRenderer()
        {
            if (_effectsMode == EffectsMode.GameplayWorld && _camera.IsFrozen == false)
            {
                _rendererSpriteBatch.Transformation = _camera.CameraMatrix;
            }
            else
            {
                _rendererSpriteBatch.Transformation = _camera.CameraMatrixHUD;
            }
        }

        void CalculateWorldViewProjectionAndCamera()
        {
            //W
            World = Matrix.Identity;

            //V and P
            float zoom;
            if (_effectsMode == EffectsMode.GameplayWorld)
            {
                zoom = _camera.Zoom;
            }
            else
            {
                zoom = Dashboard.MenuCameraZoom;
            }
            
            float scaleX = 1f / zoom * ConvertUnits.ToSimUnits(GerbilPhysicsGame.ScreenX);
            float scaleY = -1f / zoom * ConvertUnits.ToSimUnits(GerbilPhysicsGame.ScreenY);
            const float minDepth = 0;
            const float maxDepth = 100000;
            Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, _graphicsDeviceManager.GraphicsDevice.Viewport.AspectRatio, 1f, 5000f);

            float sharedTranslationX;
            float sharedTranslationY;

            if (_effectsMode == EffectsMode.GameplayWorld)
            {
                sharedTranslationX = -1 * ConvertUnits.ToSimUnits(_camera.Position.X);
                sharedTranslationY = -1 * ConvertUnits.ToSimUnits(_camera.Position.Y);
            }
            else
            {
                sharedTranslationX = -1 * ConvertUnits.ToSimUnits(GerbilPhysicsGame.ScreenX);
                sharedTranslationY = -1 * ConvertUnits.ToSimUnits(GerbilPhysicsGame.ScreenY);
            }

            Vector3 sharedTranslation = new Vector3(sharedTranslationX, sharedTranslationY, 0f);

            View = Matrix.CreateLookAt(CameraPosition, new Vector3(0f, 0f, 0f), Vector3.Up);
            CameraPosition = new Vector3(0f, 0f, 300);
        }

		/// <summary>
		/// Draws only active records that belong to the pass currently open, as set by
		/// isUsingWorldCamera. The optional shadow is drawn first, one unit down-right, so the main
		/// text covers it.
		/// </summary>
		void DrawTexts(bool isUsingWorldCamera)
		{
			for (int index = 0; index < _textList.Count; index++)
			{
                if (_textList[index].isActive && _textList[index].isUsingWorldCamera == isUsingWorldCamera)
                {
                    //Shadow
                    if (_textList[index].isUsingShadow)
                    {
                        Vector2 shadow = _textList[index].currentPosition;
                        shadow.X += 1;
                        shadow.Y += 1;

                        _spriteBatch.DrawString(_spriteFont, _textList[index].text, shadow, _textList[index].shadowColor,
						0, Vector2.Zero, _textList[index].currentScale, SpriteEffects.None, 0);
                    }
                    
                    //Main
			        _spriteBatch.DrawString(_spriteFont, _textList[index].text, _textList[index].currentPosition, _textList[index].color,
					0, Vector2.Zero, _textList[index].currentScale, SpriteEffects.None, 0);
                    
                }
            }
		}

        /// <summary>
        /// Draws four shadow edges offset by (3, 3), then the four main edges over them, then the
        /// optional description. Edges use each record's colour and shadow colour from
        /// UpdateHighlights.
        /// </summary>
        void DrawHighlights(bool isUsingWorldCamera)
        {
            for (int index = 0; index < _highlightList.Count; index++)
            {
                if (_highlightList[index].isActive && _highlightList[index].isUsingWorldCamera == isUsingWorldCamera)
                {

                    //Shadow
                    Vector2 shadow = new Vector2(3, 3);

					//TOP
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineTopOrigin + shadow,
					null,	_highlightList[index].shadowColor, 0,
						Vector2.Zero,
					_highlightList[index].lineTopScale, SpriteEffects.None, 0);
					//BOTTOM
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineBottomOrigin + shadow,
					null, _highlightList[index].shadowColor, 0,
					Vector2.Zero,
					_highlightList[index].lineBottomScale, SpriteEffects.None, 0);
					//LEFT
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineLeftOrigin + shadow,
					null, _highlightList[index].shadowColor, MathHelper.PiOver2,
					_highlightLineOffset,
					_highlightList[index].lineLeftScale, SpriteEffects.None, 0);
					//RIGHT
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineRightOrigin + shadow,
					null, _highlightList[index].shadowColor, MathHelper.PiOver2,
					Vector2.Zero,
					_highlightList[index].lineRightScale, SpriteEffects.None, 0);

					//Main colour
					//TOP
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineTopOrigin,
					null, _highlightList[index].color, 0,
					Vector2.Zero,
					_highlightList[index].lineTopScale, SpriteEffects.None, 0);
					//BOTTOM
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineBottomOrigin,
					null, _highlightList[index].color, 0,
					Vector2.Zero,
					_highlightList[index].lineBottomScale, SpriteEffects.None, 0);
					//LEFT
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineLeftOrigin,
					null, _highlightList[index].color, MathHelper.PiOver2,
					_highlightLineOffset,
					_highlightList[index].lineLeftScale, SpriteEffects.None, 0);
					//RIGHT
					_spriteBatch.Draw(_highlightLineTexture,
					_highlightList[index].lineRightOrigin,
					null, _highlightList[index].color, MathHelper.PiOver2,
					Vector2.Zero,
					_highlightList[index].lineRightScale, SpriteEffects.None, 0);

                    //Description (optional)
                    if (_highlightList[index].desc != null)
                    {
                        // The description shadow is offset by _offset (2) units in each direction,
                        // and both shadow and text are drawn at scale 1.2.
                        Vector2 descLocation = _highlightList[index].descLoc;
                        descLocation.X += _offset;
                        descLocation.Y += _offset;

                        //Shadow
                        _spriteBatch.DrawString(_spriteFontPopups, _highlightList[index].desc, descLocation, _highlightList[index].shadowColor,
                        0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);

                        //Main colour
                        _spriteBatch.DrawString(_spriteFontPopups, _highlightList[index].desc, _highlightList[index].descLoc, _highlightList[index].color,
					    0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
                    }
                }
			}
        }
        #endregion Draw

        #region Content

        /// <summary>
        /// Only logs; the real loading is in LoadContentDeferred, which the game has to call
        /// itself.
        /// </summary>
        protected override void LoadContent()
		{
			Logging.WriteLine("LOG: EffectsManager.LoadContent");
            base.LoadContent();
		}

		/// <summary>
		/// Creates the sprite batch and particle lists, loads the particle effects for the current
		/// mode, picks up the fonts, and loads the highlight texture. Each call makes new lists, so
		/// anything loaded earlier is dropped.
		/// </summary>
		public void LoadContentDeferred()
		{
			Logging.WriteLine("LOG: EffectsManager.LoadContentDeferred");

			//Content manager
			_spriteBatch = new SpriteBatch(GraphicsDevice);

            // The renderer exists only if Initialize has already run; otherwise its content is not
            // loaded here.
            if (_rendererSpriteBatch != null)
            {
                _rendererSpriteBatch.LoadContent(_contentManager);
            }
            
			//Systems
			_particleEffectsServices = new List<ParticleEffect>();
			_particleEffectsIndex = new Dictionary<ParticleEffectType, int>();
			_gleamParticleEffectTypes = new List<ParticleEffectType>();
            
            //Case control for loading relevant effects content
            switch (_effectsMode)
            {
                case EffectsMode.GameplayWorld:
					LoadContentFromCode_ParticleEffect(LoadContent_Fuse_01(), ParticleEffectType.Fuse_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Bomb_01(), ParticleEffectType.Bomb_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Disint_01(), ParticleEffectType.Disintegrator_02);
                    LoadContentFromCode_ParticleEffect(LoadContent_Exploder_01(), ParticleEffectType.Exploder_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_GerbilSparks_01(), ParticleEffectType.GerbilSparks_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_SmokePuff_03(), ParticleEffectType.SmokePuff_03);
                    LoadContentFromCode_ParticleEffect(LoadContent_Happy_Stars_01(), ParticleEffectType.Happy_Stars_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Happy_Blend_01(), ParticleEffectType.Happy_Blend_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Happy_Hearts_01(), ParticleEffectType.Happy_Hearts_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_ScoreSparks_01(), ParticleEffectType.ScoreSparks_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Watermelon_01(), ParticleEffectType.Watermelon_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Pumpkin_01(), ParticleEffectType.Pumpkin_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_FloraGeneric_01(), ParticleEffectType.FloraGeneric_01);

                    // Pickup effects are loaded only for the world mode.
                    LoadContentFromCode_ParticleEffect(LoadContent_PickupBomb_01(), ParticleEffectType.PickupBomb_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_PickupExploder_01(), ParticleEffectType.PickupExploder_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_PickupDisint_01(), ParticleEffectType.PickupDisint_01);

                    LoadContentFromCode_ParticleEffect(LoadContent_Snow_01(), ParticleEffectType.Snow_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Motes_01(), ParticleEffectType.Motes_01);

                    break;
                case EffectsMode.GameplayHUDScoreOverlay:
					LoadContentFromCode_ParticleEffect(LoadContent_MenuCoinsGold_01(), ParticleEffectType.MenuCoinsGold_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_MenuCoinsSilver_01(), ParticleEffectType.MenuCoinsSilver_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_MenuCoinsBronze_01(), ParticleEffectType.MenuCoinsBronze_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_MenuScore_01(), ParticleEffectType.MenuScore_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_HUD_Stars_01(), ParticleEffectType.HUD_Stars_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_HUD_Blend_01(), ParticleEffectType.HUD_Blend_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_HUD_Hearts_01(), ParticleEffectType.HUD_Hearts_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Gleam_01(), ParticleEffectType.Gleam_01);
					// Each gleam type goes into the random-pick list once it is loaded. Gleam_02
					// and Gleam_03 are added twice to double their weight.
					_gleamParticleEffectTypes.Add(ParticleEffectType.Gleam_01);
                    LoadContentFromCode_ParticleEffect(LoadContent_Gleam_02(), ParticleEffectType.Gleam_02);
					_gleamParticleEffectTypes.Add(ParticleEffectType.Gleam_02);
					_gleamParticleEffectTypes.Add(ParticleEffectType.Gleam_02);
                    LoadContentFromCode_ParticleEffect(LoadContent_Gleam_03(), ParticleEffectType.Gleam_03);
					_gleamParticleEffectTypes.Add(ParticleEffectType.Gleam_03);
					_gleamParticleEffectTypes.Add(ParticleEffectType.Gleam_03);


					break;
                case EffectsMode.UpsellScreen:
                    LoadContentFromCode_ParticleEffect(LoadContent_UpsellRays_01(), ParticleEffectType.Upsell_Rays_01);
                    // Registers the same Bomb_01 builder under the upsell type key.
                    LoadContentFromCode_ParticleEffect(LoadContent_Bomb_01(), ParticleEffectType.Upsell_Bomb_01);
                    break;
                default:
                    break;
            }

            // Both fonts are the menu font, so text popups and highlight descriptions look the
            // same.
            _spriteFont = _screenManager.SpriteFonts.MenuSpriteFont;
            _spriteFontPopups = _screenManager.SpriteFonts.MenuSpriteFont;
            
            _highlightLineTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\highlight_line");
            // Integer division: a 5 by 3 texture gives a centre of (2, 1).
            _highlightLineOffset = new Vector2(_highlightLineTexture.Width/2, _highlightLineTexture.Height/2);

            // Set last, so Update and Draw start only after everything above has loaded.
            _contentLoaded = true;
		}
		#endregion Content
	}
}
