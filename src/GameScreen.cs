using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using PerformanceUtility.GameDebugTools;

namespace GP
{
	/// <summary>
	/// A screen is a single layer that has update and draw logic, and which can be combined
	/// with other layers to build up a complex menu system. Every screen owns a physics world
	/// (menus drop their titles as letter blocks into it, levels play in it) and steps it in Update.
	/// </summary>
	public abstract class GameScreen
	{
		#region Fields

		protected ScreenManager _screenManager;
		protected Camera cz;
		protected IDebugCommandHost _host;

		protected ActorList _actors = new ActorList();
		protected List<Bomb> _bombsBurning = new List<Bomb>();
		protected List<BombExplosionSprite> _explosionSprites;
		protected AABB _cullArea;

		/// <summary>
		/// The first letters of a letter block title shaded with the left colours
		/// </summary>
		protected int _lettersToShadeOnLeft;

		private bool _otherScreenHasFocus;
		private bool _isDebugPhysicsViewOn;
		private LineBrush _debugLineBrush;

		private static readonly Color[] _gerbilColors = new Color[]
		{
			Color.Wheat, Color.Tan, Color.BurlyWood, Color.SandyBrown, Color.PeachPuff, Color.NavajoWhite
		};

		#endregion

		#region Properties

		public ScreenManager ScreenManager
		{
			get { return _screenManager; }
			internal set { _screenManager = value; }
		}

		public Camera Camera
		{
			get { return cz; }
		}

		public World World { get; private set; }

		public List<Bomb> BombsBurning
		{
			get { return _bombsBurning; }
		}

		public PlayerIndex? ControllingPlayer { get; protected internal set; }

		/// <summary>
		/// The gestures the screen wants; pushed to the TouchPanel when the screen is added or uncovered.
		/// </summary>
		public GestureType EnabledGestures { get; protected set; }

		/// <summary>
		/// A popup does not hide the screens below it.
		/// </summary>
		public bool IsPopup { get; protected set; }

		public bool IsExiting { get; protected internal set; }

		public bool IsResurrected { get; protected set; }

		public ScreenState ScreenState { get; protected set; }

		public TimeSpan TransitionOnTime { get; protected set; }

		public TimeSpan TransitionOffTime { get; protected set; }

		/// <summary>
		/// 0 when fully on, 1 when fully off.
		/// </summary>
		public float TransitionPosition { get; protected set; }

		public float TransitionAlpha
		{
			get { return 1f - TransitionPosition; }
		}

		/// <summary>
		/// True while the screen has the focus and is transitioning on or fully on.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return !_otherScreenHasFocus &&
					(ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
			}
		}

		#endregion

		#region Initialization

		protected GameScreen()
		{
			// A new screen starts fully off, so it transitions on.
			TransitionPosition = 1f;
			World = new World(Dashboard.Gravity);
		}

		public virtual void Initialize()
		{
			cz = (Camera)GerbilPhysicsGame.GameServices.GetService(typeof(Camera));
		}

		public virtual void LoadContent()
		{
		}

		public virtual void UnloadContent()
		{
		}

		public virtual void Dispose()
		{
		}

		#endregion

		#region Update and Draw

		/// <summary>
		/// Runs the transitions and steps the physics. Unlike HandleInput, this is called whether
		/// the screen has the focus, is covered or is exiting.
		/// </summary>
		public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// IsActive reads this value.
			_otherScreenHasFocus = otherScreenHasFocus;

			if (IsExiting)
			{
				ScreenState = ScreenState.TransitionOff;
				// The screen removes itself only once it has fully transitioned off.
				if (!UpdateTransition(gameTime, TransitionOffTime, 1))
				{
					ScreenManager.RemoveScreen(this);
				}
			}
			else if (coveredByOtherScreen)
			{
				ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
			}
			else
			{
				ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
			}

			// The explosion sprites are built once, on the first update after the manager has
			// loaded its content. Until then no explosion can play.
			if (_explosionSprites == null && _screenManager.IsContentLoaded)
			{
				_explosionSprites = new List<BombExplosionSprite>(8);
				for (int i = 0; i < 8; i++)
				{
					var sprite = new BombExplosionSprite("Explosion " + i.ToString(), ExprState.ExplosionStart, 0f, 0f, 1.45f, this, _screenManager);
					sprite.Load(null, null);
					_explosionSprites.Add(sprite);
				}
			}

