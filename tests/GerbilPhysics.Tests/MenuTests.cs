/*
 * Drives the game's menus the way a player would, through a GameHarness that steps frames and
 * feeds touch and key input, then checks the screen stack, menu entries and saved settings. Each
 * fact starts the game at the main menu, taps or drags its way into screens, and asserts what they
 * show. Some facts restart from the same home folder to check what was saved. The static Menu
 * helpers turn a menu entry into a screen point through that screen's camera, hold a finger down
 * for a few frames, and read private fields by reflection. WaitActive has to come before touching
 * a new screen, because entries get their touch rectangles only when drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GP;
using GP.Controls;
using GP.Live_Integration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// The menu jobs, through the screens as the game stacks them: fingers on the touch panel (as MonoGame's
	/// Android and mouse-as-touch paths feed it, read by the game's InputState) and Escape for the back key.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void Play_OpensTheLevelsMenu_PagesLocksAndChests_OpenLevelStarts_LockedOneDoesNot()
		{
			using var h = GameHarness.StartToMainMenu();
			var levels = h.ScreenManager.LevelRepository;
			// A completed level 1 with score 5000 is what makes Chest(1) below the gold chest.
			levels.SetLevelRepositoryValuesAndSave(1, LevelOpenStatus.Completed, false, 5000, PlayerIndex.One); // as a pass does

			Menu.Tap(h, h.Screen<MainMenuScreen>(), "Play");
			var screen = Menu.WaitActive<LevelsMenuScreen>(h);
			var pages = GameHarness.Field<PageFlipControl>(screen, "_rootControl");
			// Each page holds 12 tiles and the page count rounds up; for example, 84 levels give
			// (84 + 11) / 12 = 7 pages.
			Assert.Equal((levels.LevelCount + 11) / 12, pages.NumPages);
			Assert.Equal(12, pages[0].ChildCount);

			// a drag to the left turns the page, and the page is kept when the menu is left and opened again
			Menu.Drag(h, new Vector2(1000, 400), new Vector2(500, 400));
			// A 500-pixel drag to the left, spread over ten frames, is enough to move from page 0
			// to page 1.
			Assert.Equal(1, pages.CurrentPage);
			Menu.Back(h);
			Menu.Tap(h, Menu.WaitActive<MainMenuScreen>(h), "Play");
			screen = Menu.WaitActive<LevelsMenuScreen>(h);
			pages = GameHarness.Field<PageFlipControl>(screen, "_rootControl");
			Assert.Equal(1, pages.CurrentPage);
			// Dragging right goes back to page 0, and the second of stepping lets the page settle
			// before tile positions are read.
			Menu.Drag(h, new Vector2(300, 400), new Vector2(900, 400));
			Assert.Equal(0, pages.CurrentPage);
			h.StepSeconds(1f);

			// the tiles show the chest won, an unopened chest, or the lock (in trial, level 12 is locked)
			Control Tile(int level) => pages[0][level - 1];
			// GetChestTexture is non-public, so it is invoked by reflection with the level's open
			// status, the same input the tile uses when it draws.
			Texture2D Chest(int level) => (Texture2D)typeof(LevelEntryControl).GetMethod("GetChestTexture", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Tile(level), new object[] { levels.GetLevelOpenStatus(level) });
			Assert.Same(screen.ChestGold, Chest(1));
			Assert.Same(screen.ChestNoLock, Chest(2));
			Assert.Equal(LevelOpenStatus.Locked, levels.GetLevelOpenStatus(12));
			Assert.Same(screen.ChestLock, Chest(12));

			// a locked level rattles its lock and starts nothing
			Menu.Touch(h, screen.Camera.ToScreenPositionFromHUD(Tile(12).AbsolutePosition + Tile(12).Size / 2));
			// The rattle starts at once on the touch. The test then waits up to 3 s for it to end
			// and checks that no LoadingScreen came up and the menu is still active.
			Assert.True(screen.IsAnimationActive);
			h.StepUntil(() => !screen.IsAnimationActive, 3f, "lock rattled");
			Assert.Null(h.Screen<LoadingScreen>());
			Assert.Equal(ScreenState.Active, screen.ScreenState);

			// an open level opens its chest, then starts
			h.ScreenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.Never;
			// With tutorials set to Never, the gameplay screen comes up with no popup in the way.
			// The 30 s limit covers the chest opening and the level loading.
			Menu.Touch(h, screen.Camera.ToScreenPositionFromHUD(Tile(1).AbsolutePosition + Tile(1).Size / 2));
			Menu.WaitActive<GameplayScreen>(h, 30f);
			Assert.Equal(1, levels.CurrentLevelNumber);
		}

		[Fact]
		public void Achievements_ListsTheAwards_TheEarnedOnesMarked()
		{
			using var h = GameHarness.StartToMainMenu();
			var achievements = h.ScreenManager.AchievementManager;
			// Awarding index 1 marks the second panel row as earned, and the brightness check
			// expects rows 0 and 2 to stay unearned.
			achievements.AwardAchievement(achievements.AchievementsGeneric[1].Key);

			Menu.Tap(h, h.Screen<MainMenuScreen>(), "Achievements");
			var screen = Menu.WaitActive<AchievementsMenuScreen>(h);
			var panel = GameHarness.Field<AchievementsPanel>(screen, "_achievementsPanel");
			Assert.Equal(achievements.AchievementsGeneric.Count, panel.ChildCount);

			// what the rows look like: the earned second row is brighter than the rows around it
			var gd = GerbilPhysicsGame.GraphicsDevice;
			// The panel is drawn alone into an off-screen 1280x720 target so its pixels can be
			// read back without the rest of the screen.
			using var target = new RenderTarget2D(gd, 1280, 720);
			gd.SetRenderTarget(target);
			gd.Clear(Color.Black);
			Control.BatchDraw(screen, panel, screen.Camera, gd, h.ScreenManager.SpriteBatch, Vector2.Zero, new GameTime());
			gd.SetRenderTarget(null);
			var pixels = new Color[1280 * 720];
			target.GetData(pixels);
			float Brightness(int row)
			{
				// Each row's rectangle is clipped to the target, so only its visible pixels count;
				// pixel (x, y) sits at index y * 1280 + x.
				var r = new Rectangle((panel[row].AbsolutePosition).ToPoint(), panel[row].Size.ToPoint());
				r = Rectangle.Intersect(r, new Rectangle(0, 0, 1280, 720));
				return Enumerable.Range(r.Top, r.Height).SelectMany(y => Enumerable.Range(r.Left, r.Width).Select(x => pixels[y * 1280 + x]))
					.Average(c => (float)(c.R + c.G + c.B));
			}
			// The earned row must be more than 20% brighter, by average R+G+B, than both of its
			// neighbours; the failure message prints all three values.
			Assert.True(Brightness(1) > Brightness(0) * 1.2f && Brightness(1) > Brightness(2) * 1.2f,
				"rows " + Brightness(0) + " / " + Brightness(1) + " / " + Brightness(2));
		}

		[Fact]
		public void HelpAndOptions_SettingsTutorialFrequencyCyclesAndIsKeptAfterARestart_About()
		{
			string home;
			TutorialViewFrequency kept;
			List<string> seen;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				Menu.Tap(h, h.Screen<MainMenuScreen>(), "Help and Options");
				Menu.Tap(h, Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "Change Settings");
				var settings = Menu.WaitActive<SettingsMenuScreen>(h);
				seen = new List<string> { Menu.Entries(settings)[0].Text };
				// The starting label plus four taps gives five labels in seen.
				for (int i = 0; i < 4; i++)
				{
					Menu.Tap(h, settings, "View Tutorials");
					seen.Add(Menu.Entries(settings)[0].Text);
				}
				string[] cycle = { "Once Only", "Always", "Never" };
				// The starting point in the cycle comes from the text after ": " (+2 skips the
				// colon and the space). For example, "View Tutorials: Always" gives first = 1, so
				// the expected labels are Always, Never, Once Only, Always, Never.
				int first = Array.IndexOf(cycle, seen[0].Substring(seen[0].IndexOf(':') + 2));
				Assert.Equal(Enumerable.Range(first, 5).Select(i => "View Tutorials: " + cycle[i % 3]), seen);
				// This last value is what the restarted game must read back.
				kept = h.ScreenManager.TutorialManager.TutorialViewFrequency;

				Menu.Back(h);
				Menu.Tap(h, Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "About");
				var about = Menu.WaitActive<AboutMenuScreen>(h);
				Assert.Contains("Version: 3.08.3080", Menu.Strings(about));
			}

			// Starting again from the same home folder reads the settings back from what was
			// saved.
			using (var h = GameHarness.StartToMainMenu(home))
			{
				Assert.Equal(kept, h.ScreenManager.TutorialManager.TutorialViewFrequency);
				Menu.Tap(h, h.Screen<MainMenuScreen>(), "Help and Options");
				Menu.Tap(h, Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "Change Settings");
				Assert.Equal(seen[4], Menu.Entries(Menu.WaitActive<SettingsMenuScreen>(h))[0].Text);
			}
		}

		[Fact]
		public void PauseMenu_Resumes_Retries_GoesToLevelSelect_Skips()
		{
			using var h = GameHarness.StartToMainMenu();
			var level = Play.Level(h, 1);
			// The pause button's touch rectangle is a private field in HUD coordinates, and its
			// centre is mapped to the screen through the level's camera.
			var pauseButton = GameHarness.Field<Rectangle>(GameHarness.Field<GameplayScreenButton>(level, "_buttonPause"), "_touchRectangleHUD");
			Menu.Touch(h, level.Camera.ToScreenPositionFromHUD(pauseButton.Center.ToVector2()));
			var pause = Menu.WaitActive<PauseMenuScreen>(h);
			Assert.True(h.ScreenManager.IsGamePaused);

			Menu.Tap(h, pause, "Resume");
			h.StepUntil(() => h.Screen<PauseMenuScreen>() == null, 2f, "resume");
			Assert.False(h.ScreenManager.IsGamePaused);

			// the back key pauses, and resumes
			Menu.Back(h);
			Menu.WaitActive<PauseMenuScreen>(h);
			// A second back press closes the pause menu and unpauses the game.
			Menu.Back(h);
			h.StepUntil(() => h.Screen<PauseMenuScreen>() == null && !h.ScreenManager.IsGamePaused, 2f, "back resumes");

			// Pauses with the back key, touches the named pause entry, then waits up to 30 s for a
			// gameplay screen other than the current one to be active. It reassigns level so the
			// next call compares against the new screen.
			GameplayScreen PressAndWaitForLevel(string button)
			{
				Menu.Back(h);
				pause = Menu.WaitActive<PauseMenuScreen>(h);
				var entry = GameHarness.Field<MenuEntry>(pause, button);
				Menu.Touch(h, pause.Camera.ToScreenPositionFromHUD(entry.TouchRectangleHUD.Center.ToVector2()));
				h.StepUntil(() => h.Screen<GameplayScreen>() != level && h.Screen<GameplayScreen>()?.ScreenState == ScreenState.Active, 30f, button);
				return level = h.Screen<GameplayScreen>();
			}
			PressAndWaitForLevel("_retryButtonMenuEntry");
			Assert.Equal(1, h.ScreenManager.LevelRepository.CurrentLevelNumber);
			Assert.False(h.ScreenManager.IsGamePaused);
			// Skip moves on to level 2, as the level number check shows.
			PressAndWaitForLevel("_skipButtonMenuEntry");
			Assert.Equal(2, h.ScreenManager.LevelRepository.CurrentLevelNumber);

			Menu.Back(h);
			pause = Menu.WaitActive<PauseMenuScreen>(h);
			var levelSelect = GameHarness.Field<MenuEntry>(pause, "_levelSelectButtonMenuEntry");
			Menu.Touch(h, pause.Camera.ToScreenPositionFromHUD(levelSelect.TouchRectangleHUD.Center.ToVector2()));
			Menu.WaitActive<LevelsMenuScreen>(h, 30f);
			// Level Select takes the gameplay screen off the stack, leaving just these three
			// screens.
			Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen", "LevelsMenuScreen" }, h.Screens.Select(s => s.GetType().Name));
			Assert.False(h.ScreenManager.IsGamePaused);
		}

		[Fact]
		public void Back_ClosesEachScreen_ByKeyOrByItsButton_AndQuitsFromTheMainMenu()
		{
			using var h = GameHarness.StartToMainMenu();
			// Closes screen T either through its private back-button entry or with Escape. It
			// waits until T is gone and the screen beneath is active, then steps through a draw so
			// that screen's entries are placed before the next tap.
			void Close<T>(Func<MenuScreen> under, bool byButton) where T : MenuScreen
			{
				var screen = Menu.WaitActive<T>(h);
				if (byButton)
				{
					var back = GameHarness.Field<MenuEntry>(screen, "_backButtonMenuEntry");
					Menu.Touch(h, screen.Camera.ToScreenPositionFromHUD(back.TouchRectangleHUD.Center.ToVector2()));
				}
				else
				{
					Menu.Back(h);
				}
				h.StepUntil(() => h.Screen<T>() == null && under().ScreenState == ScreenState.Active, 3f, typeof(T).Name + " closed");
				h.Step(h.DrawEvery);
			}
			// These are funcs and not screen references because the helper looks the screen up
			// again on every check.
			Func<MenuScreen> main = () => h.Screen<MainMenuScreen>();
			Func<MenuScreen> options = () => h.Screen<HelpAndOptionsMenuScreen>();

			Menu.Tap(h, main(), "Play");
			Close<LevelsMenuScreen>(main, false);
			Menu.Tap(h, main(), "Achievements");
			Close<AchievementsMenuScreen>(main, true);
			Menu.Tap(h, main(), "Help and Options");
			Menu.Tap(h, Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "Change Settings");
			Close<SettingsMenuScreen>(options, false);
			Menu.Tap(h, options(), "About");
			Close<AboutMenuScreen>(options, true);
			Close<HelpAndOptionsMenuScreen>(main, true);

			// _shouldExit is still false here, so the back press below, on the bare main menu, is
			// what sets it.
			Assert.False(GameHarness.Field<bool>(h.Game, "_shouldExit"));
			Menu.Back(h);
			Assert.True(GameHarness.Field<bool>(h.Game, "_shouldExit"));
		}

		/// <summary>
		/// The entries the first commit builds but never adds: each handler, called as its entry would, opens a
		/// screen that works.
		/// </summary>
		[Fact]
		public void UnaddedEntries_TheirHandlersOpenScreensThatDoWhatTheirEntriesSay()
		{
			using var h = GameHarness.StartToMainMenu();
			var main = h.Screen<MainMenuScreen>();
			// Only these four entries are on the main menu, so the rest of this test reaches its
			// screens by calling the handlers directly.
			Assert.Equal(new[] { "Play", "Achievements", "Help and Options", "Unlock Full Game" }, Menu.Entries(main).Select(e => e.Text));

			// Leaderboards: pick a board
			Menu.Handler(main, "LeaderboardsMenuEntrySelected");
			Menu.Tap(h, Menu.WaitActive<SelectLeaderboardMenuScreen>(h), "Most Gold Chests");
			var board = Menu.WaitActive<LeaderboardsMenuScreen>(h);
			Assert.Equal(LeaderboardGenericID.MostGoldChests, GameHarness.Field<LeaderboardGenericID>(board, "_leaderboardId"));
			Menu.Back(h);
			Menu.WaitActive<SelectLeaderboardMenuScreen>(h);
			Menu.Back(h);

			// IAP Test: tries to buy the full game; the billing stand-in answers not purchased
			Menu.Handler(Menu.WaitActive<MainMenuScreen>(h), "InAppPurchMenuEntrySelected");
			var iap = Menu.WaitActive<InAppPurchMenuScreen>(h);
			// The IAP screen gets its second text line once the purchase is answered, so the test
			// waits for two lines.
			h.StepUntil(() => Menu.Strings(iap).Length == 2, 2f, "purchase outcome");
			Assert.Equal("IAP got null", Menu.Strings(iap)[1]);
			Assert.True(h.ScreenManager.GamerManager.IsTrialMode);
			Menu.Back(h);

			// Help and Options: Cheats for Gameplay, Cheats for Debug, Change Language
			Menu.Tap(h, Menu.WaitActive<MainMenuScreen>(h), "Help and Options");
			var options = Menu.WaitActive<HelpAndOptionsMenuScreen>(h);
			Assert.Equal(new[] { "Change Settings", "Restore Purchase", "About" }, Menu.Entries(options).Select(e => e.Text));
			Menu.Handler(options, "CheatsGameplayMenuEntrySelected");
			var cheats = Menu.WaitActive<CheatsMenuScreen>(h);
			Menu.Tap(h, cheats, "Open All Levels");
			// The second entry's text changes to say it is done, and the last level, 84, becomes
			// unlocked.
			Assert.Equal("Open All Levels (Done)", Menu.Entries(cheats)[1].Text);
			Assert.Equal(LevelOpenStatus.Unlocked, h.ScreenManager.LevelRepository.GetLevelOpenStatus(84));
			Menu.Back(h);

			Menu.Handler(Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "CheatsDebugMenuEntrySelected");
			var debug = Menu.WaitActive<CheatsDebugMenuScreen>(h);
			Menu.Tap(h, debug, "Default Overlays: Off");
			Assert.Equal("Default Overlays: On", Menu.Entries(debug)[0].Text);
			Assert.True(h.ScreenManager.DebugLiveEnabled);
			Menu.Tap(h, debug, "Default Overlays: On");
			Assert.False(h.ScreenManager.DebugLiveEnabled);
			Menu.Back(h);

			Menu.Handler(Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "LanguageMenuEntrySelected");
			var language = Menu.WaitActive<LanguageMenuScreen>(h);
			// The finally block resets the language even when an assertion fails, because
			// CultureSimple is static state.
			try
			{
				Menu.Tap(h, language, "English");
				// The test waits for a new LanguageMenuScreen instance to be active, since the
				// menu stack is rebuilt after the change.
				h.StepUntil(() => h.Screen<LanguageMenuScreen>() != language && h.Screen<LanguageMenuScreen>()?.ScreenState == ScreenState.Active, 10f, "menus again");
				Assert.Equal("de", GP.Localisation.LocalisationManager.CultureSimple);
				Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen", "HelpAndOptionsMenuScreen", "LanguageMenuScreen" }, h.Screens.Select(s => s.GetType().Name));
			}
			finally
			{
				h.ScreenManager.LocalisationManager.ChangeLanguage("en");
			}
			Menu.Back(h);

			// Settings: Restore Defaults asks first, then restores; when all is default it only says so
			Menu.Tap(h, Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "Change Settings");
			var settings = Menu.WaitActive<SettingsMenuScreen>(h);
			// One tap moves the tutorial setting off its default, so Restore Defaults has
			// something to restore and asks first with a cancel entry.
			Menu.Tap(h, settings, "View Tutorials");
			Menu.Handler(settings, "RestoreDefaultsMenuEntrySelected");
			var box = Menu.WaitActive<MessageBoxScreen>(h);
			Assert.NotNull(GameHarness.Field<MenuEntry>(box, "_cancelMenuEntry"));
			// None of the box's text lines may still hold a literal backslash-n sequence.
			Assert.DoesNotContain(GameHarness.Field<List<string>>(box, "_textAsList"), line => line.Contains("\\n"));
			Menu.TapOK(h, box);
			h.StepUntil(() => h.Screen<MessageBoxScreen>() == null, 2f, "box closed");
			Assert.Equal(TutorialViewFrequency.OnceOnly, h.ScreenManager.TutorialManager.TutorialViewFrequency);
			Assert.Equal(90, h.ScreenManager.AudioManager.EffectsVolume);
			Assert.Equal(60, h.ScreenManager.MusicManager.MusicVolumePercent);
			// With everything now at default, the box has no cancel entry, only OK.
			Menu.Handler(settings, "RestoreDefaultsMenuEntrySelected");
			Assert.Null(GameHarness.Field<MenuEntry>(Menu.WaitActive<MessageBoxScreen>(h), "_cancelMenuEntry"));
			Menu.TapOK(h, h.Screen<MessageBoxScreen>());
			Menu.Back(h);
			Menu.WaitActive<HelpAndOptionsMenuScreen>(h);
			Menu.Back(h);

			// Exit: asks, then quits
			Menu.Handler(Menu.WaitActive<MainMenuScreen>(h), "OnExitEntrySelected");
			box = Menu.WaitActive<MessageBoxScreen>(h);
			Assert.False(GameHarness.Field<bool>(h.Game, "_shouldExit"));
			// OK on the exit box is what sets _shouldExit.
			Menu.TapOK(h, box);
			Assert.True(GameHarness.Field<bool>(h.Game, "_shouldExit"));
		}
	}

	/// <summary>
	/// A finger on the touch panel, the back key, and the menu objects the tests look at.
	/// </summary>
	static class Menu
	{
		/// <summary>
		/// These flags reach both public and private instance members, for the fields and
		/// properties the tests read.
		/// </summary>
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A finger down for a moment and up again at a point of the screen.</summary>
		public static void Touch(GameHarness h, Vector2 screenPosition)
		{
			// Finger 1 stays pressed for two frames and is then released, and three more frames
			// give the screen time to act on the release.
			GameHarness.Finger(1, TouchLocationState.Pressed, screenPosition);
			h.Step(2);
			GameHarness.Finger(1, TouchLocationState.Released, screenPosition);
			h.Step(3);
		}

		/// <summary>A finger drawn across the screen, then lifted; then the pages settle.</summary>
		public static void Drag(GameHarness h, Vector2 from, Vector2 to)
		{
			GameHarness.Finger(1, TouchLocationState.Pressed, from);
			h.Step(1);
			// Ten Moved steps at 10% each; for example, from (1000, 400) to (500, 400) the finger
			// moves 50 px per frame.
			for (int i = 1; i <= 10; i++)
			{
				GameHarness.Finger(1, TouchLocationState.Moved, Vector2.Lerp(from, to, i / 10f));
				h.Step(1);
			}
			GameHarness.Finger(1, TouchLocationState.Released, to);
			// After the finger lifts, one second lets the page flip settle.
			h.StepSeconds(1f);
		}

		/// <summary>The back key: Escape pressed and released.</summary>
		public static void Back(GameHarness h)
		{
			// Escape is held for two frames so InputState sees it pressed and then released.
			h.Press(Keys.Escape, 2);
		}

		public static List<MenuEntry> Entries(MenuScreen screen)
		{
			return GameHarness.Field<List<MenuEntry>>(screen, "_menuEntries");
		}

		/// <summary>The text lines a menu screen shows (About, IAP).</summary>
		public static string[] Strings(MenuScreen screen)
		{
			// _strings holds elements of a non-public type, so each element's public Text field is
			// read by reflection.
			return ((IEnumerable)GameHarness.Field<object>(screen, "_strings")).Cast<object>()
				.Select(line => (string)line.GetType().GetField("Text").GetValue(line)).ToArray();
		}

		/// <summary>Touches the menu entry whose text starts so.</summary>
		public static void Tap(GameHarness h, MenuScreen screen, string text)
		{
			// Matches by ordinal prefix, so "View Tutorials" finds "View Tutorials: Always". First
			// throws if no entry matches, and the entry's HUD rectangle is mapped to the screen
			// through the camera.
			var entry = Entries(screen).First(e => e.Text.StartsWith(text, StringComparison.Ordinal));
			Touch(h, screen.Camera.ToScreenPositionFromHUD(entry.TouchRectangleHUD.Center.ToVector2()));
		}

		/// <summary>Touches a message box's OK button (the box has its own zoomed, centred camera).</summary>
		public static void TapOK(GameHarness h, GameScreen box)
		{
			var ok = GameHarness.Field<MenuEntry>(box, "_okMenuEntry");
			// The box's fixed, centred camera matrix is a non-public property of MessageBoxScreen,
			// and the OK entry's HUD centre is transformed through it.
			var boxCamera = (Matrix)typeof(MessageBoxScreen).GetProperty("_cameraMatrixFixedAndCentred", Members).GetValue(box);
			Touch(h, Vector2.Transform(ok.TouchRectangleHUD.Center.ToVector2(), boxCamera));
		}

		/// <summary>Waits for the screen to be up, and drawn once where it settled (entries take their places when drawn).</summary>
		public static T WaitActive<T>(GameHarness h, float maxSeconds = 5f) where T : GameScreen
		{
			// Waits until the screen exists and is Active; a missing screen counts as not yet
			// active because of the null-conditional.
			h.StepUntil(() => h.Screen<T>()?.ScreenState == ScreenState.Active, maxSeconds, typeof(T).Name);
			// Stepping DrawEvery frames includes at least one draw, which gives the entries their
			// positions before the caller touches them.
			h.Step(h.DrawEvery);
			return h.Screen<T>();
		}

		/// <summary>Runs a menu entry's Selected handler, as the entry would.</summary>
		public static void Handler(object screen, string name)
		{
			// Walks the type and then each base type, because DeclaredOnly finds only the methods
			// declared on each one. The handler is called with the screen as sender and player
			// One, and MissingMethodException is thrown when no type has it.
			for (var type = screen.GetType(); type != null; type = type.BaseType)
			{
				var method = type.GetMethod(name, Members | BindingFlags.DeclaredOnly);
				if (method != null)
				{
					method.Invoke(screen, new object[] { screen, new PlayerIndexEventArgs(PlayerIndex.One) });
					return;
				}
			}
			throw new MissingMethodException(screen.GetType().Name, name);
		}
	}
}
