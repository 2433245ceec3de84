using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using PerformanceUtility.GameDebugTools;

using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;

namespace GP
{
	public class Camera : DrawableGameComponent
	{
		// Camera
		//
		private Matrix _cameraMatrixHUD;

		// Camera Control
		//
		private Vector2 _rawDeltaCumul;
		private Vector2 _dragDeltaCumul;

		/// <summary>
		/// This is the debug switch, while _isCameraClampingActive reports whether the last clamp
		/// actually moved the target.
		/// </summary>
		private bool _cameraClampEnabled;

		// Debug Camera
		//
		private bool _debugCameraEnabled;

		// Debug Gesture
		//
		private bool _debugGestureEnabled;


		// Content
		private ContentManager _content;

		// SpriteBatch
		private SpriteBatch _spriteBatch;
		//
		private SpriteFont _spriteFont;

		// ScreenManager
		private ScreenManager _screenManager;

		// ----------------------------------------
		// State
		// ----------------------------------------

		// privates

		// Input State
		//
		private InputState _inputState;

		// Player Indexes
		private PlayerIndex _controllingPlayer;
		private PlayerIndex _activePlayerIndex;

		// Position
		private Vector2 _position;					// "actual" position. At times it chases the target position for smooth slide feel
		private Vector2 _targetPosition;			// the ideal position for a camera. This is what gestures manipulate
		private float _moveSpeedMaximum;

		// Flick velocity
		private Vector2 _velocity;
		/// <summary>
		/// Applied once per update, so how far a flick glides depends on the frame rate.
		/// </summary>
		private const float _friction = 0.93f;

		// Rotation
		private float _rotation;					// "actual" radians. At times it chases the targetRotation for smooth slide feel
		private float _targetRotation;				// in radians
		private float _rotationRate;

		// Zoom
		private float _zoom;						// "actual" zoom. At times it chases targetZoom for smooth slide feel
		private float _targetZoom;
		private float _zoomRate;
		private float _maxZoom;
		private float _minZoom;
		//
		private float _minZoomDerivedFromPlayArea;



		private const float _smoothingSpeed = 0.18f;

		// Viewport
		private Vector2 _screenSize;

		// privates

		// Tracking target
		private Body _trackingBody;
		//

		// Camera Clamping
		private bool _isCameraClampingActive;

		private Texture2D _redDotTexture;
		private float _redDotSizeTransition;

		private bool _isTutorialMode;

		// Play area
		private Rectangle _playArea;			// the area that the camera is allowed to explore

		// Frozen?
		private bool _isFrozen;


		// Properties -----------------------------

		public Matrix CameraMatrixHUD
		{
			get { return _cameraMatrixHUD; }
		}

		public bool IsTutorialMode
		{
			get { return _isTutorialMode; }
		}

		public Rectangle PlayArea
		{
			get { return _playArea; }
		}

		public bool IsFrozen
		{
			get { return _isFrozen; }
		}



		// Pinch Gesture
		List<GestureSample> _pinchGestureList = new List<GestureSample>(4);



		// Methods ------------------------------

		public Camera(Game game)
			: base(game)
		{
			Logging.WriteLine("LOG: Camera Constructor");

			// Create own content manager to load content. Then when old screens get
			// unloaded, they will not unload content used by this class.
			_content = new ContentManager(game.Services);
			_content.RootDirectory = "Content";

			// Create the Camera
			CreateCamera(
				size: new Vector2(GerbilPhysicsGame.ScreenX, GerbilPhysicsGame.ScreenY),
				position: new Vector2((GerbilPhysicsGame.ScreenX/2), (GerbilPhysicsGame.ScreenY/2)),
				moveSpeed: 2f,
				zoomRate: 0.08f,
				minZoom: 0.3f,
				maxZoom: 0.9f);
			// Configure replaces most of what CreateCamera just set: the target zoom of 0 becomes
			// 0.5, the target position becomes the dashboard default, and min and max zoom are
			// recomputed. Move speed and zoom rate are the values that survive.
			ConfigureForMenuUsage();


			// Register with game services
			game.Services.AddService(typeof(Camera), this);
		}




		public override void Initialize()
		{
			Logging.WriteLine("LOG: Camera.Initialize");

			base.Initialize();

			// Get Services
			_screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));

			// Camera Clamping is ON
			_cameraClampEnabled = true;