			if (!coveredByOtherScreen && !_screenManager.IsGamePaused)
			{
				// The step is capped at 1/30 s, so a long frame such as the first one after a
				// resume advances the physics by at most one normal step instead of one large
				// jump. Covered or paused screens keep their bodies frozen.
				World.Step(Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, 1f / 30f));
			}
		}

		/// <summary>
		/// Moves the transition position; returns true while still transitioning.
		/// </summary>
		private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
		{
			float delta = 1f;
			if (time > TimeSpan.Zero)
			{
				// Worked example: a 16.7 ms frame and a 500 ms transition give a delta of about
				// 0.033, so the transition takes about 30 frames. A zero time keeps delta at 1,
				// which finishes the transition in a single update.
				delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
			}

			TransitionPosition += delta * direction;

			// The position may overshoot during the last step. It is clamped only here, where the
			// transition reports that it has finished.
			if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
			{
				TransitionPosition = MathHelper.Clamp(TransitionPosition, 0f, 1f);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called only when the screen has the focus.
		/// </summary>
		public virtual void HandleInput(InputState input, GameTime gameTime)
		{
			// When no player controls the screen, player one is used.
			HandlePlayerInput(input, ControllingPlayer ?? PlayerIndex.One, gameTime);
		}

		/// <summary>
		/// The back key (or Escape) in a level brings the pause menu.
		/// </summary>
		protected virtual bool HandlePlayerInput(InputState input, PlayerIndex playerIndex, GameTime gameTime)
		{
			PlayerIndex pausingPlayer;
			var gameplayScreen = this as GameplayScreen;
			// Only a gameplay screen opens the pause menu, and only when the manager allows a
			// pause screen to be added.
			if (gameplayScreen != null && input.IsGamePause(ControllingPlayer, out pausingPlayer) && _screenManager.IsItSafeToAddAPauseScreen())
			{
				_screenManager.AddScreen(new PauseMenuScreen(gameplayScreen.CurrentLevelTitleWithNumber, PauseMenuScreenType.GameplayScreen), pausingPlayer);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draws the physics debug view when it is on.
		/// </summary>
		public virtual void Draw(GameTime gameTime)
		{
			// When there are no bodies, the drawing is skipped, including the brush setup and the
			// sprite batch Begin and End.
			if (!_isDebugPhysicsViewOn || World.BodyList.Count == 0)
			{
				return;
			}

			// The brush is created on the first debug draw.
			if (_debugLineBrush == null)
			{
				_debugLineBrush = new LineBrush(2f, Color.LimeGreen);
				_debugLineBrush.Load(GerbilPhysicsGame.GraphicsDevice);
			}

			// Levels draw their bodies in camera space. Menus use the HUD matrix.
			Matrix matrix = (this is GameplayScreen) ? cz.CameraMatrix : cz.CameraMatrixHUD;
			SpriteBatch spriteBatch = _screenManager.SpriteBatch;
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, matrix);
			foreach (Body body in World.BodyList)
			{
				foreach (Fixture fixture in body.FixtureList)
				{
					AABB aabb;
					fixture.GetAABB(out aabb, 0);
					Vector2 min = ConvertUnits.ToWorldUnits(aabb.LowerBound);
					Vector2 max = ConvertUnits.ToWorldUnits(aabb.UpperBound);
					// The physics bounds are converted to world units and truncated to whole
					// pixels.
					var rect = new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
					DrawingHelper.DrawDebugRectangle(rect, spriteBatch, _debugLineBrush);
				}
			}
			spriteBatch.End();
		}

		public void SetDebugPhysicsView(bool isOn)
		{
			_isDebugPhysicsViewOn = isOn;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Tells the screen to go away: it transitions off, then removes itself.
		/// </summary>
		public void ExitScreen()
		{
			// With no off transition, the screen is removed at once instead of being marked as
			// exiting.
			if (TransitionOffTime == TimeSpan.Zero)
			{
				ScreenManager.RemoveScreen(this);
			}
			else
			{
				IsExiting = true;
			}
		}

		#endregion

		#region Tombstone

		internal virtual TombStoneState GetTombStoneState()
		{
			return new TombStoneState();
		}

		internal virtual void Resurrect(ScreenManager sm, TombStoneState tombStoneState)
		{
			_screenManager = sm;
			IsResurrected = true;
		}

		#endregion

		#region Bombs and letter blocks

		/// <summary>
		/// Plays an explosion animation where the bomb went off, on the first free explosion sprite.
		/// </summary>
		protected void CreateExplosionAnimation(Bomb bomb)
		{
			if (_explosionSprites == null)
			{
				return;
			}

			// When all eight sprites are busy, the explosion is not shown.
			foreach (BombExplosionSprite sprite in _explosionSprites)
			{
				if (!sprite.IsAnimating)
				{
					sprite.SetPosition(bomb.Position);
					sprite.SetExpressionState(ExprState.ExplosionStart);
					sprite.SetExpressionState(ExprState.ExplosionEnd);
					return;
				}
			}
		}

		protected Color GetRandomGerbilColor()
		{
			return _gerbilColors[Helpers.RandomHelper.NextInt(0, _gerbilColors.Length)];
		}

		/// <summary>
		/// Letter blocks for a gameplay message, waiting above the play area until their bodies are enabled.
		/// </summary>
		protected List<Actor> CreateLetterBlocks(string message, Curve curve, bool isCreatedAsInactive)
		{
			bool isCreated = false;
			// The caller of this overload does not need the created flag, so a local receives it.
			return CreateLetterBlocks(message, Vector2.One, Dashboard.MenuAvailableWidthForLetterBlocks / Dashboard.CameraZoomDefault,
				curve, 1f, Category.Cat1, Color.LightGray,
				Dashboard.LetterTopLeft, Dashboard.LetterBottomLeft, Dashboard.LetterTopRight, Dashboard.LetterBottomRight,
				isCreatedAsInactive, ref isCreated);
		}

		/// <summary>
		/// One letter block per character of the message (spaces leave a gap), centred over the screen
		/// (menus) or the play area (levels) and raised above it by the curve, so they drop in one by one.
		/// The first _lettersToShadeOnLeft letters take the left colours. The blocks are added to the actors.
		/// </summary>
		protected List<Actor> CreateLetterBlocks(string message, Vector2 scale, float availableWidth, Curve curve, float curveHeight,
			Category collisionCategory, Color borderColor, Color topLeft, Color bottomLeft, Color topRight, Color bottomRight,
			bool isCreatedAsInactive, ref bool isCreated)
		{
			var letters = new List<Actor>();
			if (string.IsNullOrEmpty(message))
			{
				return letters;
			}

			Rectangle area = (this is GameplayScreen) ? cz.PlayArea : new Rectangle(0, 0, 1280, 720);
			// Worked example: an available width of 900 and a 12-letter message give blocks of 75.
			// A 5-letter message would give 180, which the cap brings down to 90.
			float size = Math.Min(availableWidth / message.Length, 90f);
			// This is the centre x of the first block. Worked example: centre 640, size 90 and 5
			// letters give 640 - 225 + 45 = 460, so the blocks sit at 460, 550 and on up to 820.
			float left = area.Center.X - size * message.Length / 2f + size / 2f;

			for (int i = 0; i < message.Length; i++)
			{
				char letter = message[i];
				// The index still advances past a space, so the space keeps its slot and leaves a
				// gap.
				if (char.IsWhiteSpace(letter))
				{
					continue;
				}

				// This runs from 0 for the first letter to 1 for the last. A one-letter message
				// uses 0, which avoids dividing by zero.
				float curvePosition = message.Length > 1 ? i / (float)(message.Length - 1) : 0f;
				// The count includes spaces, because the test uses the character index.
				bool isShadedLeft = i < _lettersToShadeOnLeft;

				var blockDef = new BlockDefinition
				{
					tagName = "Letter_" + message + "_" + i.ToString(),
					x = left + i * size,
					y = area.Top + Dashboard.FallingLetterBlocksOffset - curve.Evaluate(curvePosition) * curveHeight * size,
					blockWidth = size * scale.X,
					blockHeight = size * scale.Y,
					blockStyle = BlockStyle.Rectangle,
					blockPersonality = BlockPersonality.Letter,
					blockMaterial = Material.Wood,
					color = isShadedLeft ? topLeft : topRight,
					letterColBottom = isShadedLeft ? bottomLeft : bottomRight,
					borderColor = borderColor,
					isFailureBlock = false,
					isIgnoredByThreshold = true,
					isSilent = true,
					letter = letter,
					collisionCategory = collisionCategory,
					isWithoutMarker = true,
					isCullable = true,
					isCreatedAsInactive = isCreatedAsInactive,
					physicsSimulator = World,
					gameScreen = this,
					screenManager = _screenManager
				};

				var block = new Block(blockDef);
				block.Load(null, null);
				_actors.Add(block);
				letters.Add(block);
			}

			// This stays false when the message holds only whitespace.
			isCreated = letters.Count > 0;
			return letters;
		}

		#endregion
	}
}
