/*
 * Builds particle effects in code for the effects manager, files each loaded effect under its
 * ParticleEffectType, and unloads its content. It also holds the per-item records for floating
 * text and highlights, plus an RGB helper. LoadContent_EffectFromSample assembles one point
 * emitter with modifiers and controllers, initialises it and gives it a texture.
 * LoadContentFromCode_ParticleEffect initialises a finished effect's emitters and adds it to the
 * shared effect list and type index.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
	using ProjectMercury.Renderers;
using ProjectMercury;
#endregion

namespace GP
{
    public sealed partial class EffectsManager: Microsoft.Xna.Framework.DrawableGameComponent, IEffectsManager
    {
        /// <summary>
        /// Builds a one-emitter sample effect in code, then keeps adjusting that emitter after
        /// construction through Emitters[0].
        /// </summary>
        private void LoadContent_EffectFromSample()
        {
            //create a new effect
            ParticleEffect particleEffect = new ParticleEffect()
            {
                Emitters = new ProjectMercury.Emitters.EmitterCollection {
                    new ProjectMercury.Emitters.PointEmitter {
                        // Each release emits 5 particles, with scale taken from 64 to 128 and
                        // starting roll from -pi to pi, so particles can start at any angle.
                        Budget = 20,
                        Term = 3,
                        BlendMode = ProjectMercury.Emitters.EmitterBlendMode.Alpha,
ReleaseColour = Color.SteelBlue.ToVector3(),
ReleaseOpacity = 1.00f,
ReleaseQuantity = 5,
ReleaseRotation = new ProjectMercury.RotationRange { Roll = new ProjectMercury.Range(-MathHelper.Pi, MathHelper.Pi) },
ReleaseScale = new ProjectMercury.Range(64, 128),
ReleaseSpeed = 25.0f,
Modifiers = new ProjectMercury.Modifiers.ModifierCollection
{
	new ProjectMercury.Modifiers.OpacityFastFadeModifier {
	InitialOpacity=0.25f
	},

	new ProjectMercury.Modifiers.ColourInterpolator2
	{
	InitialColour = Color.Purple.ToVector3(), 
	FinalColour = Color.WhiteSmoke.ToVector3()
	},

new ProjectMercury.Modifiers.RotationModifier() {  RotationRate = new Vector3()
                { X = 0, Y = 0, Z = 1} }
}

                    }
                } 
            };

		particleEffect.Emitters[0].BillboardStyle = default(ProjectMercury.BillboardStyle);

		(particleEffect.Emitters[0].Modifiers[1] as ProjectMercury.Modifiers.ColourInterpolator2).InitialColour = Color.Red.ToVector3(); 

		// The three controllers are appended in turn to the emitter's controller list, so they
		// keep this order.
		ProjectMercury.Controllers.AbstractController shouldBeAtZ
			= new ProjectMercury.Controllers.TriggerOffsetController() { TriggerOffset = new Vector3 { X = 0, Y = 100f, Z = 0 } };
		particleEffect.Emitters[0].Controllers.AddLast(shouldBeAtZ);

		ProjectMercury.Controllers.AbstractController limiter = new ProjectMercury.Controllers.TimedReleaseQuantityController();
		particleEffect.Emitters[0].Controllers.AddLast(limiter);

		ProjectMercury.Controllers.AbstractController shouldBeFiftyFiftyRot
			= new ProjectMercury.Controllers.TriggerRotationController() { TriggerRotation = new Vector3(0, 0.707f, 0) };
		particleEffect.Emitters[0].Controllers.AddLast(shouldBeFiftyFiftyRot);

		particleEffect.Emitters[0].Initialise();

		particleEffect.Emitters[0].ParticleTexture = Game.Content.Load<Texture2D>("particle_heart");
        }
        private void LoadContentFromCode_ParticleEffect(ParticleEffect particleEffect, ParticleEffectType pet)
        {
            //then add the effect
            foreach (var emitter in particleEffect.Emitters)
            {
                // Every emitter is initialised before the effect is stored, so a caller can pass
                // in an effect whose emitters are not yet initialised.
                emitter.Initialise();
            }
            _particleEffectsServices.Add(particleEffect);
            // The type is mapped to the counter's current value, and only then is the counter
            // advanced, so each effect loaded here gets the next number in sequence.
            _particleEffectsIndex.Add(pet, _particleEffectLoadingIndex);
            _particleEffectLoadingIndex++;
        }
        protected override void UnloadContent() {
            // Unloading the manager's content manager releases every asset loaded through it,
            // before the base component runs its own unload.
            _contentManager.Unload();
            base.UnloadContent();
        }
        private class TextData {
            public int Handle;
            public bool isActive;
            public bool isUsingWorldCamera;
            public bool isUsingShadow;
            public string text;
            public float currentAge;
            public float maxAge;
            public Vector2 currentPosition;
            public Vector2 orginalPosition;
            public Vector2 direction;
            public float speed;
            public float startScale;
            public float currentScale;
            public float maxExtraScale;
            public Color color;
            public Color colorOrig;
            public Color shadowColor;
            public Color shadowColorOrig;
        }
        /// <summary>
        /// This is a struct, unlike TextData, which is a class, so reading one out of a collection
        /// gives a copy, and a change must be written back to take effect.
        /// </summary>
        private struct HighlightData {
            public bool isActive;
            public bool isUsingWorldCamera;
            public bool deletionIsRequested;
            public float currentAge;
            public float maxAge;
            public float pulseFreq;
            public float pulse;
            public Vector2 lineTopOrigin;
            public Vector2 lineBottomOrigin;
            public Vector2 lineLeftOrigin;
            public Vector2 lineRightOrigin;
            public Vector2 lineTopScale;
            public Vector2 lineBottomScale;
            public Vector2 lineLeftScale;
            public Vector2 lineRightScale;
            public float currentScale;
            public float maxExtraScale;
            public Color color;
            public Color colorOrig;
            public Color shadowColor;
            public Color shadowColorOrig;
            public string desc;
            public Vector2 descLoc;
        }
        public static Vector3 RGBToVector3(byte r, byte g, byte b)
        {
            // Scales each byte from 0-255 to the 0-1 range a Vector3 colour uses; for example,
            // (255, 128, 0) gives (1, about 0.502, 0).
            return new Vector3(r / 255f, g / 255f, b / 255f);
        }
    }
}
