using System;
using System.Diagnostics;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// Small helpers of the gameplay and physics tests: entering a level the way the levels menu does, tapping the
	/// world, finding the level's blocks.
	/// </summary>
	static class Play
	{
		/// <summary>
		/// Starts the game (tutorials off unless asked) and enters level n through the loading screen, as the levels menu does.
		/// </summary>
		public static GameplayScreen Level(GameHarness h, int n)
		{
			h.ScreenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.Never;
			var screen = new GameplayScreen(n);
			LoadingScreen.Load(h.ScreenManager, BackButtonBehaviour.LevelsMenuScreen, false, PlayerIndex.One, screen);
			h.StepUntil(() => screen.ScreenState == ScreenState.Active, 30f, "level " + n);
			h.StepSeconds(1f); // the camera settles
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

		public static Block[] Gerbils(GameplayScreen screen)
		{
			return Blocks(screen).Where(b => b.IsGameplayRelevant).ToArray();
		}

		[System.Runtime.InteropServices.DllImport("libSDL2-2.0.so.0")]
		static extern void SDL_ShowWindow(IntPtr window);

		/// <summary>Draws a frame and grabs the Xvfb screen into a PNG (for looking at what a player sees).</summary>
		public static void Shot(GameHarness h, string path)
		{
			SDL_ShowWindow(h.Game.Window.Handle); // the harness never calls Run, which shows the window
			int every = h.DrawEvery;
			h.DrawEvery = 1;
			h.Step(1);
			h.DrawEvery = every;
			var p = Process.Start("sh", new[] { "-c", "xwd -root -display \"$DISPLAY\" -silent | convert xwd:- -crop 1280x720+0+0 '" + path + "'" });
			p.WaitForExit();
		}
	}
}
