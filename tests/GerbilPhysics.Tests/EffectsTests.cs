using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GP;
using Microsoft.Xna.Framework;
using ProjectMercury;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class EffectsTests
	{
		/// <summary>
		/// A bomb going off in level 1 makes the game's own EffectsManager show the explosion's particles and
		/// the floating score texts; each particle and text is aged by the manager's updates and removed when its life ends.
		/// </summary>
		[Fact]
		public void ABombGoingOff_ShowsItsParticlesAndScoreTexts_UntilTheirLivesEnd()
		{
			using var h = GameHarness.StartToMainMenu();
			var level = Play.Level(h, 1);
			var effects = h.ScreenManager.EffectsManager;

			h.Tap(level.Camera.ToScreenPositionFromWorld(new Vector2(640, 432)));
			h.StepUntil(() => LiveParticles(effects, ParticleEffectType.Bomb_01) > 0, 4f, "the bomb's explosion");
			int atExplosion = LiveParticles(effects, ParticleEffectType.Bomb_01);

			// the flash and the shells live about a second, the smoke longer
			h.StepSeconds(1.2f);
			int later = LiveParticles(effects, ParticleEffectType.Bomb_01);
			Assert.InRange(later, 1, atExplosion - 1);

			h.StepUntil(() => ActiveTexts(effects).Any(t => int.TryParse(t.Text, out _)), 4f, "a floating score text");
			var texts = ActiveTexts(effects).ToArray();

			h.StepUntil(() => LiveParticles(effects, ParticleEffectType.Bomb_01) == 0, 3f, "the end of the explosion");
			h.StepSeconds(1.5f);
			Assert.All(texts, t => Assert.False(t.IsActive));
		}

		/// <summary>
		/// The timers and interpolators of a level: a second after the start the level's timer reveals the threshold
		/// line, whose interpolator thickens it (and thins it again).
		/// </summary>
		[Fact]
		public void ALevelStart_PulsesTheThresholdLine()
		{
			using var h = GameHarness.StartToMainMenu();
			var level = Play.Level(h, 1, 0f);

			var line = GameHarness.Field<LineBrush>(level.Threshold, "_lineBrushBorder");
			float normal = line.Thickness;
			h.StepUntil(() => line.Thickness > normal + 5f, 6f, "the threshold line's pulse");
		}

		static int LiveParticles(EffectsManager effects, ParticleEffectType type)
		{
			var list = GameHarness.Field<List<ParticleEffect>>(effects, "_particleEffectsServices");
			var index = GameHarness.Field<Dictionary<ParticleEffectType, int>>(effects, "_particleEffectsIndex");
			return list[index[type]].Emitters.Sum(e => e.ActiveCount);
		}

		sealed class TextEffect
		{
			readonly object _data;
			public TextEffect(object data) { _data = data; }
			public string Text { get { return (string)_data.GetType().GetField("text").GetValue(_data); } }
			public bool IsActive { get { return (bool)_data.GetType().GetField("isActive").GetValue(_data); } }
		}

		static IEnumerable<TextEffect> ActiveTexts(EffectsManager effects)
		{
			return GameHarness.Field<IList>(effects, "_textList").Cast<object>().Select(d => new TextEffect(d)).Where(t => t.IsActive).ToList();
		}
	}
}
