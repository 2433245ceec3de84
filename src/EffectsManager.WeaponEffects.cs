/*
 * Builds four particle effects, a fuse spark, a bomb blast, a disintegration burst and a smaller
 * explosion, on the ProjectMercury particle library. Each factory method creates a fresh
 * ParticleEffect whose emitters, modifiers and textures are fully set up in one object
 * initializer, and returns it. Every texture is loaded through the shared _contentManager, so that
 * field must be ready before any of these methods runs. The methods share no state with one
 * another apart from that content manager.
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
using ProjectMercury.Controllers;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace GP
{
    public sealed partial class EffectsManager : DrawableGameComponent, IEffectsManager, ILoadContentDeferrable, IEffectsManagerUpsell
    {
        #region Effect Constructors
        /// <summary>
        /// Spark effect for a lit fuse: orange additive sprites that stay where they are released
        /// and fade out.
        /// </summary>
        private ParticleEffect LoadContent_Fuse_01()
        {
// Budget caps live particles at 42 and two are released per trigger, so with a 1.2 second lifetime
// up to 21 triggers can have particles alive at once before the budget is used up.
ParticleEffect retVal =
new ParticleEffect
{
	Emitters = new EmitterCollection
	{
		new PointEmitter
		{
			// A release speed of 0 to 0 keeps each spark at its spawn point, so the damping
			// modifier has no motion to slow.
			Enabled = true,
			Budget = 42,
			Term = 1.2f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(1.0f, 0.5f, 0.0f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 2,
			ReleaseRotation = new RotationRange { Roll = new Range(0f, 0f) },
			ReleaseScale = new Range(56f, 72f),
			ReleaseSpeed = new Range(0f, 0f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),
			Modifiers = new ModifierCollection
			{
				new DampingModifier
				{ DampingCoefficient = 2f },
				new OpacityInterpolator3
				{ InitialOpacity = 1f, Median = 0.85f, FinalOpacity = 0f }
			}
		}
	}
};

// The controller is added after construction because the emitter's Controllers list is not set in
// the initializer; it moves every trigger by 10 on X and -35 on Y from the position passed in.
retVal.Emitters[0].Controllers.AddLast
(
new TriggerOffsetController
{
 TriggerOffset = new Vector3(10f, -35f, 0)
}
);

// A new ParticleEffect comes back from each call, so separate callers never share emitters or
// particle pools.
return retVal;
        }

        /// <summary>
        /// Bomb blast built from four layered emitters: grey smoke, a wide additive glow, fast
        /// shell fragments and a short flash.
        /// </summary>
        private ParticleEffect LoadContent_Bomb_01()
        {
// Emitters are stored in this order, so index 0 is the smoke and index 3 is the flash, for any
// code that reaches them by position.
ParticleEffect retVal =
new ParticleEffect
{
	Emitters = new EmitterCollection
	{
		new CircleEmitter
		{
			// Roll is picked from minus pi to pi, giving each puff a random full-circle rotation;
			// with Shell and Radiate set, puffs start on the 10-unit ring and move outward at 0 to
			// 128 while growing from 56 to 280.
			Enabled = true,
			Budget = 24,
			Term = 2.5f,
			BlendMode = EmitterBlendMode.Alpha,
			ReleaseColour = new Vector3(0.5058f,0.5058f,0.5058f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 4,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(16f, 16f),
			ReleaseSpeed = new Range(0f, 128f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\SmokeCloud_01"),
			Modifiers = new ModifierCollection
			{
				new ScaleInterpolator2
				{ InitialScale = 56f, FinalScale = 280f },
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 0.5f)	},
				new OpacityInterpolator3
				{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f }
			},
			Radius = 10f,
			Shell = true,
			Radiate = true
		},

		new CircleEmitter
		{
			Enabled = true,
			Budget = 48,
			Term = 1f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(1f,1f,1f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 8,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(112f, 672f),
			ReleaseSpeed = new Range(0f, 0f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle007"),
			Modifiers = new ModifierCollection
			{
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 1f)	},
				new OpacityInterpolator3
				{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f }
			},
			Radius = 1f,
			Shell = true,
			Radiate = true
		},

		new CircleEmitter
		{
			Enabled = true,
			Budget = 48,
			Term = 1.3f,
			BlendMode = EmitterBlendMode.Alpha,
			ReleaseColour = new Vector3(1f,1f,1f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 8,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(24f, 48f),
			ReleaseSpeed = new Range(200f, 350f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\BombShell_B"),
			Modifiers = new ModifierCollection
			{
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 1f)	},
				new OpacityInterpolator3
				{ InitialOpacity = 1f, Median = 0.9f, FinalOpacity = 0f }
			},
			Radius = 20f,
			Shell = true,
			Radiate = true
		},

		new PointEmitter
		{
			Enabled = true,
			Budget = 6,
			Term = 0.13f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(1f,1f,1f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 1,
			ReleaseRotation = new RotationRange { Roll = new Range(0f, 0f) },
			ReleaseScale = new Range(512f, 512f),
			ReleaseSpeed = new Range(50f, 50f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),
			Modifiers = new ModifierCollection
			{
				new OpacityFastFadeModifier
				{ InitialOpacity = 1f }
			}
		}
	}
};

// With a Term of 0.13 seconds and one particle per trigger, the flash emitter's budget of 6 lets
// up to six flashes overlap before new ones are dropped.
return retVal;
        }

        /// <summary>
        /// Disintegration effect in two green additive rings, one moving inward and one moving
        /// outward.
        /// </summary>
        private ParticleEffect LoadContent_Disint_01()
        {
// Both emitters release 16 particles per trigger against a budget of 32, so just two triggers can
// be alive at the same moment per emitter.
ParticleEffect retVal =
new ParticleEffect
{
	Emitters = new EmitterCollection
	{
		new CircleEmitter
		{
			// Particles spawn on the edge of a 120-unit circle; radiating with a negative speed of
			// -160 to -150 sends them toward the centre while they shrink from 230 to 0, so they
			// close in on the middle.
			Enabled = true,
			Budget = 32,
			Term = 0.7f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(0.5058f,1f,0.5058f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 16,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(48f, 96f),
			ReleaseSpeed = new Range(-160f, -150f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Electric02"),
			Modifiers = new ModifierCollection
			{
				new ScaleInterpolator2
				{ InitialScale = 230f, FinalScale = 0f },
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 7f)	},
				new OpacityFastFadeModifier
				{ InitialOpacity = 1f }
			},
			Radius = 120f,
			Shell = true,
			Radiate = true
		},

		new CircleEmitter
		{
			Enabled = true,
			Budget = 32,
			Term = 1.2f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(0.3058f,1f,0.6058f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 16,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(48f, 96f),
			ReleaseSpeed = new Range(190f, 200f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Electric03"),
			Modifiers = new ModifierCollection
			{
				new ScaleInterpolator2
				{ InitialScale = 256f, FinalScale = 16f },
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 6f)	},
				new OpacityFastFadeModifier
				{ InitialOpacity = 1f }
			},
			Radius = 1f,
			Shell = true,
			Radiate = true
		}
	}
};

// The second emitter starts at radius 1 with positive speed, so its particles move outward as the
// first ring moves inward.
return retVal;
        }

        /// <summary>
        /// Smaller explosion: grey smoke that brightens as it spreads, plus an orange additive
        /// core.
        /// </summary>
        private ParticleEffect LoadContent_Exploder_01()
        {
// Release scale is 16, but ScaleInterpolator2 sets particle size from 96 up to 256 over each
// lifetime, so the 16 is only the value before the modifier runs.
ParticleEffect retVal =
new ParticleEffect
{
	Emitters = new EmitterCollection
	{
		new CircleEmitter
		{
			// ColourInterpolator2 moves smoke from 0.5058 grey to 0.9019 grey, so puffs lighten as
			// they age; 36 budget at 6 per trigger over 1.5 seconds allows six overlapping
			// triggers.
			Enabled = true,
			Budget = 36,
			Term = 1.5f,
			BlendMode = EmitterBlendMode.Alpha,
			ReleaseColour = new Vector3(0.5058f,0.5058f,0.5058f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 6,
			ReleaseRotation = new RotationRange { Roll = new Range(-3.1415926535897f, 3.1415926535897f) },
			ReleaseScale = new Range(16f, 16f),
			ReleaseSpeed = new Range(0f, 48f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle004"),
			Modifiers = new ModifierCollection
			{
				new ScaleInterpolator2
				{ InitialScale = 96f, FinalScale = 256f },
				new DampingModifier
				{ DampingCoefficient = 1f },
				new RotationModifier
				{ RotationRate = new Vector3(0f, 0f, 2f)	},
				new ColourInterpolator2
				{ InitialColour = new Vector3(0.5058f, 0.5058f, 0.5058f), FinalColour = new Vector3(0.9019f, 0.9019f, 0.9019f) },
				new OpacityFastFadeModifier
				{ InitialOpacity = 1f }
			},
			Radius = 1.5f,
			Shell = true,
			Radiate = true
		},

		new PointEmitter
		{
			Enabled = true,
			Budget = 36,
			Term = 1f,
			BlendMode = EmitterBlendMode.Additive,
			ReleaseColour = new Vector3(1f,0.5f,0f),
			ReleaseOpacity = 1f,
			ReleaseQuantity = 6,
			ReleaseRotation = new RotationRange { Roll = new Range(0f, 0f) },
			ReleaseScale = new Range(64f, 128f),
			ReleaseSpeed = new Range(50f, 100f),
			BillboardStyle = BillboardStyle.Scaled,
						ParticleTexture = _contentManager.Load<Texture2D>("Textures\\Effects\\Particle005"),
			Modifiers = new ModifierCollection
			{
				new DampingModifier
				{ DampingCoefficient = 2f },
				new OpacityFastFadeModifier
				{ InitialOpacity = 1f }
			}
		}
	}
};

// The orange core uses damping 2 against the smoke's 1, so its 50 to 100 speed dies off faster and
// it stays nearer the centre.
return retVal;
        }

        #endregion
    }
}
