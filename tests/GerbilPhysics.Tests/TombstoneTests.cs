using System.Linq;
using GP;
using GP.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PerformanceUtility.GameDebugTools;
using Xunit;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// Tombstoning: on Exiting the phone shell has the game fill its State (screen stack, each screen's state, the
	/// ScreenManager's) and StreamPersisterTombstone writes it to isolated storage; at the next start the shell reads it
	/// back and ContentLoadScreen resurrects the screens.
	/// </summary>
	public class TombstoneTests
	{
		private static GameplayScreenTombStoneState LevelState(GameHarness h)
		{
			return (GameplayScreenTombStoneState)h.Screen<GameplayScreen>().GetTombStoneState();
		}

		private static string[] ScreenTypeNames(GameHarness h)
		{
			return h.Screens.Select(s => s.GetType().Name).ToArray();
		}

		/// <summary>
		/// Quit inside a level (the window closing raises Exiting) with a bomb burning and the game paused; the next
		/// start comes back into the level with its score, weapons and blocks, under its pause menu.
		/// </summary>
		[Fact]
		public void QuitInsideALevel_NextStartResumesTheLevel()
		{
			string home;
			GameplayScreenTombStoneState saved;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				Play.Level(h, 3);
				h.Tap(new Vector2(568, 405));	// a bomb beside the left gerbil: it blows the gerbils off the table
				h.StepUntil(() => LevelState(h).Score > 0, 10f, "a score");
				h.Tap(new Vector2(640, 600));	// the second bomb, still burning when the game quits
				h.Step(20);
				h.Input.InjectInput_Pause(Vector2.Zero);
				Menu.WaitActive<PauseMenuScreen>(h, 5f);

				saved = LevelState(h);
				Assert.Equal(LevelStatus.Playing, saved.LevelStatus);
				// Both bombs have been placed, and only the burning second one is still kept in
				// BombStates.
				Assert.Equal(0, saved.BombsLeft);
				Assert.Single(saved.BombStates);

				// Raised before the harness is disposed, so the state is written under home for
				// the next start to read.
				h.RaiseExiting();
			}

			// A new harness on the same home is the next start.
			using (var h = new GameHarness(home))
			{
				Menu.WaitActive<PauseMenuScreen>(h, 20f);
				// Neither ContentLoadScreen nor the main menu is left in the stack, only the
				// splash, the level and its pause menu.
				Assert.Equal(new[] { "SplashScreen", "GameplayScreen", "PauseMenuScreen" }, ScreenTypeNames(h));

				var restored = LevelState(h);
				Assert.Equal(3, restored.LevelNumber);
				Assert.Equal(LevelStatus.Playing, restored.LevelStatus);
				Assert.Equal(saved.Score, restored.Score);
				Assert.Equal(saved.BombsLeft, restored.BombsLeft);
				// the resurrected level runs one forced 16 ms tick (GameplayScreen.LoadContentResurrection) and then
				// stays paused: the burning bomb's fuse and the moving blocks are that one step further on
				const float tick = 0.016f;
				Assert.Single(restored.BombStates);
				// For example, a fuse saved at 1.200 s comes back as 1.184 s, compared to 3
				// decimal places.
				Assert.Equal(saved.BombStates[0].FuseRemaining - tick, restored.BombStates[0].FuseRemaining, 3);

				Assert.Equal(saved.ActorStates.Select(a => a.TagName), restored.ActorStates.Select(a => a.TagName));
				foreach (var a in saved.ActorStates)
				{
					// The saved velocity is in the physics body's units, so it is converted before
					// being scaled by the tick. For example, 100 world units/s moves a block 1.6
					// units, and up to 2 units of difference is allowed.
					Vector2 expected = a.Position + ConvertUnits.ToWorldUnits(a.BodyLinearVelocity) * tick;
					Assert.InRange(Vector2.Distance(expected, restored.GetActorStateWithTagName(a.TagName).Position), 0f, 2f);
				}
			}
		}

		/// <summary>
		/// Quit while a passed level's score overlay shows: the next start shows it again with the chest that the score
		/// earned against the level's par (100 on Tower, par 340: bronze), not a gold one.
		/// </summary>
		[Fact]
		public void QuitDuringTheScoreOverlay_NextStartShowsTheChestTheScoreEarned()
		{
			string home;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				var s = Play.Level(h, 1);
				h.TapWorld(s, 1000, 260);	// a wasted bomb, and 3.5 s later the one that passes: 100, no wipeout
				h.StepSeconds(3.5f);
				h.TapWorld(s, 640, 432);
				var overlay = GameHarness.Field<ScoreOverlay>(s, "_scoreOverlay");
				h.StepUntil(() => overlay.IsFullyDisplayed, 20f, "the score overlay");
				// The chest is checked before quitting as well, so the restored overlay has to
				// match what the live level showed.
				Assert.Same(h.ScreenManager.ChestBronze, GameHarness.Field<Texture2D>(overlay, "_chestToDraw"));
				h.RaiseExiting();
			}

			using (var h = new GameHarness(home))
			{
				var overlay = GameHarness.Field<ScoreOverlay>(Menu.WaitActive<GameplayScreen>(h, 20f), "_scoreOverlay");
				Assert.True(overlay.IsFullyDisplayed);
				Assert.Same(h.ScreenManager.ChestBronze, GameHarness.Field<Texture2D>(overlay, "_chestToDraw"));
			}
		}

		/// <summary>
		/// The console's "t s" keeps the level's state in memory (and writes it as DataContract XML); "t r" loads the
		/// level again from it, under a pause menu.
		/// </summary>
		[Fact]
		public void ConsoleStoreAndRestore_ReloadsTheLevel()
		{
			using (var h = GameHarness.StartToMainMenu())
			{
				GameplayScreen stored = Play.Level(h, 3);
				var host = (IDebugCommandHost)GerbilPhysicsGame.GameServices.GetService(typeof(IDebugCommandHost));

				// "t r" loads from what "t s" kept, so the order of these two commands matters.
				host.ExecuteCommand("t s");
				host.ExecuteCommand("t r");

				Menu.WaitActive<PauseMenuScreen>(h, 20f);
				Assert.Equal(new[] { "GameplayScreen", "PauseMenuScreen" }, ScreenTypeNames(h));
				// The reload builds a new GameplayScreen instead of reusing the one that was
				// stored.
				Assert.NotSame(stored, h.Screen<GameplayScreen>());
				Assert.Equal(3, LevelState(h).LevelNumber);
			}
		}

		/// <summary>
		/// Quit in the levels menu turned to its second page: the next start rebuilds the same menu stack, with the
		/// levels menu on that page, instead of the main menu.
		/// </summary>
		[Fact]
		public void QuitInTheLevelsMenu_NextStartRebuildsTheMenuStack()
		{
			string home;
			string[] stack;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				Menu.Tap(h, h.Screen<MainMenuScreen>(), "Play");
				var levelsMenu = Menu.WaitActive<LevelsMenuScreen>(h);
				// A 500-pixel drag from right to left turns one page on, and page 1 is the second
				// page.
				Menu.Drag(h, new Vector2(1000, 400), new Vector2(500, 400));
				Assert.Equal(1, GameHarness.Field<PageFlipControl>(levelsMenu, "_rootControl").CurrentPage);
				// Recorded before Exiting, so the rebuilt stack is compared with exactly this one.
				stack = ScreenTypeNames(h);
				h.RaiseExiting();
			}

			using (var h = new GameHarness(home))
			{
				var levelsMenu = Menu.WaitActive<LevelsMenuScreen>(h, 20f);
				Assert.Equal(stack, ScreenTypeNames(h));
				Assert.Equal(1, GameHarness.Field<PageFlipControl>(levelsMenu, "_rootControl").CurrentPage);
			}
		}
	}
}