			// Debug Console
			IDebugCommandHost debugCommandHost = base.Game.Services.GetService(typeof(IDebugCommandHost)) as IDebugCommandHost;
			// Without a debug host, the toggles stay at their defaults and the overlays can never
			// be turned on.
			if (debugCommandHost != null)
			{
				debugCommandHost.RegisterCommand("cam", "Camera debug view", CommandExecuteCamera);
				debugCommandHost.RegisterCommand("camd", "Camera debug dump", CommandExecuteCameraDump);
				_debugCameraEnabled = false;

				debugCommandHost.RegisterCommand("clamp", "Camera clamping toggle", CommandExecuteCameraClamp);

				debugCommandHost.RegisterCommand("gest", "Gesture debug view", CommandExecuteGesture);
				_debugGestureEnabled = false;
			}

			// Create Camera Matrix for HUD
			float screenX = GerbilPhysicsGame.ScreenX / 2;
			float screenY = GerbilPhysicsGame.ScreenY / 2;

			float theRadians = 0f;
			float theZoomX = Dashboard.MenuCameraZoom;
			float theZoomY = Dashboard.MenuCameraZoom;

			Vector3 translationInWorldCoords = new Vector3(-600, -360, 0); // HACK

			// Same layout as CameraMatrix but with a fixed translation and MenuCameraZoom, so HUD
			// point (600, 360) always lands on the screen centre whatever the game camera is
			// doing.
			_cameraMatrixHUD = Matrix.Identity *
				Matrix.CreateTranslation(translationInWorldCoords) *
				Matrix.CreateScale(theZoomX, theZoomY, theZoomY) *
				Matrix.CreateRotationZ(theRadians) *
				Matrix.CreateTranslation(new Vector3(screenX, screenY, 0));
		}






		/// <summary>
		/// Create the Camera
		/// </summary>
		private void CreateCamera(Vector2 size,
				Vector2? position = null,
				float? moveSpeed = null,
				float? rotation = null,
				float? rotationRate = null,
				float? zoom = null,
				float? zoomRate = null,
				float? minZoom = null,
				float? maxZoom = null)
		{
			_position = position ?? Vector2.Zero;
			_targetPosition = position ?? Vector2.Zero;
			_moveSpeedMaximum = moveSpeed ?? 1f;
			_rotation = rotation ?? 0f;
			_targetRotation = rotation ?? 0f;
			_rotationRate = rotationRate ?? 0.01f;
			_zoom = zoom ?? 1f;
			_targetZoom = zoom ?? 1f;
			_zoomRate = zoomRate ?? 0.01f;
			_minZoom = minZoom ?? 0.25f;
			_maxZoom = maxZoom ?? 4f;
			_screenSize = size;
		}







		public PlayerIndex ActivePlayerIndex
		{
			get { return _activePlayerIndex; }
			set { _activePlayerIndex = value; }
		}

		public Vector2 Position
		{
			get { return _position; }
			// This moves only the actual position. The next unfrozen Update eases it back toward
			// _targetPosition.
			set { _position = value; } // should be use setTarget
		}

		public float Rotation
		{
			get { return _rotation; }
		}

		public float Zoom
		{
			get { return _zoom; }
		}

		public float MaxZoom
		{
			get { return _maxZoom; }
		}

		public float MinZoom
		{
			get { return _minZoom; }
		}

		public float RotationRate
		{
			get { return _rotationRate; }
		}

		public float ZoomRate
		{
			get { return _zoomRate; }
		}


		/// <summary>
		/// Size of viewing rect - XNA requires a viewport but allow property access for funk
		/// </summary>
		public Vector2 Size
		{
			get { return _screenSize; }
		}

		public Vector2 CurrentSize
		{
			get {
				 // Dividing by zoom gives the world area on screen. A 1280-wide screen at zoom 0.5
				 // shows 2560 world units.
				 return Vector2.Multiply(_screenSize, (1/_zoom));
			}
		}

		/// <summary>
		/// Current view in world coordinates
		/// </summary>
		public Rectangle CurrentView
		{
			get {
				Vector2 theCurrentSize = CurrentSize;
				Rectangle currentView = new Rectangle(
					(int)(_position.X - (theCurrentSize.X / 2)),
					(int)(_position.Y - (theCurrentSize.Y / 2)),
					(int)theCurrentSize.X,
					(int)theCurrentSize.Y);
				return currentView;
			}
		}



		/// <summary>
		/// Get camera Matrix
		/// </summary>
		public Matrix CameraMatrix
		{
			get
			{
				// Steps apply left to right, so the world point at _position moves to the origin,
				// is scaled and rotated about it, then lands on the screen centre. A world point
				// 100 units right of _position at zoom 0.5 is drawn 50 pixels right of centre.
				return Matrix.Identity *
					Matrix.CreateTranslation(new Vector3(-_position, 0f)) *
					Matrix.CreateScale(_zoom) *
					Matrix.CreateRotationZ(_rotation) *
					Matrix.CreateTranslation(new Vector3(_screenSize / 2, 0f));
			}
		}

		/// <summary>
		/// Tracking Body
		/// </summary>
		public Body TrackingBody
		{
			get { return _trackingBody; }
			set { _trackingBody = value; }
		}



		/// <summary>
		/// Receive InputState
		/// </summary>
		public void ReceiveInputState(InputState inputState)
		{
			_inputState = inputState;
		}

		/// <summary>
		/// Receive Controlling Player
		/// </summary>
		public void ReceiveControllingPlayer(PlayerIndex? playerIndex)
		{
			if (playerIndex != null)
			{
				// A null player defaults to PlayerIndex.One.
				_controllingPlayer = (PlayerIndex)(playerIndex);
			}
			else
			{
				_controllingPlayer = PlayerIndex.One;
			}
		}

		protected override void LoadContent()
		{
			Logging.WriteLine("LOG: Camera.LoadContent");

			// Create SpriteBatch
			_spriteBatch = new SpriteBatch(GraphicsDevice);

			// Load the fonts
			_spriteFont = _content.Load<SpriteFont>(@"Fonts\monitorFont");

			_redDotTexture = _content.Load<Texture2D>(@"Textures" + "\\" + "System" + "\\" + "blob");
		}


		public override void Draw(GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

			_spriteBatch.Begin(SpriteSortMode.Deferred,
			                    null, null, null, null, null);

			if (_debugCameraEnabled)
			{
				// Display camera information
				string textString = GetCameraDebugInfoString();
				Vector2 positionOfText = new Vector2(10f, 200f);
				Rectangle theBackgroundRect = new Rectangle((int)positionOfText.X - 5, (int)positionOfText.Y, 585, 500);
				_spriteBatch.Draw(_screenManager.BlankTexture, theBackgroundRect, new Color(0, 0, 0, 128));
				_spriteBatch.DrawString(_spriteFont, textString, positionOfText, Color.White);
				float redDotSize = _redDotSizeTransition * 4;
				_spriteBatch.Draw(_redDotTexture,
					new Vector2(40, 40),
					null,
					Color.Red,
					0f,
					new Vector2(24, 24),
					redDotSize,
					SpriteEffects.None,
					0);
				if (_redDotSizeTransition > 0) _redDotSizeTransition -= elapsed;

			}

			if (_debugGestureEnabled)
			{
				// Display gesture information
				StringBuilder sb = new StringBuilder();
				List<GestureSample> gestureList = _inputState.GetRawInput_GesturesLastNonEmpty();
				sb.AppendLine("Last Gestures");
				if (gestureList.Count > 0)
				{
					foreach (GestureSample gestureSample in gestureList)
					{
						string str = String.Format("Type: {0}\nPos1: {1},{2} Delta1: {3},{4}\nPos2: {5},{6} Delta2: {7},{8}\n"
							, gestureSample.GestureType.ToString()
							, gestureSample.Position.X.ToString("0")
							, gestureSample.Position.Y.ToString("0")
							, gestureSample.Delta.X.ToString("0")
							, gestureSample.Delta.Y.ToString("0")
							, gestureSample.Position2.X.ToString("0")
							, gestureSample.Position2.Y.ToString("0")
							, gestureSample.Delta2.X.ToString("0")
							, gestureSample.Delta2.Y.ToString("0")
							);
						sb.AppendLine(str);
					}
				}
				else
				{
					sb.AppendLine("Empty");
				}
				Vector2 positionOfText = new Vector2(300f, 230f);
				Rectangle theBackgroundRect = new Rectangle((int)positionOfText.X - 5, (int)positionOfText.Y, 585, 500);
				_spriteBatch.Draw(_screenManager.BlankTexture, theBackgroundRect, new Color(0, 0, 0, 128));
				_spriteBatch.DrawString(_spriteFont, sb.ToString(), positionOfText, Color.White);

			}


			// Draw
			_spriteBatch.End();
		}

		public string GetCameraDebugInfoString()
		{
			string textString = String.Format("Camera (World Coords), Clamping is {0} --------------------------- \n" +
													"Actual Pos: {1} {2}  Zoom:    {3}\n" +
													"Target Pos: {4} {5}  Zoom:    {6}\n" +

													"View Area: left {7} top {8} width {9} height {10}\n" +
													"Play Area: left {11} top {12} width {13} height {14}\n" +
													"Zoom Limits: min: {15} max {16}\n" ,

					_cameraClampEnabled.ToStringOnOff(),
					_position.X.ToString("0.00"),
					_position.Y.ToString("0.00"),
					_zoom.ToString("0.00"),
					_targetPosition.X.ToString("0.00"),
					_targetPosition.Y.ToString("0.00"),
					_targetZoom.ToString("0.00"),
					CurrentView.X.ToString("0"),
					CurrentView.Y.ToString("0"),
					CurrentView.Width.ToString("0"),
					CurrentView.Height.ToString("0"),

					_playArea.X.ToString("0"),
					_playArea.Y.ToString("0"),
					_playArea.Width.ToString("0"),
					_playArea.Height.ToString("0"),

					_minZoom.ToString("0.00"),
					_maxZoom.ToString("0.00")
					);

			return textString;

		}

		/// <summary>
		///  Update 
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

			base.Update(gameTime);

			// While frozen or paused, the camera takes no input and does no easing, and any flick
			// velocity is kept for later.
			if (_isFrozen) return;

			if (_screenManager.IsGamePaused) return;

			// Update Game Camera
			//
			// Flick gesture
			bool isCameraMoving = false;


			// Camera Control
			//
			if (_isTutorialMode == false)
			{
				// The list is reused every frame and must be emptied before IsPinch adds this
				// frame's samples.
				_pinchGestureList.Clear();

				// Stop the camera so the Pinch and Pan movements are all from same base position
				if (Dashboard.IsCameraZoomAndPanEnabled && _inputState.IsPinch(ref _pinchGestureList))
				{
					_velocity = Vector2.Zero;
					// Starting from the actual position and zoom drops any easing still in
					// progress.
					Vector2 modifiedTargetPosition = _position;
					float modifiedTargetZoom = _zoom;

					// Accumulate changes to Position, Zoom from one or more pinch gestures.
					// Typically there is only one set of pinch gestures.
					foreach (GestureSample gs in _pinchGestureList)
					{
						// Determine new modifiedTargetZoom using scaling
						float scale = PinchZoom.GetScaleFactor(gs.Position, gs.Position2,
																gs.Delta, gs.Delta2);
						// The current target is taken back to screen space because PinchZoom works
						// in pixels.
						Vector2 renormalizePositionToScreen = this.ToScreenPositionFromWorld(modifiedTargetPosition);
						Vector2 theTranslationDelta = PinchZoom.GetTranslationDelta(gs.Position, gs.Position2,
															gs.Delta, gs.Delta2, renormalizePositionToScreen, scale);
						// Zoom is updated before the delta is converted, so the pan uses this
						// gesture's new zoom. A 40-pixel delta at zoom 2 moves the target 20 world
						// units.
						modifiedTargetZoom *= scale;
						Vector2 deltaWorldSpace = theTranslationDelta * (1 / modifiedTargetZoom);
						modifiedTargetPosition = modifiedTargetPosition - deltaWorldSpace;
					}
					_targetPosition = modifiedTargetPosition;
					_targetZoom = modifiedTargetZoom;
					isCameraMoving = true;
				}

				Vector2 dragDelta1 = Vector2.Zero;
				if (Dashboard.IsCameraZoomAndPanEnabled && _inputState.IsDrag(out dragDelta1))
				{
					_velocity = Vector2.Zero;
					// Screen pixels divided by zoom give world units. A 30-pixel drag at zoom 0.5
					// moves the target 60 units.
					Vector2 theTranslationDelta = dragDelta1 * (1 / _zoom);
					_targetPosition = _targetPosition - theTranslationDelta;
					isCameraMoving = true;
				}
				// Any touch stops a running flick. The flick test comes after this, so a flick
				// released this frame still sets a new velocity.
				if (Dashboard.IsCameraZoomAndPanEnabled && _inputState.IsTouchAny())
				{
					_velocity = Vector2.Zero;
				}

				if (Dashboard.IsCameraZoomAndPanEnabled && _inputState.IsFlick(out dragDelta1))
				{
					Vector2 correctedFlickVelocity = dragDelta1 * (1 / _zoom);
					_velocity = correctedFlickVelocity;
					isCameraMoving = true;
				}
			}


			// Velocity is in world units per second, but friction is applied once per update.
			// Starting at 1000, the length drops below 1 after about 96 updates, and the velocity
			// is then zeroed to end the glide.
			if (_velocity.Length() >= 1)
			{
				// Subtracted because the content follows the finger, so the camera moves the
				// opposite way.
				_targetPosition = _targetPosition - (_velocity * elapsed);
				_velocity = _velocity * _friction;
				isCameraMoving = true;
			}
			else
			{
				_velocity = Vector2.Zero;
			}

			// Clamping runs only when zoom and pan are enabled. Otherwise targets set through
			// SetTargetZoom or SetTargetPositionDelta stay exactly as given.
			if (Dashboard.IsCameraZoomAndPanEnabled)
			{
				// Always clamp zoom
				_targetZoom = MathHelper.Clamp(_targetZoom, _minZoom, _maxZoom);

				// Always clamp position
				Vector2 clampedTargetPosition = ClampPosition(_targetPosition, _targetZoom, out _isCameraClampingActive);
				_targetPosition = clampedTargetPosition;
			}


			// & Lerp (for movement and rotation) in gesture user input
			if (isCameraMoving)
			{
				// While a gesture or flick is active, snap to the target so the content stays
				// under the finger. Easing only happens once input stops.
				_position = _targetPosition;
				_rotation = _targetRotation;
				_zoom = _targetZoom;
			}
			else
			{
				// With an amount of 0.18, SmoothStep moves about 8.6% of the remaining distance
				// each frame (3t² − 2t³). The approach is per frame, so it is faster at higher
				// frame rates.
				_position = Vector2.SmoothStep(_position, _targetPosition, _smoothingSpeed);
				_rotation = MathHelper.SmoothStep(_rotation, _targetRotation, _smoothingSpeed);
				_zoom = MathHelper.SmoothStep(_zoom, _targetZoom, _smoothingSpeed);
			}


		}

		/// <summary>
		/// State of camera to be saved in TombStoneState. Restors exact camera position from when game was active.
		/// </summary>
		public CameraTombStoneState GetTombStoneState()
		{
			return new CameraTombStoneState() { Position = _position, Rotation = _rotation, Zoom = _zoom, };
		}

		/// <summary>
		/// Reverse the GetTombStoneState()
		/// </summary>
		public void SetTombStoneState(CameraTombStoneState ctss)
		{
			// Current and target are set to the same values, so "smooth" causes no visible glide.
			// The play area and flags are passed back so Configure does not reset them, although
			// min and max zoom are recomputed.
			Configure(new CameraSetting()
			{
				currentPosition = ctss.Position,
				currentZoom = ctss.Zoom,
				targetPosition = ctss.Position,
				targetZoom = ctss.Zoom,
				playArea = PlayArea,
				isFrozen = IsFrozen,
				isTutorialMode = IsTutorialMode,
				isToMoveSmoothly = true,
			});
		}


		/// <summary>
		/// 
		/// NOTE: No way to change rotation that is being set in _targetRotation
		/// </summary>
		public void SetTargetPositionDelta(Vector2 targetPositionDelta)
		{
			_targetPosition = _targetPosition + targetPositionDelta;
		}



		/// <summary>
		/// 
		/// NOTE: No way to change rotation that is being set in _targetRotation
		/// </summary>
		public void SetTargetZoom(float targetZoom)
		{
			// Not clamped here. Update clamps it to the min and max zoom only when zoom and pan
			// are enabled.
			_targetZoom = targetZoom;
		}






		private Vector2 ClampPosition(Vector2 desiredPositionWorldCoords, float desiredZoom, out bool isCameraClampingActive)
		{
			// if (CameraClampEnabled is false, then always return position unchnaged
			if (!_cameraClampEnabled)
			{
				isCameraClampingActive = false;
				return desiredPositionWorldCoords;
			}

			// Determine a target position for camera that is not allowed to see past the edges of the play area
			Vector2 theNewCameraPositionWorldCoords;

			// The view is built from the target zoom rather than the current one, so clamping
			// matches where the camera is heading. The int casts truncate the edges.
			Vector2 currentSize = Vector2.Multiply(_screenSize, (1 / desiredZoom));
			Rectangle currentView = new Rectangle(
				(int)(desiredPositionWorldCoords.X - (currentSize.X / 2)),
				(int)(desiredPositionWorldCoords.Y - (currentSize.Y / 2)),
				(int)currentSize.X,
				(int)currentSize.Y);

			// Is current View is contained within the Play Area, than do not clamp position
			if (_playArea.Contains(currentView))
			{
				theNewCameraPositionWorldCoords = desiredPositionWorldCoords;
				isCameraClampingActive = false;
			}
			else
			{
				// If the view is larger than the play area on an axis, it ends up with its right
				// edge (X) or top edge (Y) aligned to the area, because those tests are checked
				// first.
				Rectangle containedRectancle = GetContainedRectangle(_playArea, currentView);
				// Center is integer, so a clamped position always lands on whole world units.
				theNewCameraPositionWorldCoords = new Vector2(containedRectancle.Center.X, containedRectancle.Center.Y);
				isCameraClampingActive = true;

				// This restarts the debug dot at full size, four times its texture scale. Draw
				// shrinks it over one second, but only while the camera debug view is shown.
				_redDotSizeTransition = 1;
			}
			return theNewCameraPositionWorldCoords;
		}


		/// <summary>
		/// Receives <parent rectangle> and <child rectangle>
		/// Returns <child rectangle> Moved to inside <parent rectangle>; if it already fits, then nothing changes
		/// 
		/// NOTE: There is probably a better implementation here that doesn't require if-else tests, and is then easier to convert to Vector2(Dot2) and maybe do better with negatives.
		/// </summary>
		private Rectangle GetContainedRectangle(Rectangle rectContainer, Rectangle rectToKeepInside)
		{
			// A positive delta moves the rectangle left or up. It is subtracted from X and Y
			// below.
			int deltaX = 0;
			if (rectToKeepInside.Right > rectContainer.Right)
			{
				deltaX = Math.Abs(rectToKeepInside.Right - rectContainer.Right);
			}
			else if (rectToKeepInside.Left < rectContainer.Left)
			{
				deltaX = -Math.Abs(rectContainer.Left - rectToKeepInside.Left);
			}

			int deltaY = 0;
			if (rectToKeepInside.Top < rectContainer.Top)
			{
				deltaY = -Math.Abs(rectContainer.Top - rectToKeepInside.Top);
			}
			else if (rectToKeepInside.Bottom > rectContainer.Bottom)
			{
				deltaY = Math.Abs(rectToKeepInside.Bottom - rectContainer.Bottom);
			}

			return new Rectangle(
				rectToKeepInside.X - deltaX,
				rectToKeepInside.Y - deltaY,
				rectToKeepInside.Width,
				rectToKeepInside.Height);
		}











		/// <summary>
		/// From worldPosition + camera position -> screenPosition
		/// </summary>
		public Vector2 ToScreenPositionFromWorld(Vector2 worldPosition)
		{
			Vector2 screenPosition = Vector2.Transform(worldPosition, this.CameraMatrix);
			return screenPosition;
		}

		/// <summary>
		/// From hUDPosition + cameraMatrixHUD -> screenPosition
		/// </summary>
		public Vector2 ToScreenPositionFromHUD(Vector2 hUDPosition)
		{
			Vector2 screenPosition = Vector2.Transform(hUDPosition, this.CameraMatrixHUD);
			return screenPosition;
		}


		/// <summary>
		/// From screenPosition + cameraHUDMatrix -> HUDPosition 
		/// </summary>
		public Vector2 ToHUDPositionFromScreen(Vector2 screenPosition)
		{
			// The matrix is inverted on every call.
			Vector2 hUDPosition = Vector2.Transform(screenPosition, Matrix.Invert(CameraMatrixHUD));
			return hUDPosition;
		}

		/// <summary>
		/// From cameraPosition + worldPosition + cameraMatrixHUD -> destination in HUD for worldPosition 
		/// </summary>
		public Vector2 ToHUDPositionFromWorld(Vector2 worldPosition)
		{
			Vector2 screenPosition = ToScreenPositionFromWorld(worldPosition);
			Vector2 hUDPosition = Vector2.Transform(screenPosition, Matrix.Invert(CameraMatrixHUD));
			return hUDPosition;
		}


		/// <summary>
		/// When cameraHUD zoomed then set tap(distance) in screen to distance in HUD 
		/// </summary>
		public Vector2 ToHUDDistanceFromScreen(Vector2 screenDistance)
		{
			// Distances ignore translation, so only the HUD zoom is undone.
			Vector2 hUDDistance = screenDistance * (1 / Dashboard.MenuCameraZoom);
			return hUDDistance;
		}

		/// <summary>
		/// From cameraPosition + screenPosition -> worldPositions
		/// </summary>
		public Vector2 ToWorldPositionFromScreen(Vector2 screenPosition)
		{
			Vector2 worldPosition = Vector2.Transform(screenPosition, Matrix.Invert(CameraMatrix));
			return worldPosition;
		}

		/// <summary>
		/// From cameraPosition + worldPosition + cameraMatrix -> audioposition
		/// </summary>
		public float ToAudioPositionFromWorld(Vector2 worldPosition)
		{
			float screenX = ToScreenPositionFromWorld(worldPosition).X;
			// Maps screen X to a stereo pan, with the left edge at −1, the centre at 0 and the
			// right edge at +1. Off-screen sources are clamped to the nearest side.
			float audioPosition = (screenX / (GerbilPhysicsGame.ScreenX / 2)) - 1f;
			return MathHelper.Clamp(audioPosition, -1f, 1f);
		}

		public float ToAudioPositionFromHUD(Vector2 hUDPosition)
		{
			float screenX = ToScreenPositionFromHUD(hUDPosition).X;
			float audioPosition = (screenX / (GerbilPhysicsGame.ScreenX / 2)) - 1f;
			return MathHelper.Clamp(audioPosition, -1f, 1f);
		}


		/// <summary>
		/// Advise camera about to be used for menus. Call after menu close down and before Dashboard.isMenuMode = true;
		/// </summary>
		public void ConfigureForMenuUsage()
		{
			Configure(new CameraSetting()
			{
				isFrozen = true,
				isToMoveSmoothly = false,
			});
		}



		public void Configure(CameraSetting cameraSetting)
		{

			_isFrozen = cameraSetting.isFrozen;

			_isTutorialMode = cameraSetting.isTutorialMode;

			_screenSize = new Vector2(GerbilPhysicsGame.ScreenX, GerbilPhysicsGame.ScreenY);

			// Set Target Position 
			Vector2 theTargetPosition;
			// A zero vector means "use the default", so the world origin itself can never be
			// requested as a target.
			if (cameraSetting.targetPosition == Vector2.Zero) // use "default"
			{
				theTargetPosition = Dashboard.CameraDefaultPositionInWorldCoords; // <---- NEED THIS IN WORLD COORDS, WHEN NOT RELATIVE TO BODY
			}
			else
			{
				theTargetPosition = cameraSetting.targetPosition;
			}

			// Clamp TargetZoom, in some cases it would be zero and not be cleared up by auto correction during update
			float theTargetZoom;
			// Any zoom of 0.01 or less counts as unset and becomes 0.5.
			if (cameraSetting.targetZoom <= 0.01f)
			{
				theTargetZoom = 0.50f;
			}
			else
			{
				theTargetZoom = cameraSetting.targetZoom;
			}

			// Set Current Position of Camera
			Vector2 theCurrentPosition;
			float theCurrentZoom;
			// A zero current position or a near-zero current zoom keeps the camera's existing
			// value, so the camera can glide from where it is.
			if (cameraSetting.currentPosition == Vector2.Zero)
			{
				theCurrentPosition = _position;
			}
			else
			{
				theCurrentPosition = cameraSetting.currentPosition;
			}
			if (cameraSetting.currentZoom <= 0.01f)
			{
				theCurrentZoom = _zoom;
			}
			else
			{
				theCurrentZoom = cameraSetting.currentZoom;
			}

			_targetPosition = theTargetPosition;
			_targetZoom = theTargetZoom;
			_position = theCurrentPosition;
			_zoom = theCurrentZoom;


			// Instantaneous ?
			if (cameraSetting.isToMoveSmoothly == false)
			{
				_position = _targetPosition;
				_zoom = _targetZoom;
			}

			// Play Area
			if (cameraSetting.playArea == Rectangle.Empty)
			{
				_playArea = Dashboard.CameraDefaultPlayAreaInWorldCoords;
			}
			else
			{
				_playArea = cameraSetting.playArea;
			}

			// Calculate zoom setting to allow "scaled to fit" by using greater MinZoom factor
			// NOTE: after this point the default "_minZoom" is not used by any other function
			float percentageOfHighRes = (float)GerbilPhysicsGame.ScreenX / (float)_playArea.Width;
			float percentageOfLowRes = (float)GerbilPhysicsGame.ScreenY / (float)_playArea.Height;
			if (percentageOfHighRes> percentageOfLowRes)
			{
				_minZoom = percentageOfHighRes;
			}
			else
			{
				_minZoom = percentageOfLowRes;
			}

			// There are occasions (nobody knows why yet!) where _minZoom is a tiny wee bit to small to cover
			// the whole PlayArea and so it causes a scrolling. So add just a bit.
			_minZoom = _minZoom + 0.01f;

			//
			_minZoomDerivedFromPlayArea = _minZoom;

			// New formula calculation so maxZoom is always somewhat zoom-ed in relative to original base on 1080p screen
			_maxZoom = 0.90f * Dashboard.CameraZoomFactorRelativeToBaseline;
			if (_maxZoom < 0.90f) _maxZoom = 0.90f; // but never zoom farther in than original base on 1080p screen

		}


		private void CommandExecuteCamera(
				IDebugCommandHost host,
				string command,
				IList<string> arguments)
		{
			// Toggle
			if (arguments.Count == 0)
			{
				_debugCameraEnabled = !_debugCameraEnabled;
			}

			foreach (string curArg in arguments)
			{
				switch (curArg.ToLower())
				{
					case "on":
						_debugCameraEnabled = true;
						break;

					case "off":
						_debugCameraEnabled = false;
						break;

					default:
						break;
				}
			}

			string theString = string.Format("Camera debug is {0}", _debugCameraEnabled.ToStringOnOff());
			host.Echo(theString);
		}

		private void CommandExecuteCameraDump(
				IDebugCommandHost host,
				string command,
				IList<string> arguments)
		{
			string textString = GetCameraDebugInfoString();
			Logging.WriteLine(textString);

			string theMessage = "Camera debug info written to output window";
			host.Echo(theMessage);
		}

		private void CommandExecuteCameraClamp(
				IDebugCommandHost host,
				string command,
				IList<string> arguments)
		{
			// Toggle
			if (arguments.Count == 0)
			{
				_cameraClampEnabled = !_cameraClampEnabled;
			}

			foreach (string curArg in arguments)
			{
				switch (curArg.ToLower())
				{
					case "on":
						_cameraClampEnabled = true;
						break;

					case "off":
						_cameraClampEnabled = false;
						break;					

					default:
						break;
				}
			}

			string theString = string.Format("Camera clamp is {0}", _cameraClampEnabled.ToStringOnOff());
			host.Echo(theString);
		}


		private void CommandExecuteGesture(
				IDebugCommandHost host,
				string command,
				IList<string> arguments)
		{
			// Toggle
			if (arguments.Count == 0)
			{
				_debugGestureEnabled = !_debugGestureEnabled;
			}

			foreach (string curArg in arguments)
			{
				switch (curArg.ToLower())
				{
					case "on":
						_debugGestureEnabled = true;
						break;

					case "off":
						_debugGestureEnabled = false;
						break;

					default:
						break;
				}
			}

			// The simulator's touch blobs are shown and hidden together with the gesture overlay.
			MultitouchSimulator multitouchSimulator = (MultitouchSimulator)GerbilPhysicsGame.GameServices.GetService(typeof(MultitouchSimulator));
			multitouchSimulator.DrawBlobs = _debugGestureEnabled;
		}


		public void SetTutorialMode(bool isTutorialModeOn)
		{
			_isTutorialMode = isTutorialModeOn;
		}
	}
}
