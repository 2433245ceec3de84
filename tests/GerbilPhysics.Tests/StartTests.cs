/*
 * Runs the game through the activity's entry point while a watcher thread polls the ScreenManager
 * every 20 ms, recording each screen type in the order it first appears. Once a MainMenuScreen is
 * active, the watcher captures the whole stack and exits the game. Join then waits for the watcher
 * before the asserts read its results.
 */
using System.Collections.Generic;
using System.Threading;
using GP;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The launcher's way in: Activity1.OnCreate makes the game and runs it; the game shows the splash,
		/// loads its content and reaches the background and the main menu.
		/// </summary>
		[Fact]
		public void Activity1_RunsTheGameFromSplashToMainMenu()
		{
			GameHarness.UseHome(System.IO.Directory.CreateTempSubdirectory("gerbil-home-").FullName);

			var seen = new List<string>();
			string[] finalStack = null;
			var watcher = new Thread(() =>
			{
				// If no active main menu appears within 60 seconds, the watcher gives up and
				// finalStack stays null.
				var deadline = System.DateTime.UtcNow.AddSeconds(60);
				while (System.DateTime.UtcNow < deadline)
				{
					Thread.Sleep(20);
					var services = GerbilPhysicsGame.GameServices;
					var screenManager = services == null ? null : services.GetService(typeof(ScreenManager)) as ScreenManager;
					if (screenManager == null)
					{
						continue;
					}
					GameScreen[] screens;
					// A poll whose copy throws ArgumentException is skipped and retried on the
					// next tick.
					try { screens = screenManager.GetScreens(); }
					catch (System.ArgumentException) { continue; }
					foreach (var screen in screens)
					{
						var name = screen.GetType().Name;
						if (!seen.Contains(name)) { seen.Add(name); }
					}
					if (System.Array.Exists(screens, s => s is MainMenuScreen && s.ScreenState == ScreenState.Active))
					{
						finalStack = System.Array.ConvertAll(screens, s => s.GetType().Name);
						screenManager.Game.Exit();
						return;
					}
				}
			});
			// GameServices is static, so this clears any ScreenManager left by an earlier test
			// before the watcher starts.
			GerbilPhysicsGame.GameServices = null;
			watcher.Start();

			var activity = new Activity1();
			activity.OnCreate(new Android.OS.Bundle());
			activity.OnPause();
			activity.OnStop();
			activity.OnDestroy();
			watcher.Join();

			// ContentLoadScreen is seen while loading but is absent from the final stack.
			Assert.Equal(new[] { "SplashScreen", "ContentLoadScreen", "BackgroundScreen", "MainMenuScreen" }, seen.ToArray());
			Assert.Equal(new[] { "SplashScreen", "BackgroundScreen", "MainMenuScreen" }, finalStack);
		}
	}
}
