using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

using ProjectMercury;
using ProjectMercury.Modifiers;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;

namespace GP
{
    public sealed partial class EffectsManager : DrawableGameComponent, IEffectsManager, ILoadContentDeferrable, IEffectsManagerUpsell
    {
        //Coin sparkle effect
        private ParticleEffect LoadContent_Gleam_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // Release speed is zero, so the sparkle stays where it is triggered. With one
                    // particle per release and a budget of 4, no more than four sparkles are alive
                    // at once. The scale interpolator runs from 36 at release to 72 at 71% of
                    // life, then to 29 at the end. Opacity eases from 1 to 0.9 over the first 90%
                    // of life and reaches 0 in the final 10%, about the last 0.12 seconds of the
                    // 1.2 second term.
                    Enabled = true, // Toggles on/off
                    Budget = 4, // Maximum number of particles
                    Term = 1.2f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = RGBToVector3(255, 255, 255),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 1, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 3), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(40, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(0, 0), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle009"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new RotationModifier{ RotationRate = new Vector3(0, 0, -3.5f) },
                        new ScaleInterpolator3{ InitialScale = 36, Median = 0.71f, MedianScale = 72, FinalScale = 29 },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, MedianOpacity = 0.9f, FinalOpacity = 0 },
                    }
                }
                }
            };

            // Each call builds a new effect. The content manager returns its cached texture for a
            // name it has already loaded, so repeated calls share one texture.
            return o_particleEffect;
        }


        //Coin sparkle effect
        private ParticleEffect LoadContent_Gleam_02()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // A smaller twin of the first gleam. It spins the opposite way, at a rate of
                    // +3.5 against -3.5, and its size runs from 18 to 52 at 71% of life, then to
                    // 16.
                    Enabled = true, // Toggles on/off
                    Budget = 4, // Maximum number of particles
                    Term = 1.2f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = RGBToVector3(255, 255, 255),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 1, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 3), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(18, 18), // The scale of the individual particle
                    ReleaseSpeed = new Range(0, 0), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle009"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 3.5f) },
                        new ScaleInterpolator3{ InitialScale = 18, Median = 0.71f, MedianScale = 52, FinalScale = 16 },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, MedianOpacity = 0.9f, FinalOpacity = 0 },
                    }
                }
                }
            };

            return o_particleEffect;
        }


        //Coin sparkle effect
        private ParticleEffect LoadContent_Gleam_03()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // This gleam has a shorter 1.1 second term and a faster spin rate of 5.5. Its
                    // size peaks at 44 at 61% of life, about 0.67 seconds in, between 14 at
                    // release and 12 at the end.
                    Enabled = true, // Toggles on/off
                    Budget = 4, // Maximum number of particles
                    Term = 1.1f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = RGBToVector3(255, 255, 255),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 1, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 3), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(40, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(0, 0), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle009"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 5.5f) },
                        new ScaleInterpolator3{ InitialScale = 14, Median = 0.61f, MedianScale = 44, FinalScale = 12 },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, MedianOpacity = 0.9f, FinalOpacity = 0 },
                    }
                }
                }
            };

            return o_particleEffect;
        }


        //Menu chest transitions hearts
        private ParticleEffect LoadContent_MenuChestTransition_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // Direction 3π/2, about 4.71 radians, points along negative Y, against the +Y
                    // gravity. The cone of about 2.55 radians, roughly 146°, spreads the burst
                    // either side of it, so the hearts fly out and arc back under gravity. A
                    // budget of 24 over ReleaseQuantity 8 leaves room for three releases alive at
                    // once. With no opacity modifier, the hearts stay fully opaque for their whole
                    // life.
                    Budget = 24, // Maximum number of particles
                    Term = 1.4f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(80, 130), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 250f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                    },
                    Direction = MathHelper.PiOver2 * 3f,
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }


        //HUD task completion confetti stars
        private ParticleEffect LoadContent_HUD_Stars_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // Same launch shape as the chest hearts, but with slower release speed (40 to
                    // 80) and gravity of 80 rather than 250, so the stars rise less far and fall
                    // more gently. They fade through the fast-fade modifier instead of staying
                    // opaque.
                    Budget = 24, // Maximum number of particles
                    Term = 1.5f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(40, 80), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_gold"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 80f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, -5) },
                        new OpacityFastFadeModifier{ InitialOpacity = 1f },
                    },
                    Direction = MathHelper.PiOver2 * 3f,
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }


        //HUD task completion hearts
        private ParticleEffect LoadContent_HUD_Blend_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // For the hearts, the narrower cone of about 2.15 radians and a roll of only 0
                    // to 0.3 radians keep them close to upright, while the gold emitter spins
                    // freely. The gold emitter has a budget of 32, room for four releases of 8.
                    // Its 2.5 second term outlasts the hearts by half a second.
                    Budget = 24, // Maximum number of particles
                    Term = 2f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 0.3f), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(50, 90), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 80f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f },
                    },
                    Direction = MathHelper.PiOver2 * 3f,
                    ConeAngle = 2.151532f
                },
                new ConeEmitter
                {
                    Budget = 32, // Maximum number of particles
                    Term = 2.5f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(30, 50), // The scale of the individual particle
                    ReleaseSpeed = new Range(40, 80), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_gold"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 80f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, -5) },
                        new OpacityFastFadeModifier{ InitialOpacity = 1f },
                    },
                    Direction = MathHelper.PiOver2 * 3f,
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }

        
        //HUD task completion hearts
        private ParticleEffect LoadContent_HUD_Hearts_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // Same heart settings as the first emitter of the blended effect, but with a
                    // longer 3 second term and a budget of 32, which holds four releases of 8.
                    Budget = 32, // Maximum number of particles
                    Term = 3f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Add,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 0.3f), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(50, 90), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 80f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f },
                    },
                    Direction = MathHelper.PiOver2 * 3f,
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }

        //Upsell sunrays behind gem
        private ParticleEffect LoadContent_UpsellRays_01()
        {
            // Unlike the other effects, this emitter uses alpha blending, so the warm 0.9, 0.7,
            // 0.3 tint is painted over what lies behind it rather than added to it. The damping
            // coefficient is negative, the reverse of ordinary damping, so ray speed grows over
            // life instead of decaying. Release roll is zero because the trajectory modifier sets
            // each ray's rotation to its travel direction plus a quarter turn.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // Budget equals ReleaseQuantity at 48, so a single trigger uses the whole
                    // budget. Triggering again within the 2.8 second term finds no free particles
                    // until the first rays expire.
                    Enabled = true, // Toggles on/off
                    Budget = 48, // Maximum number of particles
                    Term = 2.8f, // Lifetime of the emitter, in seconds
					BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = new Vector3(0.9f, 0.7f, 0.3f),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 48, // Number of particles released each frame
                    ReleaseRotation = new RotationRange 
                    {
                        Roll = new Range(0, 0), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(120, 220), // The scale of the individual particle
                    ReleaseSpeed = new Range(50, 110), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle011"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                       new DampingModifier{ DampingCoefficient = -4f },
                       new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.85f, FinalOpacity = 0f },
                       new TrajectoryRotationModifier { RotationOffset = MathHelper.PiOver2 },
                    }
                }
                }
            };

            return o_particleEffect;
        }
    }
}
