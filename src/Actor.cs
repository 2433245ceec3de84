/*
 * Defines the abstract base for game objects that have a world position, an optional Farseer body
 * and optional sprite drawing. Construction records the screens and the physics world. The Load
 * overloads set the texture, origin, world scale and appearance controller. Each frame, Update
 * advances timers and controllers, and UpdateAfterPhysics copies the body pose back and applies
 * waypoint motion. Collision callbacks turn contact impulses into throttled sounds, a collision
 * direction and smoke, and raise a shared event when a failure block touches another actor.
 * Explosions gather bodies with a box query, confirm them with ray casts and apply distance-scaled
 * impulses, while the tomb-stone methods snapshot and restore pose, body and controller state.
 */
namespace GP
{
    using FarseerPhysics.Collision;
    using FarseerPhysics.Collision.Shapes;
    using FarseerPhysics.Common;
    using FarseerPhysics.Dynamics;
    using GP.Animations;
    using GP.Audio;
    using GP.Effects;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// The debugger shows each actor by its tag name. Every subclass must supply its own reaction
    /// to a strong bomb hit.
    /// </summary>
    [DebuggerDisplay("Tag: {_tagName}")]
    public abstract class Actor
    {
        /// <summary>
        /// The event is static, so one subscription hears failure-block collisions from every
        /// actor. It starts with an empty handler, so raising it needs no null check. OnCollision
        /// raises it with a null sender, so listeners learn the position and pan only from the
        /// arguments.
        /// </summary>
        public static event EventHandler<ActorCollisionEventArgs> EventFailureBlockCollision = (s, e) => { };

        /// <summary>
        /// These are the explosion working collections. CreateActor allocates them only when the
        /// actor is a Flora or a Bomb; otherwise they stay null.
        /// </summary>
        Dictionary<Fixture, List<Vector2>> _explodeesFPE;
        List<Actor> _broadphaseActorsAffected;
        Dictionary<Actor, Vector2> _narrowPhaseActorsAffected;
        /// <summary>
        /// Broad-phase candidates from the box query. The list can hold the same body once per
        /// overlapping fixture.
        /// </summary>
        List<Body> _broadphaseBodiesAffected;
        /// <summary>
        /// Bodies confirmed by ray cast or point test, keyed by body so each appears once. Each
        /// maps to the simulation-unit point where it was hit.
        /// </summary>
        Dictionary<Body, Vector2> _narrowPhaseBodiesAffected;

        /// <summary>
        /// World-unit position. For actors with a body it is refreshed from the body in
        /// UpdateAfterPhysics, and Draw passes it straight to the sprite batch.
        /// </summary>
        protected Vector2 _position;
        protected float _rotation;
        /// <summary>
        /// True exactly when a World was passed to the constructor.
        /// </summary>
        protected bool _supportsFarseerPhysics;
        protected Body _body;
        protected Shape _shape;
        protected Fixture _fixture;
        protected List<Fixture> _fixtureList;
        protected bool _isSilent;

        protected int handle;

        protected World _world;

        protected string _tagName;
        protected bool _runOnce;


        /// <summary>
        /// Counts down in Update only while positive, so it can end slightly below zero.
        /// </summary>
        protected float _timer;
        protected SoundItemID _soundItemID;
        /// <summary>
        /// Throttle for collision sounds. Update refills it to 0.5 seconds and sets the ready flag
        /// whenever it runs out; playing a sound clears the flag and refills it, so one actor's
        /// collision sounds are at least half a second apart.
        /// </summary>
        protected float _physicsAudioTimer;
        protected bool _physicsAudioReadyToPlay;

        protected bool _supportsDrawing;

        protected bool _usesSpriteSheet;
        protected Texture2D _texture;
        /// <summary>
        /// Source rectangle within the texture; null draws the whole texture. Draw replaces it from
        /// the sprite sheet while an animation is active.
        /// </summary>
        protected Rectangle? _rectangle;
        protected float _zOrder;

        protected bool _isVisible = true;

        CollisionDirection _collisionDirectionBacker;
        /// <summary>
        /// Set by OnAfterCollision from the dominant axis of the contact normal.
        /// </summary>
        protected CollisionDirection _collisionDirectionTrigger
        {
            get { return _collisionDirectionBacker; }
            set { _collisionDirectionBacker = value; }
        }

        protected bool _isWithoutMarker;
        protected Sprite _markerSprite;
        protected MarkerController _markerController;

        protected SpriteEffects _spriteEffects;

        protected Color _drawColor;
        protected Color _tintColor;

        /// <summary>
        /// Effective alpha. Draw recomputes it every frame from the fade it is given.
        /// </summary>
        protected float _fade;
        /// <summary>
        /// _scale is the appearance scale, which Draw takes from the appearance controller.
        /// _scaleWorld maps texture pixels to _dimensionWorld, and Draw multiplies the two.
        /// </summary>
        protected Vector2 _scale = Vector2.One;
        protected Vector2 _scaleWorld = Vector2.One;
        /// <summary>
        /// Size in world units requested by the dimension-taking Load overloads; it stays zero
        /// until one of them runs.
        /// </summary>
        protected Vector2 _dimensionWorld = Vector2.Zero;
        /// <summary>
        /// Total time since creation, summed in Update.
        /// </summary>
        protected float _lifeDuration;

        protected AnimationController _animationController;
        protected string _imageColorString;
        protected string _imageExpressionString;
        protected string _imageConfigString;
        /// <summary>
        /// Builds the sprite-sheet key as colour + expression + config. When the config's second
        /// character is 'x' (for example "3x1"), the config part is replaced by "1x1", so "3x1"
        /// yields the same key as "1x1". Substring needs a config of at least two characters.
        /// </summary>
        protected string _imageNameMain
        {
            get
            {
                if (_imageConfigString != null && _imageConfigString.Substring(1, 1) == "x")
                {
                    // if the image is not in the ideal/known format, override the config string with the basic one tile size 
                    return _imageColorString + _imageExpressionString + "1x1";
                }

                // Reached when the config is null or its second character is not 'x'. A null
                // config adds nothing to the concatenation.
                return _imageColorString + _imageExpressionString + _imageConfigString;
            }
        }
        public string ImageExpressionString
        {
            get { return _imageExpressionString; }
        }

