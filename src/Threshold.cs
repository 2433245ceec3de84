/*
 * Watches a zone of the physics world on each update and raises static level-passed or
 * level-failed events. A success threshold passes the level once every gameplay-relevant body sits
 * in the zone, optionally also still, for long enough. It fails the level when bodies stay outside
 * after the weapons run out. A failure threshold fails as soon as any relevant body enters the
 * zone. The zone is drawn as a line or rectangle whose thickness pulses on each block score
 * effect, and Draw advances the pulse. The constructor subscribes to a static event and a
 * screen-manager event, which Dispose removes.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using GerbilPhysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using FarseerPhysics.Dynamics.Contacts;
using GP.Audio;
using System;

namespace GP
{
    //Winning condition testing and constant testing.
    //Anyone listening for the success event will get an OnLevelPassed.
    public class Threshold : Actor
    {
        /// <summary>
        /// Pre-filled with empty handlers, so raising them never meets a null delegate; listeners
        /// are shared across all thresholds, and the base raisers pass a null sender.
        /// </summary>
        public static event EventHandler<ThresholdEventArgs> EventOnLevelPassed = (s, e) => {};
        public static event EventHandler<EventArgs> EventOnLevelFailed = (s, e) => {};

        private const int _constLineTotalThickness = 11; //11 is the value of _lineBrushBorder.Thickness by default.
        private const int _constLineInnerThickness = 5; //5 is the value of _lineBrushInner.Thickness by default.
        /// <summary>
        /// Extra thickness at the peak of a pulse, so the border grows from 11 to 39 and the inner
        /// line from 5 to 33.
        /// </summary>
        private const float _constLineEffectIncrease = 28f;
        /// <summary>
        /// Length in seconds of each pulse phase; a High combo doubles it to 0.32.
        /// </summary>
        private const float _constLineEffectDuration = 0.16f; //Chosen by throwing numbers at the wall and seeing which would stick.
        private readonly Color _constLineInnerColor = new Color(250, 155, 6, 240); //_lineBrushInner.Color by default.
        private readonly Color _constLineBorderColor = new Color(235, 214, 20, 190); //_lineBrushBorder.Color by default.

        /// <summary>
        /// Seconds the success conditions must hold before the level passes; it only counts down
        /// while they hold and is refilled to 0.8 after each pass.
        /// </summary>
        private float _timerSuccess = 0.8f;
        private Vector2 _endPosition;

        /// <summary>
        /// Seconds that bodies may stay outside the zone after the weapons run out; _timerFailure
        /// counts down from this.
        /// </summary>
        private float _failureTimeTotal;
        private List<Vector2> _rectPoints;
        private float _width;
        private float _height;
        /// <summary>
        /// Compared against body positions, which are in simulation units; the world-unit copy has
        /// the same corners before conversion.
        /// </summary>
        protected AABB _aabbSuccessSimUnits;
        public AABB AabbSuccessSimUnits
        {
            get { return _aabbSuccessSimUnits; }
        }
        protected AABB _aabbSuccessWorldUnits;
        public AABB AabbSuccessWorldUnits
        {
            get { return _aabbSuccessWorldUnits; }
        }
        private LineBrush _lineBrushBorder;
        private LineBrush _lineBrushInner;
        private CircleBrush _circleBrush; //Used for rectangle corners.

        private float _timerFailure;
        private bool _successNeedsStillnessCheck;
        private bool _successIsInstant;

        private bool _isProperRectangle;
        private bool _isSuccessThreshold;

        //_____________Threshold band increase interpolators:_____________
        private bool _isInterpolating;
        /// <summary>
        /// Load fills both with placeholders from Create(0f, 0f), so the IsActive checks are never
        /// made on null.
        /// </summary>
        private TimerInterpolator.Interpolator _interpolatorOn;
        private TimerInterpolator.Interpolator _interpolatorOff;
        private TimerInterpolator.InterpolatorCollection _interpolatorCollection;

        /// <summary>
        /// A proper rectangle stores four corners in the order position, +width, +width+height and
        /// +height, and the draw loop joins them in that order and closes the shape. Otherwise the
        /// threshold is one horizontal line running 20 units past the width, e.g. position (100,
        /// 500) with width 300 ends at (420, 500).
        /// </summary>
        public Threshold(string tag, bool isSuccess, Vector2 position, float width, float height, bool isProperRectangle, bool successNeedsStillnessCheck, bool successIsInstant, float failureTime, World physicsSimulator, GameplayScreen gameplayScreen, ScreenManager screenManager) : base(tag, position, physicsSimulator, gameplayScreen, screenManager)
        {
            _isSuccessThreshold = isSuccess;
            _supportsDrawing = true;
            _isFailureBlock = false;
            _failureTimeTotal = failureTime;
            _successNeedsStillnessCheck = successNeedsStillnessCheck;
            _successIsInstant = successIsInstant;
            _isProperRectangle = isProperRectangle;
            _width = width;
            _height = height;
            if (_isProperRectangle)
            {
                _rectPoints = new List<Vector2>(4);
                _rectPoints.Add(_position);
                _rectPoints.Add(new Vector2(_position.X + _width, _position.Y));
                _rectPoints.Add(new Vector2(_position.X + _width, _position.Y + _height));
                _rectPoints.Add(new Vector2(_position.X, _position.Y + _height));
            }
            else
            {
                _endPosition = new Vector2(_position.X + _width + 20, _position.Y);
            }
            // Starts full, so failure counting in UpdateSuccess begins from the whole allowance.
            _timerFailure = _failureTimeTotal; //_successNeedsStillnessCheck Failure fix.
            // Block.OnBlockScoreEffect is static, so this subscription keeps the threshold
            // reachable until Dispose removes it.
            Block.OnBlockScoreEffect += OnBlockScoreEffect;
            _screenManager.OnGraphicsDeviceReset += OnGraphicsDeviceReset;
        }

        /// <summary>
        /// Fakes a High-combo score event with particles off, so the band pulses with doubled
        /// duration; the position is then never used. If a grow phase is already running, only the
        /// sound plays.
        /// </summary>
        public void ShowThresholdDuringLevelStartup()
        {
            BlockScoreEffectEventArgs data = new BlockScoreEffectEventArgs();
            data.ComboStrength = ComboStrength.High;
            data.Position = new Vector2(400, 400);
            data.PositionPanForAudio = 0f;
            data.ShowParticleEffects = false;
            OnBlockScoreEffect(null, data);
            _screenManager.AudioManager.PlaySound(SoundItemID.ThresholdLineShow, 0.5f, 0f, 0f);
        }

        /// <summary>
        /// For the plain line the zone spans from the line's start to x at the line's end and y =
        /// 1100 world units; for a rectangle it is the rectangle itself. Running again on device
        /// reset rebuilds the brushes and replaces the interpolator collection, which drops any
        /// pulse in progress.
        /// </summary>
        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            base.Load(texture, useThisNonCenterOrigin);
            Vector2 p1 = _position;
            Vector2 p2;
            if (_isProperRectangle)
            {
                p2 = new Vector2(_position.X + _width, _position.Y + _height);
            }
            else
            {
                p2 = new Vector2(_endPosition.X, 1100f);
            }
            _aabbSuccessSimUnits = new AABB(ConvertUnits.ToSimUnits(p1), ConvertUnits.ToSimUnits(p2));
            _aabbSuccessWorldUnits = new AABB(p1, p2);
            Color colorBorder = _constLineBorderColor;
            Color colorInner = _constLineInnerColor;
            // A failure threshold is drawn in red instead of the default orange and yellow.
            if (!_isSuccessThreshold) //Threshold type.
            {
                colorBorder = Color.Red * 0.7058824f;
                colorInner = Color.Red;
            }
            _lineBrushBorder = new LineBrush(_constLineTotalThickness, colorBorder);
            _lineBrushBorder.Load(GerbilPhysicsGame.GraphicsDevice);
            _lineBrushInner = new LineBrush(_constLineInnerThickness, colorInner);
            _lineBrushInner.Load(GerbilPhysicsGame.GraphicsDevice);
            _circleBrush = new CircleBrush(10, colorInner, colorBorder);
            _circleBrush.Load(GerbilPhysicsGame.GraphicsDevice);
            _interpolatorCollection = new TimerInterpolator.InterpolatorCollection();
            _interpolatorOn = _interpolatorCollection.Create(0f, 0f);
            _interpolatorOff = _interpolatorCollection.Create(0f, 0f);
        }

        /// <summary>
        /// Device resources are recreated by running Load again with no texture or origin.
        /// </summary>
        private void OnGraphicsDeviceReset(object sender, EventArgs e)
        {
            Load(null, null);
        }

        private void OnBlockScoreEffect(object sender, BlockScoreEffectEventArgs args)
        {
            // Sparks use the scoring block's X but the threshold's own Y, so they appear on the
            // line.
            Vector2 newParticleEffectPosition = new Vector2(args.Position.X, Position.Y);
            if (args.ShowParticleEffects)
            {
                _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.ScoreSparks_01, newParticleEffectPosition);
            }
            // A pulse that is still growing is not restarted, so rapid scores do not reset it.
            if (_interpolatorOn.IsActive)
            {
                return;
            }
            /* The Check: */
            float comboStrengthMultiplier = 1f;
            if (args.ComboStrength == ComboStrength.High)
            {
                comboStrengthMultiplier = 2f;
            }
            /* The Set up: */
            //Before:
            float onStart = 0f;
            float onEnd = _constLineEffectIncrease;
            float onLength = _constLineEffectDuration * comboStrengthMultiplier; //Duration.
            //After:
            float offStart = _constLineEffectIncrease;
            float offEnd = 0f;
            float offLength = _constLineEffectDuration * comboStrengthMultiplier; //Duration.
            /* Only if currently interpolating: */
            if (_interpolatorOff.IsActive)
            {
                onStart = _interpolatorOff.Value;
                onLength = (1f - _interpolatorOff.Progress) * _constLineEffectDuration;
            }
            /* The Fun: */
            _isInterpolating = true;
            // The grow phase's completion callback creates the shrink phase from 28 back to 0, so
            // the two phases run back to back.
            _interpolatorOn = _interpolatorCollection.Create(onStart, onEnd, onLength, TimerInterpolator.InterpolatorScales.Quadratic, null, (i) => 
            {
                _interpolatorOff = _interpolatorCollection.Create(offStart, offEnd, offLength, TimerInterpolator.InterpolatorScales.Quadratic, null, (j) => 
                {
                    _isInterpolating = false;
                });
            });
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            // The pulse timers advance only here, so the pulse animates only while the threshold
            // is drawn.
            _interpolatorCollection.Update(elapsedTime);
            // During growth the inner line is made fully opaque; the shrink branch changes
            // thickness only.
            if (_interpolatorOn.IsActive)
            {
                _lineBrushBorder.Thickness = _interpolatorOn.Value + _constLineTotalThickness;
                _lineBrushInner.Thickness = _interpolatorOn.Value + _constLineInnerThickness;
                Color colorInner = _isSuccessThreshold ? _constLineInnerColor : Color.Red;
                colorInner.A = 255; //Make the color 'huge'.
                _lineBrushInner.Color = colorInner;
            }
            else if (_interpolatorOff.IsActive)
            {
                _lineBrushBorder.Thickness = _interpolatorOff.Value + _constLineTotalThickness;
                _lineBrushInner.Thickness = _interpolatorOff.Value + _constLineInnerThickness;
            }
            // Using the current value as the maximum makes the clamp enforce only the lower bound:
            // 10.7 becomes 11, while 20 stays 20.
            _lineBrushBorder.Thickness = MathHelper.Clamp(_lineBrushBorder.Thickness, _constLineTotalThickness, _lineBrushBorder.Thickness);
            _lineBrushInner.Thickness = MathHelper.Clamp(_lineBrushInner.Thickness, _constLineInnerThickness, _lineBrushInner.Thickness);

            DrawThresholdLine(spriteBatch);
        }

        private void DrawThresholdLine(SpriteBatch spriteBatch)
        {
            if (_isProperRectangle)
            {
                // Draws edges 0-1, 1-2 and 2-3 with a circle at each end corner, then closes with
                // edge 3-0 and corner 0, so each corner gets one circle; inner lines go over the
                // border.
                for (var i = 1; i < _rectPoints.Count; i++)
                {
                    Vector2 a = _rectPoints[i - 1];
                    _lineBrushBorder.Draw(spriteBatch, a, _rectPoints[i]);
                    _lineBrushInner.Draw(spriteBatch, a, _rectPoints[i]);
                    _circleBrush.Draw(spriteBatch, _rectPoints[i]);
                }
                _lineBrushBorder.Draw(spriteBatch, _rectPoints[_rectPoints.Count - 1], _rectPoints[0]);
                _lineBrushInner.Draw(spriteBatch, _rectPoints[_rectPoints.Count - 1], _rectPoints[0]);
                _circleBrush.Draw(spriteBatch, _rectPoints[0]);
            }
            else
            {
                _lineBrushBorder.Draw(spriteBatch, _position, _endPosition);
                _lineBrushInner.Draw(spriteBatch, _position, _endPosition);
            }
        }

        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            //Not implemented as these sprites do not use this code.
        }

        public override void Dispose()
        {
            // Both handlers are removed here; without Dispose the static Block event keeps calling
            // this threshold.
            Block.OnBlockScoreEffect -= OnBlockScoreEffect;
            _screenManager.OnGraphicsDeviceReset -= OnGraphicsDeviceReset;
            base.Dispose();
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
            if (_isSuccessThreshold)
            {
                UpdateSuccess(elapsedTime);
            }
            else
            {
                UpdateFailure(elapsedTime);
            }
        }

        private void UpdateFailure(float elapsedTime)
        {
            // Raises the failure event on every update while a relevant body lies in the zone, not
            // only once.
            if (AnyBodyIsBelowThreshold())
            {
                OnLevelFailed();
            }
        }

        private void UpdateSuccess(float elapsedTime)
        {
            if (AllBodiesAreBelowThreshold())
            {
                // Without the stillness check, the countdown runs as soon as everything is inside.
                if (!_successNeedsStillnessCheck || (_successNeedsStillnessCheck && AllBodiesAreStill()))
                {
                    _timerSuccess -= elapsedTime;
                    //ADDITION TO FIX _successNeedsStillnessCheck FAILING REGARDLESS OF SUCCESS:
                    _timerFailure = _failureTimeTotal;

                    if (_timerSuccess <= 0 || _successIsInstant)
                    {
                        bool isCool = false;
                        bool isSingle = false;
                        bool isFast = false;

                        // WeaponUsageTime of 1 or less counts as single, anything below 3000 as
                        // fast, and the rest as neither; e.g. 0.5 is single, 1200 fast and 3000
                        // neither. isCool stays false.
                        if (_gameplayScreen.WeaponUsageTime <= 1f)
                        {
                            isSingle = true;
                        }
                        else if (_gameplayScreen.WeaponUsageTime < 3000f)
                        {
                            isFast = true;
                        }

                        OnLevelPassed(isCool, isSingle, isFast);
                        // Refilled, so if the conditions keep holding the pass event fires again
                        // after another 0.8 seconds, or on every update when success is instant.
                        _timerSuccess = 0.8f;
                    }
                }
            }
            else //At least one body/object currently exists outside the threshold.
            {
                // Failure counts down only when no weapons remain, and with the stillness check
                // only while all relevant bodies are still; moving bodies pause the countdown
                // without refilling it.
                if (_gameplayScreen.NoWeaponsLeft)
                {
                    if (!_successNeedsStillnessCheck || (_successNeedsStillnessCheck && AllBodiesAreStill()))
                    {
                        _timerFailure -= elapsedTime;
                        if (_timerFailure <= 0)
                        {
                            OnLevelFailed();
                            _timerFailure = _failureTimeTotal;
                        }
                    }
                }
                else if (!_gameplayScreen.NoWeaponsLeft)
                {
                    // While weapons remain, the full allowance is restored on each update.
                    _timerFailure = _failureTimeTotal;
                }
            }
        }

        /// <summary>
        /// Tests each gameplay-relevant body's position, its origin rather than its extent, against
        /// the sim-unit zone; bodies whose UserData is not an Actor are skipped.
        /// </summary>
        private bool AnyBodyIsBelowThreshold()
        {
            if (_world.BodyList.Count == 0)
            {
                return false;
            }
            foreach (Body body in _world.BodyList)
            {
                Actor actor = body.UserData as Actor;
                if (actor != null && actor.IsGameplayRelevant)
                {
                    Vector2 bodyPosition = body.Position;
                    if (_aabbSuccessSimUnits.Contains(ref bodyPosition))
                    {
                        return true;
                    }
                }
                
            }
            return false;
        }

        /// <summary>
        /// An empty world gives false, but a world whose bodies are all irrelevant gives true,
        /// since no body fails the test.
        /// </summary>
        private bool AllBodiesAreBelowThreshold()
        {
            if (_world.BodyList.Count == 0)
            {
                return false;
            }
            bool result = true;
            foreach (Body body in _world.BodyList)
			{
                Actor actor = body.UserData as Actor;
                if (actor != null && actor.IsGameplayRelevant)
                {
                    Vector2 bodyPosition = body.Position;
                    if (!_aabbSuccessSimUnits.Contains(ref bodyPosition))
                    {
                        result = false;
                        break;
                    }
                }
                
            }
            return result;
        }

        /// <summary>
        /// A relevant body faster than 0.5 simulation units per second counts as moving; empty and
        /// all-irrelevant worlds are handled as in AllBodiesAreBelowThreshold.
        /// </summary>
        private bool AllBodiesAreStill()
        {
            if (_world.BodyList.Count == 0)
            {
                return false;
            }
            bool result = true;
            foreach (Body body in _world.BodyList)
            {
                Actor actor = body.UserData as Actor;
                if (actor != null && actor.IsGameplayRelevant)
                {
                    if (body.LinearVelocity.Length() > 0.5f)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Virtual so subclasses can change how failure is reported; the base raises the static
        /// event.
        /// </summary>
        protected virtual void OnLevelFailed()
        {
            EventOnLevelFailed(null, EventArgs.Empty);
        }

        /// <summary>
        /// Packs the three flags from UpdateSuccess into the event arguments before raising the
        /// static pass event.
        /// </summary>
        protected virtual void OnLevelPassed(bool isCool, bool isSingle, bool isFast)
        {
            ThresholdEventArgs args = new ThresholdEventArgs();
            args.IsCool = isCool;
            args.IsSingle = isSingle;
            args.IsFast = isFast;
            EventOnLevelPassed(null, args);
        }
    } 
}
