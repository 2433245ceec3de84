using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using GP;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PerformanceUtility.GameDebugTools;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class ConsoleTests
	{
		// where the overlays are drawn on the 1280x720 screen (ScreenManager's top right, Monitoring's bottom left)
		static readonly Rectangle ScreenStackArea = new Rectangle(925, 5, 160, 80);
		static readonly Rectangle FrameCounterArea = new Rectangle(10, 565, 120, 70);

		/// <summary>
		/// Tab opens the console over the main menu; typed there, "screen s" shows the screen-stack overlay and
		/// "fps on" the frame counter; Tab closes it. Only the debug build has the console; in a build without
		/// DEBUG (dotnet test -c Release) Tab opens nothing.
		/// </summary>
		[Fact]
		public void Tab_OpensTheConsole_WhereScreenS_ShowsTheScreenStack_AndFpsOn_TheFrameCounter()
		{
			using var h = GameHarness.StartToMainMenu();
			var monitoring = (Monitoring)GerbilPhysicsGame.GameServices.GetService(typeof(Monitoring));
			// These are baselines taken before the console is used, so white menu art already in
			// an area does not count as overlay text.
			int stackBefore = WhitePixels(h, ScreenStackArea);
			int counterBefore = WhitePixels(h, FrameCounterArea);

			h.Press(Keys.Tab);
			// A disabled JIT optimizer marks a debug build; a build without DEBUG lacks the
			// attribute or has it false.
			bool debugBuild = typeof(GerbilPhysicsGame).Assembly.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled == true;
			Assert.Equal(debugBuild, DebugSystem.Instance.DebugCommandUI.Focused);
			if (!debugBuild)
			{
				// Outside a debug build, the only check is that Tab left the console unfocused.
				return;
			}
			Type(h, "screen s");
			Type(h, "fps on");
			h.Press(Keys.Tab);
			Assert.False(DebugSystem.Instance.DebugCommandUI.Focused);

			// More than a second passes, so the frame counter has frames behind the rate it
			// reports.
			h.StepSeconds(1.5f);
			Assert.True(h.ScreenManager.TraceEnabledScreen);
			Assert.True(monitoring.Visible);
			Assert.True(monitoring.FrameRate > 0);
			// their white writing
			Assert.InRange(WhitePixels(h, ScreenStackArea), stackBefore + 100, int.MaxValue);
			Assert.InRange(WhitePixels(h, FrameCounterArea), counterBefore + 100, int.MaxValue);
		}

		/// <summary>
		/// The other console commands run without an exception and change what the game shows or says:
		/// the debug overlays, the camera commands, TestManager's scripted run, and the level commands.
		/// </summary>
		[Fact]
		public void TheOtherDebugCommands_RunAndChangeWhatTheGameShows()
		{
			using var h = GameHarness.StartToMainMenu();
			var sm = h.ScreenManager;
			var host = (IDebugCommandHost)GerbilPhysicsGame.GameServices.GetService(typeof(IDebugCommandHost));

			foreach (var command in new[] { "far on", "audio on", "award on", "anim on", "live on" })
			{
				Say(host, command);
			}
			// Each command switches its overlay on. A command that toggled without turning on
			// would fail here.
			Assert.True(sm.DebugPhysicsEnabled && sm.DebugAudioEnabled && sm.DebugAwardsEnabled && sm.DebugAnimationEnabled && sm.DebugLiveEnabled);
			Assert.Contains("Camera debug is on", Say(host, "cam"));
			Assert.Contains("Camera debug info written to output window", Say(host, "camd"));
			Assert.Contains("Camera clamp is off", Say(host, "clamp"));
			Say(host, "gest");
			Assert.True(((MultitouchSimulator)GerbilPhysicsGame.GameServices.GetService(typeof(MultitouchSimulator))).DrawBlobs);
			h.Step(10); // the overlays draw

			// TestManager's continuous run loads a level of its choice after 3 s
			Assert.Contains("testing continuous level play, type 'stop' to end", Say(host, "test c"));
			Menu.WaitActive<GameplayScreen>(h, 8f);
			Assert.Contains("test stopped", Say(host, "test stop"));

			// This acts on the level the continuous run loaded, which is still the open gameplay
			// screen.
			Assert.Contains("level failed", Say(host, "l f"));
			Assert.Equal(LevelStatus.Failed, h.Screen<GameplayScreen>().LevelStatus);

			var level = LoadLevel3(h, host);
			Assert.Contains("level passed", Say(host, "l p"));
			Assert.Equal(LevelStatus.Passed, level.LevelStatus);
			Assert.False(level.LevelStatusWipeout);

			// A fresh load of level 3, so the wipeout does not start from the already passed
			// level.
			level = LoadLevel3(h, host);
			Assert.Contains("level wiped out", Say(host, "l w"));
			// A wipeout also counts as Passed; only LevelStatusWipeout tells it apart.
			Assert.Equal(LevelStatus.Passed, level.LevelStatus);
			Assert.True(level.LevelStatusWipeout);
			h.Step(10);
		}

		static GameplayScreen LoadLevel3(GameHarness h, IDebugCommandHost host)
		{
			var before = h.Screen<GameplayScreen>();
			Assert.Contains("loading level 3", Say(host, "l 3"));
			// Waits for a different GameplayScreen than the one before, not null and active.
			// Otherwise the old screen would satisfy the wait at once.
			h.StepUntil(() => h.Screen<GameplayScreen>() != before && h.Screen<GameplayScreen>() != null
				&& h.Screen<GameplayScreen>().ScreenState == ScreenState.Active, 10f, "level 3");
			Assert.Equal(3, h.ScreenManager.LevelRepository.CurrentLevelNumber);
			return h.Screen<GameplayScreen>();
		}

		/// <summary>
		/// Runs a console line and returns what the console wrote for it.
		/// </summary>
		static List<string> Say(IDebugCommandHost host, string line)
		{
			// The host's private line log is cleared first, so only this command's lines are
			// returned. ToList copies them, so the next Say does not empty an earlier result.
			var log = (List<string>)host.GetType().GetField("_lines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);
			log.Clear();
			host.ExecuteCommand(line);
			return log.ToList();
		}

		/// <summary>
		/// A line typed (lower-case letters, digits and spaces) and Enter.
		/// </summary>
		static void Type(GameHarness h, string line)
		{
			foreach (char c in line)
			{
				// This relies on the digit and letter keys being consecutive in Keys: '3' gives
				// Keys.D3 and 'l' gives Keys.L. Capitals or punctuation map to wrong keys.
				h.Press(c == ' ' ? Keys.Space : char.IsDigit(c) ? Keys.D0 + (c - '0') : Keys.A + (c - 'a'));
			}
			h.Press(Keys.Enter);
		}

		/// <summary>
		/// Draws a frame and counts the white pixels in an area of the screen.
		/// </summary>
		static int WhitePixels(GameHarness h, Rectangle area)
		{
			int every = h.DrawEvery;
			// Forces this one step to draw, so the back buffer holds the current frame, then
			// restores the previous setting.
			h.DrawEvery = 1;
			h.Step(1);
			h.DrawEvery = every;
			var pixels = new Color[area.Width * area.Height];
			((Game)h.Game).GraphicsDevice.GetBackBufferData(area, pixels, 0, pixels.Length);
			// Each channel must be above 230, so grey or antialiased edges are not counted as
			// white writing.
			return pixels.Count(p => p.R > 230 && p.G > 230 && p.B > 230);
		}
	}
}
