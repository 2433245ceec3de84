/*
 * Defines a bomb with no fuse and no visuals. Draw does nothing, and OnHitByBombStrongly ignores
 * hits. Explode moves it to the given point and applies a smaller blast than Bomb, with its own
 * sound plus smoke and spark particles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerPhysics.Dynamics;

using GP.Audio;

namespace GP
{
    public class Exploder : Bomb
    {
        public Exploder(string tag, Vector2 position, FarseerPhysics.Dynamics.World physicsSimulator, GameScreen gameScreen, ScreenManager screenManager)
            : base(tag, position, 0.0f, physicsSimulator, gameScreen, screenManager)
        {
            // This is set after the base constructor has already primed the emitter timer with
            // 0.15 seconds; with a zero fuse and this delay, Update emits no fuse smoke.
            _emitterTriggerDelay = float.PositiveInfinity;
        }
        public void Load()
        {
            Viewport vp = new Viewport();
        }

        public void Explode(Vector2 position)
        {
            // The position is updated before the effects are created, and those effects read
            // Position.
            _position = position;

            ApplyExplosionPhysics(position, 85.0f, 7.8f);
            _screenManager.AudioManager.PlaySound(SoundItemID.Exploder, 0.6f, 0.0f, PositionPanForAudio);
            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.SmokePuff_02_Dark, Position);
            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.BulletSparks_01, Position);
        }

        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float drawAlpha)
        {
        }
    }
}