        ExprState _expressionStateBacker;
        /// <summary>
        /// Seeded from Dashboard.DelayBetweenExpressionSets. OnAfterCollision resets it to zero on
        /// a noticeable impact.
        /// </summary>
        protected float _expressionSetTimer = Dashboard.DelayBetweenExpressionSets;
        public ExprState ExpressionState
        {
            get { return _expressionState; }
        }
        /// <summary>
        /// Setting a different value while an animation controller exists first hands the old
        /// state, new state, colour and config to the controller, and logs if debugging is on. The
        /// old value must still be in the backer at that point. Setting the same value, or any
        /// value without a controller, only stores it.
        /// </summary>
        protected ExprState _expressionState
        {
            get
            {
                return _expressionStateBacker;
            }
            set
            {
                if (_expressionStateBacker != value && _animationController != null)
                {
                    _animationController.Trigger(_expressionStateBacker, value, _imageColorString, _imageConfigString);
                    if (_screenManager.DebugAnimationEnabled)
                    {
                        Logging.WriteLine("(_exprState) Tag: {0}, CurrentImage: {1}, expression from {2} to {3}, animation found = {4}, anim framename {5}",
                            _tagName,
                            _imageNameMain,
                            _expressionStateBacker.ToString(),
                            value.ToString(),
                            _animationController.IsActive, _animationController.CurrentAnimationFrameImageName);
                    }
                }

                _expressionStateBacker = value;
            }
        }

        protected WaypointController _waypointController;
        /// <summary>
        /// Assigning a controller subscribes this actor's pause and unpause hooks to it, and
        /// Dispose unsubscribes from whichever controller is current then. Assigning null only
        /// clears the field.
        /// </summary>
        public WaypointController WaypointController
        {
            get
            {
                return _waypointController;
            }
            set
            {
                _waypointController = value;
                if (_waypointController != null)
                {
                    _waypointController.EventOnPathPaused += this.OnWaypointController_PathPaused;
                    _waypointController.EventOnPathUnpaused += this.OnWaypointController_PathUnpaused;
                }
            }
        }

        protected AppearanceType _appearanceType;
        protected AppearanceController _appearanceController;
        protected GameScreen _gameScreen;
        protected GameplayScreen _gameplayScreen;
        protected ScreenManager _screenManager;

        protected Vector2 _origin;

        protected bool _isActive;
        protected bool _isCullable;
        protected bool _isFailureBlock;
        protected bool _isIgnoredByThreshold;
        protected bool _isGameplayRelevant;
        protected bool _isWelded;
        protected bool _isSlingshot;
        protected int _pickupsCollectedTotal;

        /// <summary>
        /// Flying statistics, saved and restored with the tomb stone. OnCollision resets
        /// _flyingTime to zero whenever a contact begins.
        /// </summary>
        protected float _flyingMaximumSpeed;
        protected float _flyingMaximumTime;
        protected float _flyingTime;

        /// <summary>
        /// ApplyExplosionPhysics calls this on the actor owning a body whose falloff factor exceeds
        /// 0.7. The hit point is passed in world units.
        /// </summary>
        public abstract void OnHitByBombStrongly(Vector2 contactPoint);

        #region Profile Interface

        public Vector2 Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Camera-transformed copy of Position. Without a game screen it is Position unchanged; the
        /// HUD variant below behaves the same way.
        /// </summary>
        public Vector2 PositionScreen
        {
            get { return ToScreenPositionFromWorld(Position); }
        }

        public Vector2 PositionHUD
        {
            get { return ToHUDPositionFromWorld(Position); }
        }

        /// <summary>
        /// Returns value -1 .. +1 (left..right). Particular scaling needed! (tested experimentally)
        /// </summary>
        public float PositionPanForAudio
        {
            get
            {
                float xPos = ToScreenPositionFromWorld(Position).X;

                // Maps screen X linearly: 0 gives -1, half of GerbilPhysicsGame.ScreenX gives 0,
                // and the full width gives +1. Positions off screen are clamped into that range.
                float r = (xPos / (GerbilPhysicsGame.ScreenX / 2)) - 1.0f;

                return MathHelper.Clamp(r, -1, 1);
            }
        }

        public float Rotation
        {
            get { return _rotation; }
        }

        public bool SupportsFarseerPhysics
        {
            get { return _supportsFarseerPhysics; }
        }

        public Body Body
        {
            get { return _body; }
        }

        public Shape Shape
        {
            get { return _shape; }
        }

        public Fixture Fixture
        {
            get { return _fixture; }
        }

        public string TagName
        {
            get { return _tagName; }
        }

        public bool RunOnce
        {
            get { return _runOnce; }
            set { _runOnce = value; }
        }

        public float Timer
        {
            get { return _timer; }
            set { _timer = value; }
        }

        /// <summary>
        /// An auto-property with its own storage, separate from the _soundItemID field.
        /// </summary>
        public SoundItemID SoundItemID { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            // Showing or hiding also switches the appearance controller's active flag, when there
            // is one.
            set
            {
                _isVisible = value;
                if (_appearanceController != null)
                {
                    _appearanceController.IsActive = value;
                }
            }
        }

        public bool SupportsDrawing
        {
            get { return _supportsDrawing; }
        }

        public bool UsesSpriteSheet
        {
            get { return _usesSpriteSheet; }
        }

        public Vector2 Scale
        {
            get { return _scale; }
        }

        public float Fade
        {
            get { return _fade; }
        }

