/*
 * Implements a timed bomb actor. Load stores the three fuse textures, attaches the internal
 * timeout handler and starts the hissing sound. Update then burns the fuse down, emitting a smoke
 * particle along the fuse every 0.15 seconds, and raises OnTimeout once the fuse reaches zero; the
 * handler stops the hiss, applies explosion physics and plays the explosion sound and particles.
 * Draw picks one of three textures by the fraction of fuse left and plays a 0.3-second bounce
 * intro. Tombstone state carries the fuse and intro timers, so a restored bomb resumes where it
 * left off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;

using GP.Animations;
using GP.Audio;
using GP.Helpers;

namespace GP
{
    public class Bomb : Actor
    {
        /// <summary>
        /// Handlers receive the bomb and its position at the moment the fuse has run out.
        /// </summary>
        public delegate void TimeoutDelegate(Bomb sender, Vector2 position);
        public event TimeoutDelegate OnTimeout;

        protected float _fuseRemaining;
        /// <summary>
        /// Fraction of fuse left, from 1 at ignition down to 0; it is refreshed only when a smoke
        /// particle is emitted.
        /// </summary>
        protected float _fuseRemaining1to0;
        protected float _bombIntroTimerRemaining;

        protected float _fuseTotal;

        /// <summary>
        /// Seconds between fuse smoke particles; Exploder replaces it with infinity.
        /// </summary>
        protected float _emitterTriggerDelay = 0.15f;
        protected float _emitterTriggerTimer;

        protected Texture2D _textureFuse02;
        protected Texture2D _textureFuse01;
        protected Texture2D _textureFuse00;

        public Bomb(string tag, Vector2 position, float fuse, World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
            : base(tag, position, physicsSimulator, gameScreen, screenManager)
        {
            _supportsDrawing = true;
            _supportsFarseerPhysics = false;

            _isFailureBlock = false;

            _fuseRemaining = fuse;
            _fuseTotal = fuse;
            _emitterTriggerTimer = _emitterTriggerDelay;
            // Matches the 0.3-second length that Draw uses for the bounce intro.
            _bombIntroTimerRemaining = 0.3f;

            _tagName = tag;

            _zOrder = 0.032f;
        }

        public void Load(Vector2 dimensionWorld, Texture2D textureFuse02, Texture2D textureFuse01, Texture2D textureFuse00)
        {
            base.Load(dimensionWorld, textureFuse02);
            _textureFuse02 = textureFuse02;
            _textureFuse01 = textureFuse01;
            _textureFuse00 = textureFuse00;

            // The built-in timeout reaction is attached only here, so a bomb that is never loaded
            // has none; Update checks OnTimeout for null before raising it.
            OnTimeout += OnBomb_Timeout;
            StartFuseAudio();
        }

        private void OnBomb_Timeout(Bomb sender, Vector2 position)
        {
            StopFuseAudio();

            // Bomb passes 140 and 15 here, while Exploder passes the smaller 85 and 7.8.
            ApplyExplosionPhysics(position, 140.0f, 15.0f);
            _screenManager.AudioManager.PlaySound(SoundItemID.Explosion, 1.0f, 0.0f, PositionPanForAudio);
            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Bomb_01, Position);
        }

        public void StartFuseAudio()
        {
            // The returned handle is kept so StopFuseAudio can stop this particular hiss.
            handle = _screenManager.AudioManager.PlaySound(SoundItemID.Hiss, 1.0f, 0.0f, PositionPanForAudio);
        }

        public void StopFuseAudio()
        {
            _screenManager.AudioManager.StopSound(handle);
        }

        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            return; //bombs cannot be detonated by other bombs
        }

        public override ActorTombStoneState GetTombStoneState()
        {
            ActorTombStoneState atss = base.GetTombStoneState();
            atss.FuseRemaining = _fuseRemaining;
            atss.FuseTotal = _fuseTotal;
            atss.BombIntroTimerRemaining = _bombIntroTimerRemaining;

            return atss;
        }

        public override void SetTombStoneState(ActorTombStoneState atss)
        {
            base.SetTombStoneState(atss);
            _fuseRemaining = atss.FuseRemaining;
            _fuseTotal = atss.FuseTotal;
            _bombIntroTimerRemaining = atss.BombIntroTimerRemaining;
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float drawAlpha)
        {
            // The texture steps with the fuse left: with a 3-second fuse, 2.5 seconds left shows
            // Fuse02, 1.5 shows Fuse01 and 0.9 shows Fuse00.
            if (_fuseRemaining > 0.6666667f * _fuseTotal)
            {
                _texture = _textureFuse02;
            }
            else if (_fuseRemaining > 0.33333334f * _fuseTotal)
            {
                _texture = _textureFuse01;
            }
            else
            {
                _texture = _textureFuse00;
            }

            // The intro timer runs down in Draw rather than Update, so the bounce only advances
            // while the bomb is being drawn.
            _bombIntroTimerRemaining -= elapsedTime;
            if (_bombIntroTimerRemaining > 0.0f)
            {
                AnimationHelper.GetBounce_AlphaAndScale(_bombIntroTimerRemaining, 0.3f, ref drawAlpha, ref _scale);
                // Runs from 0 to 1 over the intro; with 0.15 seconds left it is 0.5.
                float normRemaining = 1.0f - (_bombIntroTimerRemaining / 0.3f);

                // The curve value replaces the scale that the helper produced, but the helper's
                // alpha is kept; the drawn scale is the curve output plus 0.3.
                _scale.X = _screenManager.CurveBounceWindow.Evaluate(normRemaining);
                _scale.Y = _scale.X;
                _scale.X += 0.3f;
                _scale.Y += 0.3f;
            }

            base.Draw(elapsedTime, spriteBatch, spriteFont, drawAlpha);
        }

        public void Update(float elapsedTime)
        {
            _fuseRemaining -= elapsedTime;
            _emitterTriggerTimer -= elapsedTime;
            // Smoke is emitted only while fuse remains, and at most once per trigger delay.
            if (_fuseRemaining >= 0.0f && _emitterTriggerTimer < 0.0f)
            {
                Vector2 fuseSmokeOffset = Vector2.Zero;

                _fuseRemaining1to0 = _fuseRemaining / _fuseTotal;

                // Elapsed fraction of the fuse, 0 at ignition and 1 at expiry, which drives the
                // fuse curve to lift the smoke by up to 13 units.
                float inverseNormRemaining = 1.0f - (_fuseRemaining / _fuseTotal);
                fuseSmokeOffset.Y += _screenManager.CurveFuse.Evaluate(inverseNormRemaining) * 13.0f;

                // The spark slides from 37 to 0 along X as the fuse burns; with the -32 adjustment
                // it moves from 5 right of the bomb to 32 left, so half a fuse left gives -13.5.
                fuseSmokeOffset.X = _fuseRemaining1to0 * 37.0f;

                Vector2 positionAdjustment = new Vector2(-32.0f, 14.0f);
                Vector2 position = Position + fuseSmokeOffset + positionAdjustment;

                _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Fuse_01, position);
                _emitterTriggerTimer = _emitterTriggerDelay; //reset timer
            }

            // Once the fuse is at or below zero, each call raises OnTimeout with the bomb's
            // position.
            if (_fuseRemaining <= 0.0f && OnTimeout != null)
            {
                OnTimeout(this, _position);
            }
        }
    }
}
