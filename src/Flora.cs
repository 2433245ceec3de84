/*
 * Implements a static, breakable decoration actor such as a watermelon, pumpkin, skull, chest,
 * penguin, toad or nose. The constructor sizes a static Farseer rectangle for the type and scale
 * and subscribes to its collisions. Load switches the two penguin types to sprite sheet animation.
 * A contact from a gameplay-relevant actor, or any contact for a toad, detonates it: this applies
 * explosion physics with the force given at construction, a one-time combo-scaled score,
 * type-specific particles and the explosion sound. Penguins on waypoints turn to face their
 * direction of travel and switch between idle and moving expressions.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

using GP.Animations;
using GP.GeometryUtility;
using GP.Helpers;

namespace GP
{
    public class Flora : Actor
    {
        /// <summary>
        /// Base points; ApplyScore scales this value in place by the combo counter when it scores.
        /// </summary>
        protected int _score = 5;

        private FloraType _floraType;

        private float _bombExplosionForce;
        /// <summary>
        /// Guards ApplyScore so that a flora scores at most once.
        /// </summary>
        protected bool _hasScored;

        /// <summary>
        /// Offset from the given point to the collision box, in unscaled pixels; it is added to the
        /// position scaled and to the origin unscaled.
        /// </summary>
        private Vector2 _positionAdjustment = Vector2.Zero;

        public Flora(string tag, float x, float y, FloraType floraType, float bombExplosionForce, float scale, float rotation, Color col,
            FarseerPhysics.Dynamics.World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
            : base(tag, x, y, physicsSimulator, gameScreen, screenManager)
        {
            _supportsDrawing = true;

            _isFailureBlock = false;
            // Marked as ignored by the threshold and not gameplay relevant; OnCollision here only
            // reacts to other actors that are gameplay relevant.
            _isIgnoredByThreshold = true;
            _isGameplayRelevant = false;

            _floraType = floraType;
            _bombExplosionForce = bombExplosionForce;

            _scale = new Vector2(scale, scale);
            _tintColor = col;

            float width = 0.0f;
            float height = 0.0f;

            // Sizes are in unscaled pixels: a pumpkin at scale 0.5 gets a 45 by 34 box, and its
            // position moves by (0, 2.5). Types not listed keep a zero-size box and no offset.
            switch (floraType)
            {
                case FloraType.Watermelon:
                    width = 66.0f;
                    height = 62.0f;
                    _positionAdjustment = new Vector2(-10.0f, 3.0f);
                    break;
                case FloraType.Pumpkin:
                    width = 90.0f;
                    height = 68.0f;
                    _positionAdjustment = new Vector2(0.0f, 5.0f);
                    break;
                case FloraType.Skull:
                    width = 54.0f;
                    height = 50.0f;
                    _positionAdjustment = new Vector2(0.0f, 4.0f);
                    break;
                case FloraType.Chest:
                    width = 120.0f;
                    height = 50.0f;
                    _positionAdjustment = new Vector2(7.0f, 27.0f);
                    break;
                case FloraType.Penguin:
                    width = 89.0f;
                    height = 95.0f;
                    _positionAdjustment = new Vector2(3.0f, 4.0f);
                    break;
                case FloraType.FlyingPenguin:
                    width = 80.0f;
                    height = 120.0f;
                    _positionAdjustment = new Vector2(0.0f, 4.0f);
                    break;
                case FloraType.Toad:
                    width = 83.0f;
                    height = 136.0f;
                    _positionAdjustment = new Vector2(0.0f, 4.0f);
                    break;
                case FloraType.Nose:
                    width = 30.0f;
                    height = 80.0f;
                    _positionAdjustment = new Vector2(0.0f, 4.0f);
                    break;
            }
            width *= scale;
            height *= scale;
            this._position += _positionAdjustment * scale;

            // This actor is passed to the body, matching the UserData lookup that OnCollision does
            // on the other body.
            _body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(_position), this);
            // The body is static, and the sprite rotation is kept equal to the body's rotation for
            // drawing.
            _body.Rotation = rotation;
            _rotation = rotation;
            _body.IsStatic = true;
            _body.BodyType = BodyType.Static;

            float density = 1.111f;
            // CreateRectangle takes half extents, so the width and height are halved and converted
            // to simulation units.
            Vertices rectangleVertices = PolygonTools.CreateRectangle(ConvertUnits.ToSimUnits(width / 2.0f),
                                                                      ConvertUnits.ToSimUnits(height / 2.0f));
            _shape = new PolygonShape(rectangleVertices, density);

            _fixture = _body.CreateFixture(_shape);
            _fixture.OnCollision += OnCollision;
        }

        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            // The base load runs first; the two penguin types then replace its texture, rectangle
            // and origin with sprite sheet values.
            base.Load(texture, null);

            _usesSpriteSheet = false;
            switch (_floraType)
            {
                case FloraType.Penguin:
                    _usesSpriteSheet = true;
                    _expressionState = ExprState.FloraPenguinIdle;
                    _animationController = new AnimationController(_screenManager.AnimationRepository);
                    _imageColorString = null;
                    _imageExpressionString = _expressionState.ToTextureString();
                    _imageConfigString = null;
                    _texture = _screenManager.SpriteSheetGlobal.Texture;
                    _rectangle = _screenManager.SpriteSheetGlobal.SourceRectangle(_imageNameMain);
                    Rectangle rectPenguin = _rectangle.Value;
                    // The origin is placed at the middle of the sprite sheet frame.
                    _origin = new Vector2(rectPenguin.Width / 2.0f, rectPenguin.Height / 2.0f);
                    break;
                case FloraType.FlyingPenguin:
                    _usesSpriteSheet = true;
                    _expressionState = ExprState.FloraHeavenPenguinIdle;
                    _animationController = new AnimationController(_screenManager.AnimationRepository);
                    _imageColorString = null;
                    _imageExpressionString = _expressionState.ToTextureString();
                    _imageConfigString = null;
                    _texture = _screenManager.SpriteSheetGlobal.Texture;
                    _rectangle = _screenManager.SpriteSheetGlobal.SourceRectangle(_imageNameMain);
                    Rectangle rectHPenguin = _rectangle.Value;
                    _origin = new Vector2(rectHPenguin.Width / 2.0f, rectHPenguin.Height / 2.0f);
                    break;
            }

            // Every type gets the same offset that the constructor added to the position, here
            // unscaled in texture space.
            _origin += _positionAdjustment;
        }

        protected override void OnWaypointController_PathPaused(object sender, EventArgs e)
        {
            // Only penguins react to path pauses; other types do not pass the event on to the base
            // handler.
            switch (_floraType)
            {
                case FloraType.Penguin:
                    base.OnWaypointController_PathPaused(sender, e);
                    // A paused penguin goes back to idle, and its image is reset at once.
                    this._expressionState = ExprState.FloraPenguinIdle;
                    this.SetExpressionDefaultImage();
                    break;
                case FloraType.FlyingPenguin:
                    base.OnWaypointController_PathPaused(sender, e);
                    break;
            }
        }

        public void ApplyScore()
        {
            // Scoring is skipped entirely when there is no gameplay screen, and _hasScored stays
            // false.
            if (this._gameplayScreen == null) { return; }
            if ((!_hasScored) && _gameplayScreen.LevelStatus == LevelStatus.Playing)
            {
                // The score becomes base times one plus the combo counter, so 5 with a combo of 3
                // gives 20.
                _score += _score * _screenManager.LevelRepository.ComboCounter;
                _screenManager.LevelRepository.SetScoreDelta(_score);
                _hasScored = true;

                Vector2 posBloom = this.Position;
                // The floating score text appears 25 units left of the flora.
                posBloom.X -= 25.0f;
                _screenManager.EffectsManager.CreateTextEffect_FloatingWorld(posBloom, _score);
            }
        }

        protected override void OnWaypointController_PathUnpaused(object sender, EventArgs e)
        {
            // Penguins switch to their moving expression when the path resumes; other types ignore
            // the event.
            switch (_floraType)
            {
                case FloraType.Penguin:
                    base.OnWaypointController_PathUnpaused(sender, e);
                    this._expressionState = ExprState.FloraPenguinMoving;
                    break;
                case FloraType.FlyingPenguin:
                    base.OnWaypointController_PathPaused(sender, e);
                    this._expressionState = ExprState.FloraHeavenPenguinMoving;
                    break;
            }
        }

        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            return; //flora blocks cannot be detonated by other bombs
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);

            if (this._waypointController == null)
            {
                // With no waypoints, a flying penguin starts its moving expression at random, with
                // roughly a 4 percent chance on each update.
                if ((_floraType == FloraType.FlyingPenguin) && (_expressionState != ExprState.FloraHeavenPenguinMoving)
                     && (RandomHelper.NextFloat() > 0.96f))
                {
                    this._expressionState = ExprState.FloraHeavenPenguinMoving;
                }
            }
            else
            {
                switch (_floraType)
                {
                    case FloraType.Penguin:
                        // The sprite faces along the path: unflipped when moving left to right,
                        // mirrored otherwise.
                        if (_waypointController.DirectionLeftToRight)
                        {
                            this._spriteEffects = SpriteEffects.None;
                        }
                        else
                        {
                            this._spriteEffects = SpriteEffects.FlipHorizontally;
                        }
                        break;
                    case FloraType.FlyingPenguin:
                        if (_waypointController.DirectionLeftToRight)
                        {
                            this._spriteEffects = SpriteEffects.None;
                        }
                        else
                        {
                            this._spriteEffects = SpriteEffects.FlipHorizontally;
                        }
                        break;
                }
            }

            // Refreshes the image whenever the animation controller marks it dirty.
            if ((_animationController != null) && _animationController.IsImageDirty)
            {
                this.SetExpressionDefaultImage();
            }
        }

        protected override bool OnCollision(Fixture self, Fixture other, Contact contact)
        {
            // While _timer is positive, contacts are allowed but set nothing off.
            if (_timer > 0.0f)
            {
                return true;
            }

            // A toad bursts on any contact; other types burst only when hit by a gameplay-relevant
            // actor.
            if (_floraType == FloraType.Toad)
            {
                Detonate();
                _isActive = false;
            }
            else
            {
                Actor otherActor = other.Body.UserData as Actor;
                if ((otherActor != null) && otherActor.IsGameplayRelevant)
                {
                    Detonate();
                    _isActive = false;

                    if ((_floraType == FloraType.Penguin) || (_floraType == FloraType.FlyingPenguin))
                    {
                        // Each exploded penguin of either kind adds 1 to the award counter.
                        _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.PenguinsExplodedCount, 1);
                    }
                }
            }
            // Always true, so Farseer keeps the contact and the other body collides normally.
            return true;
        }

        public void Detonate()
        {
            // Uses the same 140 that Bomb uses, but with the force given at construction.
            ApplyExplosionPhysics(Position, 140.0f, _bombExplosionForce);
            ApplyScore();

            // The toad reuses the watermelon particles, while the skull, chest, both penguins and
            // the nose fall through to the generic effect.
            switch (_floraType)
            {
                case FloraType.Watermelon:
                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Watermelon_01, Position);
                    break;
                case FloraType.Toad:
                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Watermelon_01, Position);
                    break;
                case FloraType.Pumpkin:
                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Pumpkin_01, Position);
                    break;
                default:
                    _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.FloraGeneric_01, Position);
                    break;
            }

            _screenManager.AudioManager.PlaySound(GP.Audio.SoundItemID.Explosion, 1.0f, 0.0f, PositionPanForAudio);
        }
    }
}
