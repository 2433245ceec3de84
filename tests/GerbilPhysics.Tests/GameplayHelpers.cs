using System;
using System.Linq;
using System.Reflection;
using GP;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// Small helpers of the gameplay and physics tests: entering a level the way the levels menu does, tapping,
	/// touching with fingers, reading a screen's private state.
	/// </summary>
	static class Play
	{
		/// <summary>
		/// Enters level n through the loading screen, as the levels menu does (tutorials off), and lets the camera settle.
		/// </summary>
		public static GameplayScreen Level(GameHarness h, int n)
		{
			h.ScreenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.Never;
			var screen = new GameplayScreen(n);
			LoadingScreen.Load(h.ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, PlayerIndex.One, screen);
			h.StepUntil(() => screen.ScreenState == ScreenState.Active, 30f, "level " + n);
			h.StepSeconds(1f);
			return screen;
		}

		public static void TapWorld(this GameHarness h, GameplayScreen screen, float x, float y)
		{
			h.Tap(screen.Camera.ToScreenPositionFromWorld(new Vector2(x, y)));
		}

		public static void TapHUD(this GameHarness h, GameplayScreen screen, float x, float y)
		{
			h.Tap(screen.Camera.ToScreenPositionFromHUD(new Vector2(x, y)));
		}

		public static Block[] Blocks(GameplayScreen screen)
		{
			return screen.World.BodyList.Select(b => b.UserData).OfType<Block>().ToArray();
		}

		/// <summary>The blocks that count for the level (gerbils, not red ones, not ignored ones).</summary>
		public static Block[] Gerbils(GameplayScreen screen)
		{
			return Blocks(screen).Where(b => b.IsGameplayRelevant).ToArray();
		}

		/// <summary>A private or protected field of a game object (or of its base classes).</summary>
		public static T Field<T>(object o, string name)
		{
			for (var type = o.GetType(); type != null; type = type.BaseType)
			{
				var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return (T)field.GetValue(o);
				}
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>Runs one frame with drawing.</summary>
		public static void DrawFrame(GameHarness h)
		{
			int every = h.DrawEvery;
			h.DrawEvery = 1;
			h.Step(1);
			h.DrawEvery = every;
		}

		// MonoGame's own touch input (TouchPanel.AddEvent, what the Android view calls for each finger event): the
		// gestures (drag, pinch) then come from MonoGame's recogniser as on a device.
		static readonly MethodInfo AddTouchEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
			null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

		static void Touch(int finger, TouchLocationState state, Vector2 position)
		{
			AddTouchEvent.Invoke(null, new object[] { finger, state, position });
		}

		/// <summary>One finger down at start, moved by step each frame, then lifted.</summary>
		public static void Drag(GameHarness h, Vector2 start, Vector2 step, int frames)
		{
			Touch(1, TouchLocationState.Pressed, start);
			h.Step();
			for (int i = 1; i <= frames; i++)
			{
				Touch(1, TouchLocationState.Moved, start + i * step);
				h.Step();
			}
			Touch(1, TouchLocationState.Released, start + frames * step);
			h.Step();
		}

		/// <summary>Two fingers down; the first moves by step each frame, the second by -step; then both lift.</summary>
		public static void Pinch(GameHarness h, Vector2 start1, Vector2 start2, Vector2 step, int frames)
		{
			Touch(2, TouchLocationState.Pressed, start1);
			Touch(3, TouchLocationState.Pressed, start2);
			h.Step();
			for (int i = 1; i <= frames; i++)
			{
				Touch(2, TouchLocationState.Moved, start1 + i * step);
				Touch(3, TouchLocationState.Moved, start2 - i * step);
				h.Step();
			}
			Touch(2, TouchLocationState.Released, start1 + frames * step);
			Touch(3, TouchLocationState.Released, start2 - frames * step);
			h.Step();
		}
	}
}
