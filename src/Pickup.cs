using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GP.Audio;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.SamplesFramework;
using ProjectMercury;

namespace GP
{
    /// <summary>
    /// Actor representing an item a swarm member may collect to gain bombs etc.
    /// Inactive but may have code for when a swarm member gets near.
    /// </summary>
    public class Pickup : Actor
    {
        // Tracks type of pickup actor.
        private PickupType _pickupType;

        /// <summary>
        /// Static sensor box of 38 x 45 px. It detects swarm members but never pushes anything.
        /// </summary>
        public Pickup(string tag, float x, float y, PickupType pickupType, World physicsSimulator, GameplayScreen gameplayScreen, ScreenManager screenManager)
            : base(tag, x, y, physicsSimulator, gameplayScreen, screenManager)
        {
            // Set draw switches.
            _supportsDrawing = true;        // Image should crop up on screen.
            _isFailureBlock = false;

            // Pickups are ignored when setting level difficulty.
            // Adjust here for specific features.
            _isIgnoredByThreshold = true;

            // Don't check for gameplay-relevant actor collisions, pickup is already gameplay-relevant.
            _isGameplayRelevant = false;

            // Set local variables.
            _pickupType = pickupType;
            // Halved with 2f so the odd 45 px height keeps its half pixel, giving half extents of
            // 19 and 22.5 px.
            int width = 38;
            int height = 45;

            // Create body fixture.
            _body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(_position), this);
            _body.BodyType = BodyType.Static;

            // Let's be a bit less fussy about resolution - use Comic sans resolution.
            float gridScale = 1.111f;

            Vertices rect = PolygonTools.CreateRectangle(ConvertUnits.ToSimUnits(width / 2f), ConvertUnits.ToSimUnits(height / 2f));
            _shape = new PolygonShape(rect, gridScale);
            // No collision category is set here, so the fixture keeps its defaults.
            _fixture = _body.CreateFixture(_shape);

            // Set sensor - doesn't need physical interaction from anything, just bounding box.
            _fixture.IsSensor = true;

            // Setup collisions.
            _fixture.OnCollision += OnCollision;
        }

        /// <summary>
        /// The texture argument is ignored; the image comes from the pickup type, and an unknown
        /// type throws.
        /// </summary>
        public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            // Load pickup texture.
            switch (_pickupType)
            {
                case PickupType.Bomb:
                    _texture = _gameScreen.ScreenManager.ContentManager.Load<Texture2D>(@"Textures\HUD\bombLowRes");
                    break;
                case PickupType.Exploder:
                    _texture = _gameScreen.ScreenManager.ContentManager.Load<Texture2D>(@"Textures\HUD\exploderLowRes");
                    break;
                case PickupType.Disintegrator:
                    _texture = _gameScreen.ScreenManager.ContentManager.Load<Texture2D>(@"Textures\HUD\disint_hudBLowRes");
                    break;
                default:
                    throw new Exception("Pickup type not known");
            }

            // Call base method to load texture.
            base.Load(_texture, null);

            // Adjust for bomb texture versus other textures - it is the only radial texture.
            if (_pickupType == PickupType.Bomb)
            {
                // Only the bomb origin is shifted 10 px, after base.Load has run; the other types
                // keep the origin it leaves.
                _origin.Y += 10;
            }
        }

        /// <summary>
        /// Pickups are not affected by bombs.
        /// </summary>
        /// <param name="contactPoint"></param>
        public override void OnHitByBombStrongly(Vector2 contactPoint)
        {
            // Empty method.
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            base.Draw(elapsedTime, spriteBatch, spriteFont, fade);
        }

        /// <summary>
        /// Updates the pickup.
        /// </summary>
        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        /// <summary>
        /// Returns false in all cases, which in Farseer disables the contact. Together with the
        /// sensor flag, the pickup never pushes the collector.
        /// </summary>
        protected override bool OnCollision(Fixture self, Fixture other, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            // When checking what has collided with us, we only care about gameplay relevant actors - swarm members (other things may collide with ground, for example).
            if ((other.Body.UserData as Actor) is Actor)
            {
                Actor a = other.Body.UserData as Actor;
                // Ground, plain blocks and pickups all set this false, so they never collect.
                if (a.IsGameplayRelevant)
                {
                    // Do something with the pickup.
                    switch (_pickupType)
                    {
                        // All three types play the same sound; only the particle effect differs. A
                        // type outside the switch still counts and is added below.
                        case PickupType.Bomb:
                            _screenManager.AudioManager.PlaySound(SoundItemID.Pickup, 1.0f, 0.0f, PositionPanForAudio);
                            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.PickupBomb_01, Position);
                            break;
                        case PickupType.Exploder:
                            _screenManager.AudioManager.PlaySound(SoundItemID.Pickup, 1.0f, 0.0f, PositionPanForAudio);
                            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.PickupExploder_01, Position);
                            break;
                        case PickupType.Disintegrator:
                            _screenManager.AudioManager.PlaySound(SoundItemID.Pickup, 1.0f, 0.0f, PositionPanForAudio);
                            _screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.PickupDisint_01, Position);
                            break;
                    }

                    // Award figures update.
                    a.PickupsCollectedTotal += 1;
                    // The per-actor total is raised before it is offered as a maximum. Awards are
                    // checked only after both figures change.
                    _screenManager.AwardRepository.SetKeyFigureCountKeepMaximum(KeyFigureID.PickupsMaxForSingleGerbilCount, a.PickupsCollectedTotal);
                    _screenManager.AwardRepository.SetKeyFigureCountDelta(KeyFigureID.PickupsCollectedCount, 1);
                    _screenManager.AwardRepository.CheckAwardsAndAwardThem();

                    // Update the game: take the pickup.
                    ((GameplayScreen)_gameScreen).AddPickupItem(_pickupType);

                    // Deactivate this pickup.
                    _isActive = false;
                }
            }

            // Method needs to return a value that we don't care about.
            return false;
        }
    }
}
