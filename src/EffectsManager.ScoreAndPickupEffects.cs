/*
 * Builds the particle effects used for score and pickup feedback, as part of the EffectsManager
 * partial class, using the Mercury particle library. Each private LoadContent_ method builds a new
 * ParticleEffect from an object initializer and returns it. The initializer fills the emitter
 * collection with emitters, their release ranges and their modifiers, and loads textures through
 * the shared _contentManager field as it goes. Because those texture loads run inside the
 * initializers, _contentManager must already be set before any of these methods is called. The
 * methods share no other state, so they can be called in any order. The three pickup effects
 * follow one pattern: a coloured cone burst paired with a brief additive flash.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.DebugViews;
using GP;




namespace GP
{
    public sealed partial class EffectsManager : DrawableGameComponent, IEffectsManager, ILoadContentDeferrable, IEffectsManagerUpsell
    
    {

        /// <summary>
        /// Returns one point emitter that releases 36 near-white particles per trigger, each living
        /// 1.2 seconds, with spin and a late fade.
        /// </summary>
        private ParticleEffect LoadContent_MenuScore_01()
        {
            // A new effect object is built on every call, so a caller that wants to reuse it must
            // keep the returned instance. The texture comes from the content manager, which caches
            // assets by name.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new PointEmitter
                    {
                        // ReleaseQuantity equals Budget (36), so a single trigger spends the whole
                        // budget. Triggering again within the 1.2-second term finds no free
                        // particles until the first burst expires. Each colour channel is drawn
                        // from 0.9 to 1.0, which gives near-white with slight variation. Starting
                        // roll is random between 0 and 3 radians, about 172 degrees.
                        Enabled = true,
                        Budget = 36,
                        Term = 1.2f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = new ColourRange
                        {
                            Red = new Range(0.9f, 1.0f),
                            Green = new Range(0.9f, 1.0f),
                            Blue = new Range(0.9f, 1.0f),
                        },

                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 36,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0, 3f),
                        },

                        ReleaseScale = new Range(30, 60),
                        ReleaseSpeed = new Range(60, 120),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle009"),



                        Modifiers = new ModifierCollection
                        {
                            new RotationModifier
                            {
                                // Adds 6 radians per second of spin about Z on top of the random
                                // starting roll, so over its 1.2-second life a particle turns
                                // about 7.2 radians, just over one full turn. The opacity curve
                                // then goes from 1.0 to 0.9 by 80% of life (0.96 seconds) and
                                // drops to zero over the last 0.24 seconds.
                                RotationRate = new Vector3(0, 0, 6)
                            },
                            
                            new OpacityInterpolator3
                            {                                
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                MedianOpacity = 0.9f,
                                FinalOpacity = 0f,
                            },
                            
                           
                        },
                    }
                }
                



            };
        }




        /// <summary>
        /// Returns two emitters that fire together: a cone of particles that launch, fall back
        /// under gravity and change colour by age, and a single large additive flash.
        /// </summary>
        private ParticleEffect LoadContent_PickupBomb_01()
        {
            // Both emitters sit in one collection, so triggering the effect fires the cone and the
            // flash from the same position.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                        // With a budget of 32 and 6 particles per trigger lasting 0.9 seconds,
                        // five triggers in quick succession fit (30 particles), and a sixth within
                        // that window only finds room for 2. The amber release colour is only a
                        // starting value, because the ColourInterpolator3 below sets colour from
                        // each particle's age.
                        Enabled = true,
                        Budget = 32,
                        Term = 0.9f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = RGBToVector3(254, 188, 102),
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 6,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0
                                  , 3f),
                        },

                        ReleaseScale = new Range(20, 40),
                        ReleaseSpeed = new Range(40, 70),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle009"),



                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // Gravity along +Y with strength 200 opposes launch speeds of only
                                // 40 to 70, so particles turn back well within their 0.9-second
                                // life. A spin of -7 radians per second turns the opposite way to
                                // the menu effect, about 6.3 radians over the life. Colour starts
                                // from (255,254,250), reaches (70,70,44) at 30% of life (0.27
                                // seconds), and ends at (148,154,118).
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 200,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, -7)
                            },
                            
                            new ColourInterpolator3
                            {
                                InitialColour = RGBToVector3(255, 254, 250),
                                Median = 0.3f,
                                MedianColour = RGBToVector3(70, 70, 44),
                                FinalColour = RGBToVector3(148, 154, 118),
                                
                            },
                            new OpacityInterpolator3
                            {                                
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                MedianOpacity = 0.9f,
                                FinalOpacity = 0f,
                            },
                            
                           
                        },

                       Direction =  MathHelper.ToRadians(270),
                       ConeAngle =  2.551532f,
                    },
                    
                    
                    // flash at middle of explode
                new PointEmitter
                {
                    Enabled = true,
                    Budget = 6,
                    Term = 0.13f,
                    BlendMode = EmitterBlendMode.Additive,

                    ReleaseColour = RGBToVector3(148, 154, 118),
                    ReleaseOpacity = 1.0f,
                    ReleaseQuantity = 1,

                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0
                              , 0),
                    },

                    ReleaseScale = new Range(612, 612),
                    ReleaseSpeed = new Range(				// post-vel force outwards
                          50, 50),

                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),



                    Modifiers = new ModifierCollection
                        {
                            new OpacityFastFadeModifier
                            {
                            // The flash is one particle per trigger at a fixed scale of 612, with
                            // roll 0 and speed 50, blended additively so it brightens whatever
                            // lies beneath it. Its 0.13-second term and the fast-fade modifier
                            // make it vanish almost at once. The budget of 6 lets up to six
                            // flashes overlap. Its release colour matches the cone's final colour
                            // (148,154,118).
                            InitialOpacity = 1f
                            },
                           
                        },
                    },

                }
                



            };
        }




        /// <summary>
        /// Returns the same cone-plus-flash layout as the bomb pickup, but larger and longer-lived:
        /// term 1.4 seconds, scale 30 to 60, speed 120 to 260, gravity 250 and spin +5.
        /// </summary>
        private ParticleEffect LoadContent_PickupExploder_01()
        {
            // Each call returns a separate effect, so the exploder and bomb effects share no
            // particles or budgets even though they share textures.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                        // The cone is centred at 270 degrees (3π/2, about 4.712 radians) and
                        // spreads 2.551532 radians, about 146 degrees, roughly 73 degrees either
                        // side of its centre. Five bursts of 6 fit in the 32-particle budget
                        // within any 1.4-second window.
                        Enabled = true,
                        Budget = 32,
                        Term = 1.4f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = RGBToVector3(254, 188, 102),
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 6,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0
                                  , 3f),
                        },

                        ReleaseScale = new Range(30, 60),
                        ReleaseSpeed = new Range(120, 260),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle009"),



                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // The colour passes (156,69,41) at half of life (0.7 seconds) and
                                // ends at (215,214,210) at 1.4 seconds. Opacity holds between 1.0
                                // and 0.9 until 1.12 seconds and then fades to zero over the last
                                // 0.28 seconds.
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 250,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, 5)
                            },
                            
                            new ColourInterpolator3
                            {
                                InitialColour = RGBToVector3(255, 192, 118),
                                Median = 0.5f,
                                MedianColour = RGBToVector3(156, 69, 41),
                                FinalColour = RGBToVector3(215, 214, 210),
                                
                            },
                            new OpacityInterpolator3
                            {                                
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                MedianOpacity = 0.9f,
                                FinalOpacity = 0f,
                            },
                            
                           
                        },

                       Direction =  MathHelper.ToRadians(270),
                       ConeAngle =  2.551532f,
                    },
                    
                    
                    // flash at middle of explode
                new PointEmitter
                {
                    Enabled = true,
                    Budget = 6,
                    Term = 0.13f,
                    BlendMode = EmitterBlendMode.Additive,

                    ReleaseColour = RGBToVector3(149, 157, 160),
                    ReleaseOpacity = 1.0f,
                    ReleaseQuantity = 1,

                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0
                              , 0),
                    },

                    ReleaseScale = new Range(612, 612),
                    ReleaseSpeed = new Range(				// post-vel force outwards
                          50, 50),

                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),



                    Modifiers = new ModifierCollection
                        {
                            new OpacityFastFadeModifier
                            {
                            // This flash uses release colour (149,157,160) and has no colour
                            // modifier, so it keeps that tint for its 0.13 seconds. Otherwise it
                            // matches the bomb flash.
                            InitialOpacity = 1f
                            },
                           
                        },
                    },

                }
                



            };
        }





        /// <summary>
        /// Returns the largest and fastest of the three pickup cones, in teal and green tones: term
        /// 1.5 seconds, scale 40 to 80, speed 140 to 280 and spin -5.
        /// </summary>
        private ParticleEffect LoadContent_PickupDisint_01()
        {
            // Uses the same two-emitter structure as the other pickup effects, so anything that
            // triggers one of them can trigger this one the same way.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                        // At 6 particles per trigger with a budget of 32, five bursts fit within
                        // any 1.5-second window. The release colour (64,168,159) is replaced by
                        // the interpolator's colours as each particle ages.
                        Enabled = true,
                        Budget = 32,
                        Term = 1.5f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = RGBToVector3(64, 168, 159),
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 6,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0
                                  , 3f),
                        },

                        ReleaseScale = new Range(40, 80),
                        ReleaseSpeed = new Range(140, 280),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle009"),



                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // Gravity 250 matches the exploder, but the faster launch of up to
                                // 280 carries particles further before they turn back. The colour
                                // passes (31,162,96) at 0.75 seconds, and opacity holds until 1.2
                                // seconds before fading over the last 0.3 seconds.
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 250,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, -5)
                            },
                            
                            new ColourInterpolator3
                            {
                                InitialColour = RGBToVector3(153, 196, 187),
                                Median = 0.5f,
                                MedianColour = RGBToVector3(31, 162, 96),
                                FinalColour = RGBToVector3(227, 243, 110),
                                
                            },
                            new OpacityInterpolator3
                            {                                
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                MedianOpacity = 0.9f,
                                FinalOpacity = 0f,
                            },
                            
                           
                        },

                       Direction =  MathHelper.ToRadians(270),
                       ConeAngle =  2.551532f,
                    },
                    
                    
                    // flash at middle of explode
                new PointEmitter
                {
                    Enabled = true,
                    Budget = 6,
                    Term = 0.13f,
                    BlendMode = EmitterBlendMode.Additive,

                    ReleaseColour = RGBToVector3(153, 196, 187),
                    ReleaseOpacity = 1.0f,
                    ReleaseQuantity = 1,

                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0
                              , 0),
                    },

                    ReleaseScale = new Range(612, 612),
                    ReleaseSpeed = new Range(				// post-vel force outwards
                          50, 50),

                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),



                    Modifiers = new ModifierCollection
                        {
                            new OpacityFastFadeModifier
                            {
                            // The flash's release colour is the same (153,196,187) as the cone's
                            // InitialColour, so the flash and the newly released particles start
                            // with the same tint.
                            InitialOpacity = 1f
                            },
                           
                        },
                    },

                }
                



            };
        }

       


        /// <summary>
        /// Returns a single cone of large yellow particles, with red and green drawn from 0.8 to
        /// 0.9 and blue from 0 to 0.1, and no flash emitter.
        /// </summary>
        private ParticleEffect LoadContent_Firework_01()
        {
            // Scales of 160 to 320 are several times those of the pickup cones, so only a few
            // overlapping particles are needed to fill a wide area.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                     // Six particles per trigger at a 1-second term means the 36-particle budget
                     // covers six bursts a second. Roll starts anywhere from -3 to 3 radians. The
                     // cone spread of 3.551532 radians is about 203 degrees, wider than half a
                     // turn.
                     Budget = 36,
                     Term = 1.0f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = new ColourRange
                        {
                            Red = new Range(0.8f, 0.9f),
                            Green = new Range(0.8f, 0.9f),
                            Blue = new Range(0.0f, 0.1f),
                        },

                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 6,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(-3f, 3f),
                        },

                        ReleaseScale = new Range(160, 320),
                        ReleaseSpeed = new Range(100, 240),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle003"),



                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // Gravity 250 pulls back launches of 100 to 240. A spin of 3
                                // radians per second gives about 3 radians of turn over the
                                // 1-second life. Opacity starts its final fade at 80% of life (0.8
                                // seconds).
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 250,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, 3)
                            },
                            new OpacityInterpolator3
                            {                                
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                FinalOpacity = 0f,
                            },
                            
                           
                        },

                        Direction =  MathHelper.ToRadians(270),
                        ConeAngle =  3.551532f,
                    },

                }



            };
        }




        /// <summary>
        /// Returns a long-lived gold shower: 6 particles per trigger at a 2-second term, so the
        /// budget of 96 allows 16 triggers within any 2-second window.
        /// </summary>
        private ParticleEffect LoadContent_Happy_Stars_01()
        {
            // Uses a single cone emitter with no flash, so the shower has no bright centre.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                        // The white release colour leaves the particle_gold texture's own colours
                        // unaltered. Roll is drawn over the full range from -π to π, so the stars
                        // start at any orientation.
                        Budget = 96,
                        Term = 2.0f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = Color.White.ToVector3(),
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 6,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(-MathHelper.Pi
                                  , MathHelper.Pi),
                        },

                        ReleaseScale = new Range(20, 40),
                        ReleaseSpeed = new Range(140, 320),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\particle_gold"),



                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // A fast-fade modifier is used instead of an opacity curve. The
                                // spin of 2 radians per second gives about 4 radians over the
                                // 2-second life. Launches of 140 to 320 against gravity 250 let
                                // particles travel higher than in the other effects before they
                                // fall.
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 250,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, 2)
                            },
                            new OpacityFastFadeModifier
                            {
                                InitialOpacity = 1f
                            },
                           
                        },

                       Direction =  MathHelper.ToRadians(270),
                       ConeAngle =  2.551532f,
                    },

                }



            };
        }



    }


}