        public Vector2 Origin
        {
            get { return _origin; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// True only when an animation controller exists and reports itself active.
        /// </summary>
        public bool IsAnimating
        {
            get
            {
                if (_animationController == null)
                {
                    return false;
                }

                if (_animationController.IsActive)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsCullable
        {
            get { return _isCullable; }
            set { _isCullable = value; }
        }

        public bool IsFailureBlock
        {
            get { return _isFailureBlock; }
        }

        public bool IsIgnoredByThreshold
        {
            get { return _isIgnoredByThreshold; }
        }

        public bool IsGameplayRelevant
        {
            get { return _isGameplayRelevant; }
        }

        /// <summary>
        /// Disintegration needs a body that is neither static nor kinematic, is not welded, and is
        /// not ignored by threshold. An actor without a body never qualifies.
        /// </summary>
        public bool IsDisintegratable
        {
            get
            {
                if (_body != null)
                {
                    if (_body.IsStatic || _body.BodyType == BodyType.Kinematic)
                    {
                        return false;
                    }

                    if (_isWelded)
                    {
                        return false;
                    }

                    if (_isIgnoredByThreshold)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        public bool IsWelded
        {
            get { return _isWelded; }
            set { _isWelded = value; }
        }

        public bool IsSlingshot
        {
            get { return _isSlingshot; }
            set { _isSlingshot = value; }
        }

        public int PickupsCollectedTotal
        {
            get { return _pickupsCollectedTotal; }
            set { _pickupsCollectedTotal = value; }
        }

        #endregion
        #region Initialization


        /// <summary>
        /// Creates a new actor. 
        /// </summary>
        /// <param name="x">X-Coordinate in world-coordinates.</param>
        /// <param name="y">Y-Coordinate in world-coordinates.</param>			
        public Actor(string tagName, float x, float y, World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
        {
            // Both constructors delegate to CreateActor, so initialisation lives in one place.
            CreateActor(tagName, x, y, physicsSimulator, gameScreen, screenManager);
        }

        /// <summary>
        /// Creates a new actor. 
        /// </summary>
        /// <param name="position">Position in world-coordinates.</param>
        public Actor(string tagName, Vector2 position, World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
        {
            CreateActor(tagName, position.X, position.Y, physicsSimulator, gameScreen, screenManager);
        }

        /// <summary>
        /// Actual constructor code called by all overloads.  
        /// </summary>
        void CreateActor(string tagName, float x, float y, World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
        {
            // _gameplayScreen stays null unless the screen is a GameplayScreen. UpdateAfterCull
            // relies on this to count failure blocks only during gameplay.
            _gameScreen = gameScreen;
            _screenManager = screenManager;
            if (_gameScreen != null)
            {
                _gameplayScreen = _gameScreen as GameplayScreen;
            }

            _position = new Vector2(x, y);
            _world = physicsSimulator;
            // A null world marks the actor as not using physics, and UpdateAfterPhysics checks
            // this flag before reading the body.
            if (_world == null)
            {
                _supportsFarseerPhysics = false;
            }
            else
            {
                _supportsFarseerPhysics = true;
            }

            _tagName = tagName;

            // New actors start active and cullable.
            _isActive = true;
            _isCullable = true;

            // Only these two kinds get the collections that ApplyExplosionPhysics and its broad-
            // and narrow-phase helpers fill and read.
            if (this is Flora || this is Bomb)
            {
                _explodeesFPE = new Dictionary<Fixture, List<Vector2>>(8);
                _broadphaseActorsAffected = new List<Actor>(4);
                _narrowPhaseActorsAffected = new Dictionary<Actor, Vector2>(4);

                _broadphaseBodiesAffected = new List<Body>(4);
                _narrowPhaseBodiesAffected = new Dictionary<Body, Vector2>(4);
            }
        }

        /// <summary>
        /// Resets any appearance controller to none and keeps the previous texture when null is
        /// passed. The origin goes to the texture centre unless one is given, and with neither a
        /// texture nor an origin the old origin stays. Example: a 64x32 texture gets origin (32,
        /// 16).
        /// </summary>
        public virtual void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            _appearanceType = AppearanceType.None;
            _appearanceController = null;

            if (texture != null)
            {
                _texture = texture;
            }

            if (useThisNonCenterOrigin == null)
            {
                if (_texture != null)
                {
                    _origin = new Vector2(_texture.Width / 2f, _texture.Height / 2f);
                }
            }
            else
            {
                _origin = (Vector2)useThisNonCenterOrigin;
            }

            // Collision sounds stay blocked until Update has counted down this half second after
            // loading.
            _physicsAudioTimer = 0.5f;
            _physicsAudioReadyToPlay = false;
        }

        /// <summary>
        /// Example: a 64x64 world size with a 128x32 texture gives _scaleWorld (0.5, 2), while a
        /// sprite-sheet actor keeps (1, 1). The scale is computed after the base Load, from the
        /// dimensions of the texture argument.
        /// </summary>
        public virtual void Load(Vector2 dimensionWorld, Texture2D texture, Vector2? useThisNonCenterOrigin = null)
        {
            _dimensionWorld = dimensionWorld;
            Load(texture, useThisNonCenterOrigin);
            _scaleWorld = CalculateScaleWorld(_dimensionWorld, texture.Width, texture.Height);
        }

        /// <summary>
        /// Appearance overloads without an explicit time pass 0.8 as the appearance time.
        /// </summary>
        public void Load(Texture2D texture, Vector2? useThisNonCenterOrigin, AppearanceType appearanceType)
        {
            Load(texture, useThisNonCenterOrigin);
            SetupAppearanceController(appearanceType, 0.8f);
        }

        public void Load(Texture2D texture, AppearanceType appearance)
        {
            Load(texture, null, appearance);
        }

        /// <summary>
        /// Same order as the other dimension overloads: store the size, load, then derive the world
        /// scale.
        /// </summary>
        public void Load(Vector2 dimensionWorld, Texture2D texture, Vector2? useThisNonCenterOrigin, AppearanceType appearanceType)
        {
            _dimensionWorld = dimensionWorld;
            Load(texture, useThisNonCenterOrigin, appearanceType);
            _scaleWorld = CalculateScaleWorld(_dimensionWorld, texture.Width, texture.Height);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses the appearance time, which only the
        /// SimpleFade type uses.
        /// </summary>
        public void Load(Texture2D texture, Vector2? useThisNonCenterOrigin, AppearanceType appearanceType, float appearanceTime)
        {
            Load(texture, useThisNonCenterOrigin);
            SetupAppearanceController(appearanceType, appearanceTime);
        }

        public void Load(Vector2 dimensionWorld, Texture2D texture, Vector2? useThisNonCenterOrigin, AppearanceType appearanceType, float appearanceTime)
        {
            _dimensionWorld = dimensionWorld;
            Load(texture, useThisNonCenterOrigin, appearanceType, appearanceTime);
            _scaleWorld = CalculateScaleWorld(_dimensionWorld, texture.Width, texture.Height);
        }

        /// <summary>
        /// Divides the requested world size by the texture size on each axis. Sprite-sheet actors
        /// always get (1, 1).
        /// </summary>
        private Vector2 CalculateScaleWorld(Vector2 dimensionWorld, int textureWidth, int textureHeight)
        {
            Vector2 result = Vector2.One;
            if (!_usesSpriteSheet)
            {
                float newScaleX = dimensionWorld.X / textureWidth;
                float newScaleY = dimensionWorld.Y / textureHeight;
                result = new Vector2(newScaleX, newScaleY);
            }

            return result;
        }

        /// <summary>
        /// Pushes the fade into the appearance controller at once and stores it. Draw overwrites
        /// _fade on its next call from its own fade argument and the controller alpha.
        /// </summary>
        public void SetFade(float fade)
        {
            if (_appearanceController != null)
            {
                _appearanceController.SetFadeImmediately(fade);
            }

            _fade = fade;
        }

        /// <summary>
        /// Has no effect on actors without an appearance controller.
        /// </summary>
        public void SetMaxScale(float scale)
        {
            if (_appearanceController != null)
            {
                _appearanceController.SetMaxScale(scale);
            }
        }

        /// <summary>
        /// Builds a controller from the current _scale and loads it according to the type.
        /// SimpleFade takes the time and Bounce takes the screen manager's bounce curve. None
        /// discards the controller and returns before _appearanceType is assigned.
        /// </summary>
        protected void SetupAppearanceController(AppearanceType appearanceType, float appearanceTime)
        {
            _appearanceController = new AppearanceController(_scale);
            switch (appearanceType)
            {
                case AppearanceType.None:
                    _appearanceController = null;
                    return;
                case AppearanceType.SimpleFade:
                    _appearanceController.Load(appearanceTime);
                    break;
                case AppearanceType.Bounce:
                    _appearanceController.Load(_screenManager.CurveBounceWindow);
                    break;
            }

            _appearanceType = appearanceType;
        }

        #endregion
        #region Update and Draw

        /// <summary>
        /// Draws only the marker sprite, if there is one, and only for drawable actors.
        /// </summary>
        public virtual void DrawHUDElements(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (!_supportsDrawing)
            {
                return;
            }

            if (_markerSprite != null)
            {
                _markerSprite.Draw(elapsedTime, spriteBatch, spriteFont, fade);
            }
        }

        /// <summary>
        /// Multiplies the caller's fade by the appearance alpha; for example, fade 0.5 and alpha
        /// 0.4 give 0.2. That value scales white, or the tint colour for Flora, across all four
        /// colour channels.
        /// </summary>
        public virtual void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (!_supportsDrawing)
            {
                return;
            }

            if (_appearanceController != null)
            {
                // The controller's Scale replaces _scale every frame while a controller exists.
                _scale = _appearanceController.Scale;
                _fade = fade * _appearanceController.Alpha;
            }
            else
            {
                _fade = fade;
            }

            _drawColor = Color.White * _fade;
            if (this is Flora)
            {
                _drawColor = _tintColor * _fade;
            }

            // While an animation runs on a sprite-sheet actor, the source rectangle follows the
            // current frame's name; otherwise the last rectangle is kept.
            if (_usesSpriteSheet && _animationController != null && _animationController.IsActive)
            {
                _rectangle = _gameScreen.ScreenManager.SpriteSheetGlobal.SourceRectangle(_animationController.CurrentAnimationFrameImageName);
            }

            // The final scale is the appearance scale times the world scale, per axis; for
            // example, (1, 1) times (0.5, 2) draws at (0.5, 2).
            spriteBatch.Draw(_texture, _position, _rectangle, _drawColor, _rotation, _origin, _scale * _scaleWorld, _spriteEffects, _zOrder);
        }

        public virtual void Update(float elapsedTime)
        {
            // Advances life time, the countdown timer, the appearance, animation, waypoint and
            // marker controllers, and the collision-sound throttle, in that order.
            _lifeDuration += elapsedTime;

            // Example: with 0.01 left and a 0.016 step the timer ends at -0.006 and then stops
            // decreasing.
            if (_timer > 0.0f)
            {
                _timer -= elapsedTime;
            }

            if (_appearanceController != null)
            {
                _appearanceController.Update(elapsedTime);
            }

            if (_animationController != null)
            {
                _animationController.Update(elapsedTime);
            }

            if (_waypointController != null)
            {
                _waypointController.Update(elapsedTime);
            }

            if (_markerController != null)
            {
                _markerController.Update(elapsedTime);
            }

            // this prevents too quickly repeated playback of physics sounds
            _physicsAudioTimer -= elapsedTime;
            // Each time it runs out it refills and re-arms, so a sound becomes allowed every half
            // second even without collisions.
            if (_physicsAudioTimer < 0)
            {
                _physicsAudioTimer = 0.5f;
                _physicsAudioReadyToPlay = true;
            }
        }

        #endregion
        #region Marker Interface
        #endregion
        #region Tomb Stone Interface

        /// <summary>
        /// Captures the tag, pose, body state, pickup and flying figures, plus controller states
        /// when those controllers exist. The body fields are left unset when there is no body.
        /// </summary>
        public virtual ActorTombStoneState GetTombStoneState()
        {
            ActorTombStoneState result = new ActorTombStoneState();

            result.TagName = _tagName;
            result.Position = _position;
            result.Rotation = _rotation;
            if (Body != null)
            {
                result.BodyEnabled = Body.Enabled;
                result.BodyPosition = Body.Position;
                result.BodyRotation = Body.Rotation;
                result.BodyLinearVelocity = Body.LinearVelocity;
                result.BodyAngularVelocity = Body.AngularVelocity;
            }

            result.PickupsCollectedTotal = _pickupsCollectedTotal;
            result.FlyingMaximumSpeed = _flyingMaximumSpeed;
            result.FlyingMaximumTime = _flyingMaximumTime;

            if (_appearanceController != null)
            {
                result.AppearanceControllerState = _appearanceController.GetTombStoneState();
            }

            if (_waypointController != null)
            {
                result.WaypointControllerState = _waypointController.GetTombStoneState();
            }

            return result;
        }

        /// <summary>
        /// Restores the same fields except TagName. Controller states are applied only to
        /// controllers this actor already has, so controllers must be set up before restoring.
        /// </summary>
        public virtual void SetTombStoneState(ActorTombStoneState atss)
        {
            _position = atss.Position;
            _rotation = atss.Rotation;
            if (Body != null)
            {
                Body.Enabled = atss.BodyEnabled;
                Body.Position = atss.BodyPosition;
                Body.Rotation = atss.BodyRotation;
                Body.LinearVelocity = atss.BodyLinearVelocity;
                Body.AngularVelocity = atss.BodyAngularVelocity;
            }

            _pickupsCollectedTotal = atss.PickupsCollectedTotal;
            _flyingMaximumSpeed = atss.FlyingMaximumSpeed;
            _flyingMaximumTime = atss.FlyingMaximumTime;

            if (_appearanceController != null)
            {
                _appearanceController.SetTombStoneState(atss.AppearanceControllerState);
            }

            if (_waypointController != null)
            {
                _waypointController.SetTombStoneState(atss.WaypointControllerState);
            }
        }

        /// <summary>
        /// Order matters: the expression string must be set from the current expression state
        /// before _imageNameMain is read for the rectangle. The texture becomes the shared global
        /// sprite sheet.
        /// </summary>
        protected void SetExpressionDefaultImage()
        {
            _imageExpressionString = _expressionState.ToTextureString();
            _texture = _gameScreen.ScreenManager.SpriteSheetGlobal.Texture;
            _rectangle = _gameScreen.ScreenManager.SpriteSheetGlobal.SourceRectangle(_imageNameMain);
        }

        #endregion

        /// <summary>
        /// Copies the body's pose, converted from simulation to world units, into _position and
        /// _rotation, then lets a waypoint controller steer. Without a body the actor is placed at
        /// the waypoint position. A kinematic body gets a velocity of direction times speed and
        /// reports its own position plus offset back to the controller. Any other body is moved
        /// directly to the waypoint position plus offset.
        /// </summary>
        public virtual void UpdateAfterPhysics(float elapsedTime)
        {
            if (SupportsFarseerPhysics && _body != null)
            {
                _position = ConvertUnits.ToWorldUnits(_body.Position);
                _rotation = _body.Rotation;
            }

            if (_waypointController != null)
            {
                if (_body == null)
                {
                    _position = _waypointController.Position;
                }
                else if (_body.BodyType == BodyType.Kinematic)
                {
                    _body.LinearVelocity = ConvertUnits.ToSimUnits(_waypointController.Direction * _waypointController.Speed);
                    _waypointController.SetPosition(ConvertUnits.ToWorldUnits(_body.Position) + _waypointController.Offset);
                }
                else
                {
                    // This move happens after _position was copied, so _position shows the body's
                    // earlier pose until the next call.
                    _body.Position = ConvertUnits.ToSimUnits(_waypointController.Position + _waypointController.Offset);
                }
            }
        }

        /// <summary>
        /// Detaches the waypoint hooks and collision handlers before removing the body from the
        /// world. The fixture and body are then nulled, so a second call skips them; the fixture
        /// list is emptied but kept.
        /// </summary>
        public virtual void Dispose()
        {
            if (_waypointController != null)
            {
                _waypointController.EventOnPathPaused -= this.OnWaypointController_PathPaused;
                _waypointController.EventOnPathUnpaused -= this.OnWaypointController_PathUnpaused;
            }

            if (_fixture != null)
            {
                // Removal is attempted only when a handler is attached; the fixture list below is
                // treated the same way.
                if (_fixture.OnCollision != null)
                {
                    _fixture.OnCollision -= OnCollision;
                }

                if (_fixture.AfterCollision != null)
                {
                    _fixture.AfterCollision -= OnAfterCollision;
                }

                _fixture = null;
            }
            if (_fixtureList != null)
            {
                foreach (Fixture nextFixture in _fixtureList)
                {
                    if (nextFixture.OnCollision != null)
                    {
                        nextFixture.OnCollision -= OnCollision;
                    }

                    if (nextFixture.AfterCollision != null)
                    {
                        nextFixture.AfterCollision -= OnAfterCollision;
                    }
                }
                _fixtureList.Clear();
            }

            if (_body != null)
            {
                _world.RemoveBody(_body);
                _body = null;
            }

        }

        /// <summary>
        /// A static predicate, usable for example with List.RemoveAll to drop inactive actors.
        /// </summary>
        public static bool IsInactive(Actor actor)
        {
            if (actor.IsActive)
            {
                return false;
            }

            return true;
        }

        #region Event Handlers

        /// <summary>
        /// Uses the contact's normal impulses three ways: a throttled collision sound, a collision
        /// direction for expressions, and a smoke puff for very hard hits.
        /// </summary>
        protected virtual void OnAfterCollision(Fixture self, Fixture other, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // get speed of both us and THEM
            float selfSpeed = Body.LinearVelocity.Length();
            float otherSpeed = other.Body.LinearVelocity.Length();

            // if both of us are stationary, don't worry about collision sounds
            if (selfSpeed < 0.5f && otherSpeed < 0.5f)
            {
                return;
            }

            // contact strength is the largest normal impulse of the manifold points
            float strength = 0.0f;
            // Example: manifold impulses of 0.9 and 2.3 give a strength of 2.3.
            for (int i = 0; i < contact.Manifold.PointCount; i++)
            {
                strength = Math.Max(strength, contact.Manifold.Points[i].NormalImpulse);
            }

            // determine what sort of collision the UserData belongs to
            Actor actor = other.Body.UserData as Actor;

            // use strength to determine type of collision sound and play it
            if (strength > 0.75f && _physicsAudioReadyToPlay && !_isSilent)
            {
                    SoundItemID soundItemID;
                // Example: 2.3 picks the medium sound and 5 picks the strong one; 0.75 or less
                // plays nothing at all.
                if (strength > 4.0f)
                {
                    soundItemID = SoundItemID.CollisionStrong;
                }
                else if (strength > 1.5f)
                {
                    soundItemID = SoundItemID.CollisionMedium;
                }
                else
                {
                    soundItemID = SoundItemID.CollisionWeak;
                }

                // Strength is clamped to 10..20 and divided by 30, so the volume always lies
                // between about 0.33 and 0.67. Every strength up to 10 gives 0.33.
                float volume = MathHelper.Clamp(strength, 10.0f, 20.0f);
                volume /= 30.0f;

                _screenManager.AudioManager.PlaySound(soundItemID, volume, 0.0f, PositionPanForAudio);

                // Playing closes the throttle, and Update re-arms it after half a second.
                _physicsAudioTimer = 0.5f;
                _physicsAudioReadyToPlay = false;

                if (_screenManager.DebugAudioEnabled && _screenManager.AudioManager.IsSoundIDRelevantForDebug(soundItemID))
                {
                    string s;
                    // The other body's tag goes into the log only when its UserData is an Actor.
                    if (actor == null)
                    {
                        s = "Tag name not known";
                    }
                    else
                    {
                        s = actor.TagName;
                    }
                    Logging.WriteLine(
                        "Actor sound played; {0} collided with {1}; sound {3}; self speed {4}; other speed {5}; impulse {2}",
                        _tagName, 
                        s,
                        strength.ToString("0.00"),
                        soundItemID,
                        selfSpeed,
                        otherSpeed);
                }
            }

            // affect flora emotes plus show sparks if very strong collision
            if (_animationController != null)
            {
                // This threshold is lower than the one for sound, and this branch ignores the
                // audio throttle and the silence flag.
                if (strength > 0.2f)
                {
                    // The dominant component of the local normal picks the direction; for example,
                    // (0.3, -0.9) is mostly vertical and negative, so it gives Up. Ties go to the
                    // vertical axis.
                    Vector2 v = contact.Manifold.LocalNormal;
                    if (Math.Abs(v.X) > Math.Abs(v.Y))
                    {
                        if (v.X > 0.0f)
                        {
                            _collisionDirectionTrigger = CollisionDirection.Right;
                        }
                        else
                        {
                            _collisionDirectionTrigger = CollisionDirection.Left;
                        }
                    }
                    else
                    {
                        if (v.Y > 0.0f)
                        {
                            _collisionDirectionTrigger = CollisionDirection.Down;
                        }
                        else
                        {
                            _collisionDirectionTrigger = CollisionDirection.Up;
                        }
                    }
                    // Every qualifying impact restarts the expression delay timer at zero.
                    _expressionSetTimer = 0.0f;

                    if (_screenManager.DebugAnimationEnabled)
                    {
                        Logging.WriteLine("");
                        Logging.WriteLine("(OnAfterCollision) Collision viewed from {0}, with {1}, {2} point collision manifold type {3}", 
                            _tagName, 
                            actor != null ? actor._tagName : "Tag name not known", 
                            contact.Manifold.PointCount, 
                            contact.Manifold.Type);
                        Logging.WriteLine("   Max Impulse:{0} selfspeed:{1}, otherspeed:{2}, LocalNormal:{3}, LocalPoint:{4}", 
                            strength.ToString("0.00"), 
                            selfSpeed.ToString("0.00"), 
                            otherSpeed.ToString("0.00"), 
                            contact.Manifold.LocalNormal, 
                            contact.Manifold.LocalPoint);
                        Logging.WriteLine("   Rotation: rad {0} deg {1}, Resulting collision direction: {2}", 
                            _body.Rotation.ToString("0.00"), 
                            ((ExtensionMethods.WrapAngle(_body.Rotation) * 180.0f) 
                            /(float)Math.PI).ToString("0.00"), 
                            _collisionDirectionTrigger);
                        for (int i = 0; i < contact.Manifold.PointCount; i++)
                        {
                            Logging.WriteLine("      Manifold.Points.LocalPoint:{0} id:{1}", contact.Manifold.Points[i].LocalPoint, contact.Manifold.Points[i].Id.Key);
                        }
                    }
                }
            }

            // Smoke needs both a strength above 4, the same bar as the strong sound, and this
            // actor moving faster than 1.3.
            if (strength > 4.0f)
            {
                if (selfSpeed > 1.3f)
                {
                    // note: if it doesn't find a world manifold the first two dimensions 
                    // of "points" array will be zero this is "normal"
                    FixedArray2<Vector2> points;
                    Vector2 normal;
                    contact.GetWorldManifold(out normal, out points);

                    // find a world point which was definitely generated (i.e. not vector zero)
                    Vector2 collisionPoint = Vector2.Zero;
                    // The first non-zero point is used. When both points are zero, no smoke is
                    // made.
                    if (points[0] != Vector2.Zero)
                    {
                        collisionPoint = points[0];
                    }
                    else
                    {
                        collisionPoint = points[1];
                    }

                    if (collisionPoint != Vector2.Zero)
                    {
                        Vector2 collisionPointPixel = ConvertUnits.ToWorldUnits(collisionPoint);

                        ParticleEffectType type = ParticleEffectType.SmokePuff_03;
                        _screenManager.EffectsManager.CreateParticleEffect(type, collisionPointPixel);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when a contact begins and clears the flying time. If this actor is a failure block
        /// with a dynamic body touching an actor that is not a failure block, it raises the shared
        /// failure event with this actor's position and pan. Bodies whose UserData is not an Actor
        /// are ignored, and returning true keeps the contact so the collision is still resolved.
        /// </summary>
        protected virtual bool OnCollision(Fixture self, Fixture other, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            _flyingTime = 0.0f;

            Actor otherActor = other.Body.UserData as Actor;

            if (otherActor != null)
            {
                bool otherIsFailureBlock = otherActor.IsFailureBlock;
                if (_isFailureBlock && !otherIsFailureBlock)
                {
                    if (_body != null)
                    {
                        if (_body.BodyType == BodyType.Dynamic)
                        {
                            // this source gerbil has hit a non-gerbil kill the gerbil!
                            ActorCollisionEventArgs args = new ActorCollisionEventArgs();
                            args.Position = Position;
                            args.PositionPanForAudio = PositionPanForAudio;
                            EventFailureBlockCollision(null, args);
                        }
                    }
                }
            }

            return true;
        }

        #region Broad and narrow Phase Physics

        /// <summary>
        /// Converts the blast to simulation units and collects candidate bodies with a box query.
        /// It confirms them with ray casts, then pushes each confirmed body away from the centre
        /// with an impulse scaled by distance.
        /// </summary>
        protected void ApplyExplosionPhysics(
            Vector2 explosionPositionWorldUnits,
            float radiusWorldUnits,
            float fullForce)
        {
            Vector2 explosionPositionSimUnits = ConvertUnits.ToSimUnits(explosionPositionWorldUnits);

            float radiusSimUnits = ConvertUnits.ToSimUnits(radiusWorldUnits);

            if (_screenManager.DebugPhysicsEnabled)
            {
                Logging.WriteLine("Explosion has happened: pos {0}; radius {1}; simPos {2}; simRadius {3}; fullforce {4}", explosionPositionWorldUnits, radiusWorldUnits, explosionPositionSimUnits, radiusSimUnits, fullForce);
            }

            // Order matters: the narrow phase reads the list that the broad phase has just filled.
            GetAllBodiesThatCouldBeHit(explosionPositionSimUnits, radiusSimUnits);
            GetAllBodiesThatActuallyWereHit(explosionPositionSimUnits);


            foreach (KeyValuePair<Body, Vector2> kvp in _narrowPhaseBodiesAffected)
            {
                Body nextBody = kvp.Key;
                string s = GetBodyTag(nextBody);
                // Bodies with neither an actor nor a string tag are skipped with a warning.
                if (s == null)
                {
                    Logging.WriteLine("WARNING: Explosion hit a body that has no ID (body.UserData is not an actor and not a string)");
                    continue;
                }

                // The comparison is by tag, so any body sharing this actor's tag is spared too.
                if (s == _tagName)
                {
                    // do not apply force to self
                    continue;
                }

                // A body centred exactly on the blast gives a zero vector, and normalising it
                // produces NaN. That case ends the whole method, so bodies later in the dictionary
                // get no impulse.
                Vector2 forceVector = Vector2.Subtract(nextBody.Position, explosionPositionSimUnits);
                forceVector.Normalize();
                Vector2 fullforceVector = Vector2.Multiply(forceVector, fullForce);
                if (float.IsNaN(fullforceVector.Length()))
                {
                    Logging.WriteLine("ERROR: Actor.ApplyExplosion has fullforceVector NaN, skipping this explosion");
                    return;
                }

                Vector2 nextBodyHitPoint = kvp.Value;
                // Distance is measured to the recorded hit point, not to the body centre.
                float distance = Vector2.Distance(explosionPositionSimUnits, nextBodyHitPoint);

                if (distance > radiusSimUnits)
                {
                    if (_screenManager.DebugPhysicsEnabled)
                    {
                        Logging.WriteLine("PHYSICS: Explosion skipped for body {0} as it is too far away", s);
                    }
                    continue;  // sometimes Raycast hit wild bodies outside hit radius
                }

                // Linear falloff: with radius 2 and distance 0.5 the factor is 0.75, and at 1.8 it
                // is 0.1, which is raised to the 0.2 floor. The 0.87 ceiling caps even a hit at
                // the very centre.
                float factor = (radiusSimUnits - distance) / radiusSimUnits;
                // Bodies whose tag starts with "Chain" always get this fixed small factor,
                // whatever their distance.
                if (s.StartsWith("Chain"))
                {
                    factor = 0.035f; // we don't want to sling the chains..
                }
                else
                {
                    factor = MathHelper.Clamp(factor, 0.2f, 0.87f);
                }
                
                Vector2 adjforceVector = fullforceVector * factor;

                // Only factors above 0.7, that is distances under 30% of the radius, also notify
                // the target actor, with the hit point converted to world units.
                if (factor > 0.7f)
                {
                    // if close to circle blast epicenter so high impact, both applies bomb effect+impulse force
                    Actor targetActor = nextBody.UserData as Actor;
                    if (targetActor != null)
                    {
                        Vector2 nextBodyHitPointPixel = ConvertUnits.ToWorldUnits(nextBodyHitPoint);
                        targetActor.OnHitByBombStrongly(nextBodyHitPointPixel);
                    }
                }

                // The impulse is applied at the body's centre of mass, so it adds no spin.
                nextBody.ApplyLinearImpulse(ref adjforceVector);

                if (_screenManager.DebugPhysicsEnabled)
                {
                    Logging.WriteLine("PHYSICS: Explosion applied to body {0} at {1}% strength; fullforce {2}; adjforce {3}; adjFactor {4}",
                        s,
                        ((adjforceVector.Length() * 100.0f) / fullforceVector.Length()).ToString("0"),
                        fullforceVector.Length().ToString("0"),
                        adjforceVector.Length().ToString("0"),
                        factor
                        );
                }

            }


        }

        /// <summary>
        /// An Actor in UserData gives its tag, and a string UserData is the tag itself. Anything
        /// else, or a null body, gives null.
        /// </summary>
        public static string GetBodyTag(Body body)
        {
            if (body == null)
            {
                return null;
            }

            Actor actor = body.UserData as Actor;
            if (actor != null)
            {
                return actor.TagName;
            }

            string s = body.UserData as string;
            if (s != null)
            {
                return s;
            }

            return null;
        }

        /// <summary>
        /// Narrow phase: casts a ray from the blast to each candidate's centre and records where it
        /// reaches that body. The dictionary indexer keeps one entry per body even when the
        /// candidate list repeats it.
        /// </summary>
        void GetAllBodiesThatActuallyWereHit(Vector2 explosionPositionSimUnits)
        {
            _narrowPhaseBodiesAffected.Clear();

            foreach (Body bodyToMeasureDistanceTo in _broadphaseBodiesAffected)
            {
                Vector2 point2 = bodyToMeasureDistanceTo.Position;

                // The callback returns -1 for fixtures of other bodies, so they neither stop nor
                // shorten the ray. It returns 0 to end the cast at the first report from the
                // target.
                _world.RayCast((f, p, n, fr) =>
                {
                    Body b = f.Body;
                    if (b != null)
                    {
                        if (b == bodyToMeasureDistanceTo)
                        {
                            // we got him.. 
                            if (_screenManager.DebugPhysicsEnabled)
                            {
                                Logging.WriteLine("Hit body {0} at point {1}", b, p);
                            }

                            _narrowPhaseBodiesAffected[b] = p;

                            return 0.0f; // return 0 to terminate the raycast as soon as we get a hit
                        }
                        return -1.0f;
                    }
                    return -1.0f;
                }, explosionPositionSimUnits, point2);
            }

            // adds only if explosion position inside fixture
            Fixture fixtureHit = _world.TestPoint(explosionPositionSimUnits);
            if (fixtureHit != null)
            {
                Body b = fixtureHit.Body;
                if (b != null)
                {
                    // A body containing the blast point is recorded at the blast point itself,
                    // replacing any ray-cast point. Its distance is then zero, so its factor hits
                    // the 0.87 cap.
                    _narrowPhaseBodiesAffected[b] = explosionPositionSimUnits;
                }
            }
        }

        /// <summary>
        /// Broad phase: collects every non-static, non-kinematic body with a fixture overlapping a
        /// square of side 2 * radius centred on the blast. lowerLeft is the box's minimum corner
        /// and lowerRight its maximum corner.
        /// </summary>
        void GetAllBodiesThatCouldBeHit(Vector2 explosionPosition, float radius)
        {
            Vector2 lowerLeft = Vector2.Subtract(explosionPosition, new Vector2(radius, radius));
            Vector2 lowerRight = Vector2.Add(explosionPosition, new Vector2(radius, radius));
            AABB circleAABB = new AABB(lowerLeft, lowerRight);

            _broadphaseBodiesAffected.Clear();
            _world.QueryAABB((fixture) => {

                // Returning true in both branches keeps the query going; skipped bodies are simply
                // not added.
                if (fixture.Body.IsStatic || fixture.Body.BodyType == BodyType.Kinematic)
                {
                    return true;
                }

                // A body with several fixtures in the box is added once per fixture.
                _broadphaseBodiesAffected.Add(fixture.Body);
                return true;
            }
            , ref circleAABB);
        }

        #endregion

        /// <summary>
        /// Empty hooks for subclasses. They fire through the subscriptions made in the
        /// WaypointController setter.
        /// </summary>
        protected virtual void OnWaypointController_PathPaused(object sender, EventArgs e)
        {
        }

        protected virtual void OnWaypointController_PathUnpaused(object sender, EventArgs e)
        {
        }

        #endregion
        #region stuff inherited by many actors

        /// <summary>
        /// All four conversions defer to the screen's camera, and return the input unchanged when
        /// the actor has no game screen.
        /// </summary>
        public Vector2 ToScreenPositionFromWorld(Vector2 worldPosition)
        {
            if (_gameScreen == null)
            {
                return worldPosition;
            }

            return _gameScreen.Camera.ToScreenPositionFromWorld(worldPosition);
        }

        public Vector2 ToHUDPositionFromWorld(Vector2 worldPosition)
        {
            if (_gameScreen == null)
            {
                return worldPosition;
            }

            return _gameScreen.Camera.ToHUDPositionFromWorld(worldPosition);
        }

        public Vector2 ToHUDPositionFromScreen(Vector2 screenPosition)
        {
            if (_gameScreen == null)
            {
                return screenPosition;
            }

            return _gameScreen.Camera.ToHUDPositionFromScreen(screenPosition);
        }

        public Vector2 ToWorldPositionFromScreen(Vector2 screenPosition)
        {
            if (_gameScreen == null)
            {
                return screenPosition;
            }

            return _gameScreen.Camera.ToWorldPositionFromScreen(screenPosition);
        }
        #endregion

        /// <summary>
        /// Appends one origin per tile: the rectangle centre minus the nudge, shifted along the
        /// long axis. With tile size T, "2x1" gives X shifts of +T/2 and -T/2, and "3x1" gives 0,
        /// +T and -T; "1x2" and "1x3" do the same in Y. Any other or null config adds only the
        /// centre, and the nudge is a copy, so the caller's vector is unchanged.
        /// </summary>
        public static void AddToOriginList(List<Vector2> originList, string imageConfigString, Rectangle rect, Vector2 offsetToNudge)
        {
            if (imageConfigString != null)
            {
                switch (imageConfigString)
                {
                    case "1x1":
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        return;
                    case "2x1":
                        offsetToNudge.X -= ArtConstants.TileSizePixels / 2;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.X += ArtConstants.TileSizePixels;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        return;
                    case "3x1":
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.X -= ArtConstants.TileSizePixels;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.X += ArtConstants.TileSizePixels * 2;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        return;
                    case "1x2":
                        offsetToNudge.Y -= ArtConstants.TileSizePixels / 2;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.Y += ArtConstants.TileSizePixels;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        return;
                    case "1x3":
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.Y -= ArtConstants.TileSizePixels;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        offsetToNudge.Y += ArtConstants.TileSizePixels * 2;
                        originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
                        return;
                }
            }

            originList.Add(new Vector2(rect.Width / 2.0f, rect.Height / 2.0f) - offsetToNudge);
        }

        /// <summary>
        /// Runs the side effects of a culled actor. A gameplay-relevant Block applies its score
        /// with false, and a visible marker pops with sparks and a sound at the marker's position.
        /// </summary>
        public void UpdateAfterCull()
        {
            if (_isGameplayRelevant)
            {
                Block block = this as Block;
                if (block != null)
                {
                    block.ApplyScore(false);
                }
            }

            if (_markerSprite != null)
            {
                if (_markerSprite.IsVisible)
                {
                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.ScoreSparks_NoCamera_02, _markerSprite.Position);
                    _screenManager.AudioManager.PlaySound(SoundItemID.BlockMarkerPop, 1.0f, 0.0f, _markerSprite.PositionPanForAudio);
                }
            }

            // A failure block removed while the level is playing adds one to the popped count;
            // outside gameplay, or after play has ended, nothing is counted.
            if (_isFailureBlock && _gameplayScreen != null && _gameplayScreen.LevelStatus == LevelStatus.Playing)
            {
                _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.RedGerbilsPoppedCount, 1);
            }
        }
    }
}
