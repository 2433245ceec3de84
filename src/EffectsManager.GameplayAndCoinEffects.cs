using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using ProjectMercury;
using ProjectMercury.Modifiers;
using ProjectMercury.Emitters;

namespace GP
{
    public sealed partial class EffectsManager : DrawableGameComponent, IEffectsManager, ILoadContentDeferrable, IEffectsManagerUpsell
    {
        #region Creation Shorter Overloads

        public int CreateTextEffect_GlowHUD(Vector2 origin, string text, Color color)
        {
            return CreateTextEffect_GlowHUD(origin, text, color, 1f);
        }

        //Debug marker, in HUD coordinates
        public int CreateHighlightEffect(Rectangle rect)
        {
            return CreateHighlightEffect(rect, 3.5f, null, Vector2.Zero, false);
        }

        #endregion

        #region Effect Constructors (gameplay world)

        //Sparks trailing a gerbil block hit hard by a bomb
        private ParticleEffect LoadContent_GerbilSparks_01()
        {
            // Two sparks per trigger that live 0.6 s. A budget of 48 covers 24 triggers in that
            // time; releases beyond it are dropped until old sparks die.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // Additive blending makes the orange add light. Damping 2 slows the sparks
                    // soon after release, and the full roll range turns each one at random.
                    Enabled = true, // Toggles on/off
                    Budget = 48, // Maximum number of particles
                    Term = 0.6f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Additive,
                    ReleaseColour = new Vector3(1.0f, 0.5f, 0.0f),
                    ReleaseOpacity = 1f, // Opacity of the particle.
                    ReleaseQuantity = 2, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(24, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(10, 40), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Scaled,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle005"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new DampingModifier{ DampingCoefficient = 2f },
                        new OpacityFastFadeModifier{ InitialOpacity = 1f },
                    }
                }
                }
            };

            return o_particleEffect;
        }

        //Small puff of smoke where a block hits something hard
        private ParticleEffect LoadContent_SmokePuff_03()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new CircleEmitter
                {
                    // Shell and Radiate release on the edge of a 4 unit circle, moving outward.
                    // The scale interpolator grows each puff from 24 to 96 over its 1.2 s. The
                    // budget of 24 holds six triggers of 4.
                    Enabled = true, // Toggles on/off
                    Budget = 24, // Maximum number of particles
                    Term = 1.2f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = new Vector3(0.5058f, 0.5058f, 0.5058f),
                    ReleaseOpacity = 1f, // Opacity of the particle.
                    ReleaseQuantity = 4, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(16, 16), // The scale of the individual particle
                    ReleaseSpeed = new Range(10, 40), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Scaled,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\SmokeCloud_01"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new ScaleInterpolator2{ InitialScale = 24f, FinalScale = 96f },
                        new DampingModifier{ DampingCoefficient = 1f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 0.5f) },
                        new OpacityInterpolator3{ InitialOpacity = 0.8f, Median = 0.6f, FinalOpacity = 0f },
                    },
                    Radius = 4f,
                    Shell = true,
                    Radiate = true
                }
                }
            };

            return o_particleEffect;
        }

        //Block scored at a medium combo: hearts and stars
        private ParticleEffect LoadContent_Happy_Blend_01()
        {
            // A heart emitter and a coin emitter. Both are aimed at 270 degrees, against gravity
            // along +Y at 250. At 280 a particle rises roughly 280² / 500 ≈ 157 units before
            // falling, within its 2 s term.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // Hearts keep a roll of 0 to 0.3 rad, so they stay nearly upright. Coins take
                    // any roll and a wider cone: 2.55 rad against 2.15, about 146 against 123
                    // degrees.
                    Budget = 48, // Maximum number of particles
                    Term = 2f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 4, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0, 0.3f), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(140, 280), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 250f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f },
                    },
                    Direction = MathHelper.ToRadians(270),
                    ConeAngle = 2.151532f
                },
                new ConeEmitter
                {
                    Budget = 48, // Maximum number of particles
                    Term = 2f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 4, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(140, 320), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_gold"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 250f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityFastFadeModifier{ InitialOpacity = 1f },
                    },
                    Direction = MathHelper.ToRadians(270),
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }

        //Block scored at a high combo: hearts
        private ParticleEffect LoadContent_Happy_Hearts_01()
        {
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // Double the quantity and budget of the heart emitter in the blend effect,
                    // with a longer 2.5 s term and a wider cone.
                    Budget = 96, // Maximum number of particles
                    Term = 2.5f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = 8, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0, 0.3f), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(20, 40), // The scale of the individual particle
                    ReleaseSpeed = new Range(140, 320), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_heart"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 250f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityInterpolator3{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f },
                    },
                    Direction = MathHelper.ToRadians(270),
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }

        //Sparkles on the threshold line where a block scored
        private ParticleEffect LoadContent_ScoreSparks_01()
        {
            // Twelve sparks per trigger, so the budget of 48 holds four triggers within the 0.8 s
            // term.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new PointEmitter
                {
                    // Each spark gets a colour drawn from the warm ranges. Opacity eases from 1 to
                    // 0.9 over the first 80% of life, then falls to 0 in the last 20%.
                    Enabled = true, // Toggles on/off
                    Budget = 48, // Maximum number of particles
                    Term = 0.8f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Additive,
                    ReleaseColour = new ColourRange
                    {
                        Red = new Range(0.9f, 1.0f),
                        Green = new Range(0.8f, 0.9f),
                        Blue = new Range(0.3f, 0.5f),
                    },
                    ReleaseOpacity = 1f, // Opacity of the particle.
                    ReleaseQuantity = 12, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(0, 3f), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(16, 32), // The scale of the individual particle
                    ReleaseSpeed = new Range(60, 140), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle009"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new DampingModifier{ DampingCoefficient = 2f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 6) },
                        new OpacityInterpolator3{ InitialOpacity = 1.0f, Median = 0.8f, MedianOpacity = 0.9f, FinalOpacity = 0f },
                    }
                }
                }
            };

            return o_particleEffect;
        }

        //Watermelon (and toad) burst
        private ParticleEffect LoadContent_Watermelon_01()
        {
            // The three colours are the start, half-life and end colours of the burst. The last
            // argument is the spin in radians per second; the pumpkin turns the other way.
            return LoadContent_FloraBurst(RGBToVector3(235, 70, 80), RGBToVector3(190, 40, 50), RGBToVector3(90, 160, 70), 5);
        }

        //Pumpkin burst
        private ParticleEffect LoadContent_Pumpkin_01()
        {
            return LoadContent_FloraBurst(RGBToVector3(255, 150, 40), RGBToVector3(200, 90, 20), RGBToVector3(240, 200, 120), -5);
        }

        //Burst of any other flora
        private ParticleEffect LoadContent_FloraGeneric_01()
        {
            return LoadContent_FloraBurst(RGBToVector3(120, 200, 80), RGBToVector3(60, 130, 40), RGBToVector3(200, 220, 120), 5);
        }

        //A flora item bursting in its colours, with a flash at the middle
        private ParticleEffect LoadContent_FloraBurst(Vector3 colour, Vector3 medianColour, Vector3 finalColour, float spin)
        {
            // Eight particles per trigger with a budget of 32, so four bursts can overlap within
            // the 1.2 s term. The colour passes from colour to medianColour at half life, then to
            // finalColour.
            return new ParticleEffect
            {
                Emitters = new EmitterCollection
                {
                    new ConeEmitter
                    {
                        Enabled = true,
                        Budget = 32,
                        Term = 1.2f,
                        BlendMode = EmitterBlendMode.Alpha,

                        ReleaseColour = colour,
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 8,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0, 3f),
                        },

                        ReleaseScale = new Range(20, 40),
                        ReleaseSpeed = new Range(120, 240),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle009"),

                        Modifiers = new ModifierCollection
                        {
                            new LinearGravityModifier
                            {
                                // Gravity along +Y against a cone aimed at 270 degrees throws the
                                // pieces up and lets them fall.
                                GravityVector = new Vector3(0, 1, 0),
                                Strength = 250,
                            },
                            new RotationModifier
                            {
                                RotationRate = new Vector3(0, 0, spin)
                            },
                            new ColourInterpolator3
                            {
                                InitialColour = colour,
                                Median = 0.5f,
                                MedianColour = medianColour,
                                FinalColour = finalColour,
                            },
                            new OpacityInterpolator3
                            {
                                InitialOpacity = 1.0f,
                                Median = 0.8f,
                                MedianOpacity = 0.9f,
                                FinalOpacity = 0f,
                            },
                        },

                        Direction = MathHelper.ToRadians(270),
                        ConeAngle = 2.551532f,
                    },

                    // flash at middle of burst
                    new PointEmitter
                    {
                        Enabled = true,
                        Budget = 6,
                        Term = 0.13f,
                        BlendMode = EmitterBlendMode.Additive,

                        ReleaseColour = colour,
                        ReleaseOpacity = 1.0f,
                        ReleaseQuantity = 1,

                        ReleaseRotation = new RotationRange
                        {
                            Roll = new Range(0, 0),
                        },

                        ReleaseScale = new Range(400, 400),
                        ReleaseSpeed = new Range(50, 50),

                        BillboardStyle = BillboardStyle.Aligned,
                        ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),

                        Modifiers = new ModifierCollection
                        {
                            new OpacityFastFadeModifier
                            {
                                InitialOpacity = 1f
                            },
                        },
                    },
                }
            };
        }

        //Weather: snow, triggered above the centre of the play area, drifting down over its width
        private ParticleEffect LoadContent_Snow_01()
        {
            // Radius 900 with Shell and Radiate off releases anywhere in a disc of radius 900
            // around the trigger point, each flake in its own direction.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new CircleEmitter
                {
                    // Four flakes per trigger living 12 s, so the budget of 192 holds 48 triggers.
                    // Opacity rises from 0 to 0.9 over the first 1.2 s, then fades to 0 by the
                    // end.
                    Enabled = true, // Toggles on/off
                    Budget = 192, // Maximum number of particles
                    Term = 12f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = Color.White.ToVector3(),
                    ReleaseOpacity = 1f, // Opacity of the particle.
                    ReleaseQuantity = 4, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(8, 20), // The scale of the individual particle
                    ReleaseSpeed = new Range(0, 20), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle003"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 30f },
                        new DampingModifier{ DampingCoefficient = 0.5f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 1) },
                        new OpacityInterpolator3{ InitialOpacity = 0f, Median = 0.1f, MedianOpacity = 0.9f, FinalOpacity = 0f },
                    },
                    Radius = 900f,
                    Shell = false,
                    Radiate = false
                }
                }
            };

            return o_particleEffect;
        }

        //Weather: glowing motes, triggered below the centre of the play area, rising slowly over its width
        private ParticleEffect LoadContent_Motes_01()
        {
            // Negative Y gravity at 20 makes the motes rise, against the falling snow.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new CircleEmitter
                {
                    // Two motes per trigger living 10 s, so the budget of 96 holds 48 triggers.
                    // Opacity fades in over the first 2 s, peaks at 0.8, then fades out.
                    Enabled = true, // Toggles on/off
                    Budget = 96, // Maximum number of particles
                    Term = 10f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Additive,
                    ReleaseColour = new ColourRange
                    {
                        Red = new Range(0.9f, 1.0f),
                        Green = new Range(0.8f, 0.9f),
                        Blue = new Range(0.4f, 0.6f),
                    },
                    ReleaseOpacity = 1f, // Opacity of the particle.
                    ReleaseQuantity = 2, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(6, 14), // The scale of the individual particle
                    ReleaseSpeed = new Range(0, 15), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Spherical,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\Particle005"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, -1.0f, 0), Strength = 20f },
                        new DampingModifier{ DampingCoefficient = 0.4f },
                        new OpacityInterpolator3{ InitialOpacity = 0f, Median = 0.2f, MedianOpacity = 0.8f, FinalOpacity = 0f },
                    },
                    Radius = 900f,
                    Shell = false,
                    Radiate = false
                }
                }
            };

            return o_particleEffect;
        }

        #endregion

        #region Effect Constructors (score overlay)

        //Coins bursting from the gold chest
        private ParticleEffect LoadContent_MenuCoinsGold_01()
        {
            // Gold gives the most coins and the fastest top speed: 24 up to 320, against 16 up to
            // 280 for silver and 10 up to 240 for bronze.
            return LoadContent_MenuCoins(Color.White.ToVector3(), 24, 320);
        }

        //Coins bursting from the silver chest
        private ParticleEffect LoadContent_MenuCoinsSilver_01()
        {
            return LoadContent_MenuCoins(RGBToVector3(200, 205, 215), 16, 280);
        }

        //Coins bursting from the bronze chest
        private ParticleEffect LoadContent_MenuCoinsBronze_01()
        {
            return LoadContent_MenuCoins(RGBToVector3(205, 127, 50), 10, 240);
        }

        //Coins bursting from a chest: particle_gold tinted with the chest's colour
        private ParticleEffect LoadContent_MenuCoins(Vector3 colour, int quantity, float maximumSpeed)
        {
            // The budget stays 48 for every chest. Within the 2 s term that holds two gold bursts,
            // three silver or four bronze; further releases are dropped until coins die.
            ParticleEffect o_particleEffect;
            o_particleEffect = new ParticleEffect
            {
                Emitters = new EmitterCollection {
                new ConeEmitter
                {
                    // The tint multiplies the gold texture, so white leaves the gold unchanged.
                    Budget = 48, // Maximum number of particles
                    Term = 2f, // Lifetime of a particle, in seconds
                    BlendMode = EmitterBlendMode.Alpha,
                    ReleaseColour = colour,
                    ReleaseOpacity = 1, // Opacity of the particle.
                    ReleaseQuantity = quantity, // Number of particles released each trigger
                    ReleaseRotation = new RotationRange
                    {
                        Roll = new Range(-MathHelper.Pi, MathHelper.Pi), // The Roll for a particle, in radians
                    },
                    ReleaseScale = new Range(24, 44), // The scale of the individual particle
                    ReleaseSpeed = new Range(140, maximumSpeed), // The speed of the individual particle
                    BillboardStyle = BillboardStyle.Aligned,
                    ParticleTexture = _contentManager.Load<Texture2D>(@"Textures\Effects\particle_gold"),

                    // The Modifiers used to affect particles
                    Modifiers = new ModifierCollection
                    {
                        new LinearGravityModifier{ GravityVector = new Vector3(0f, 1.0f, 0), Strength = 250f },
                        new RotationModifier{ RotationRate = new Vector3(0, 0, 2) },
                        new OpacityFastFadeModifier{ InitialOpacity = 1f },
                    },
                    Direction = MathHelper.ToRadians(270),
                    ConeAngle = 2.551532f
                }
                }
            };

            return o_particleEffect;
        }

        #endregion
    }
}
