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
		/// Enters level n through the loading screen, as the levels menu does (tutorials off unless asked for), waits
		/// until it is active and lets the camera settle for settleSeconds.
		/// </summary>
		public static GameplayScreen Level(GameHarness h, int n, float settleSeconds = 1f, bool tutorialsOff = true)
		{
			if (tutorialsOff)
			{
				h.ScreenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.Never;
			}
			var screen = new GameplayScreen(n);
			LoadingScreen.Load(h.ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, PlayerIndex.One, screen);
			h.StepUntil(() => screen.ScreenState == ScreenState.Active, 30f, "level " + n);
			h.StepSeconds(settleSeconds);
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

		/// <summary>Runs one frame with drawing.</summary>
		public static void DrawFrame(GameHarness h)
		{
			int every = h.DrawEvery;
			h.DrawEvery = 1;
			h.Step(1);
			h.DrawEvery = every;
		}

		/// <summary>One finger down at start, moved by step each frame, then lifted.</summary>
		public static void Drag(GameHarness h, Vector2 start, Vector2 step, int frames)
		{
			GameHarness.Finger(1, TouchLocationState.Pressed, start);
			h.Step();
			for (int i = 1; i <= frames; i++)
			{
				GameHarness.Finger(1, TouchLocationState.Moved, start + i * step);
				h.Step();
			}
			GameHarness.Finger(1, TouchLocationState.Released, start + frames * step);
			h.Step();
		}

		/// <summary>Two fingers down; the first moves by step each frame, the second by -step; then both lift.</summary>
		public static void Pinch(GameHarness h, Vector2 start1, Vector2 start2, Vector2 step, int frames)
		{
			GameHarness.Finger(2, TouchLocationState.Pressed, start1);
			GameHarness.Finger(3, TouchLocationState.Pressed, start2);
			h.Step();
			for (int i = 1; i <= frames; i++)
			{
				GameHarness.Finger(2, TouchLocationState.Moved, start1 + i * step);
				GameHarness.Finger(3, TouchLocationState.Moved, start2 - i * step);
				h.Step();
			}
			GameHarness.Finger(2, TouchLocationState.Released, start1 + frames * step);
			GameHarness.Finger(3, TouchLocationState.Released, start2 - frames * step);
			h.Step();
		}
	}
}
