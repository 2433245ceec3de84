using System.Collections.Generic;
using System.Linq;
using GP;
using GP.Live_Integration;
using GP.Localisation;
using Microsoft.Xna.Framework;
using Xunit;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// The jobs of the managers ScreenManager drives (trial and purchase, leaderboards, achievements and their toasts,
	/// tutorials, the language), through the game's own screens: fingers on the touch panel for menus and boxes,
	/// taps through InputState in play.
	/// </summary>
	public class ManagerTests
	{
		/// <summary>
		/// In trial, with the 11 trial levels passed, level 12 stays locked (panels do not open in trial) and
		/// touching it in the levels menu brings the upsell box; asked again, it is still one box.
		/// </summary>
		[Fact]
		public void Trial_Level12InLevelsMenu_BringsOneUpsellBox()
		{
			// Each harness is a fresh game; the main menu is up when it returns.
			using var h = GameHarness.StartToMainMenu();
			var levels = h.ScreenManager.LevelRepository;
			for (int n = 1; n <= 11; n++)
			{
				// Eleven direct writes leave levels 1 to 11 as eleven passes would.
				levels.SetLevelRepositoryValuesAndSave(n, LevelOpenStatus.Completed, false, 500, PlayerIndex.One); // as a pass does
			}
			// The writes above come from outside play, so the open statuses are rechecked before
			// level 12's lock is read.
			levels.CheckLevelStatusAndSave();
			Assert.Equal(LevelOpenStatus.Locked, levels.GetLevelOpenStatus(12));

			Menu.Tap(h, h.Screen<MainMenuScreen>(), MenuResource.MainMenu_Play);
			var levelsMenu = Menu.WaitActive<LevelsMenuScreen>(h);
			// Page 0 holds levels 1 to 12, so child 11 (zero-based) is level 12's tile.
			var tile12 = GameHarness.Field<GP.Controls.PageFlipControl>(levelsMenu, "_rootControl")[0][11];
			// The tile's centre is in HUD space; the menu camera maps it to the screen point a
			// finger would touch.
			Menu.Touch(h, levelsMenu.Camera.ToScreenPositionFromHUD(tile12.AbsolutePosition + tile12.Size / 2));

			var upsell = Menu.WaitActive<MessageBoxUpsellScreen>(h);
			Assert.Equal((LiveIntegrationResource.MessageBox_EndOfTrialModeTitle, LiveIntegrationResource.MessageBox_EndOfTriaMode), Texts(upsell));
			// A second call while the box is up must not stack another box; the assertion after it
			// checks that.
			h.ScreenManager.GamerManager.TrialModeExpiredPopupUpsellDisplay(PlayerIndex.One);
			// Two steps give a second box time to be added if one were.
			h.Step(2);
			Assert.Single(h.Screens.OfType<MessageBoxUpsellScreen>());
			Assert.True(h.ScreenManager.GamerManager.IsTrialMode);
		}

		/// <summary>
		/// In trial, Next after passing level 11 brings the upsell box instead of level 12; its OK starts the purchase,
		/// which the store does not complete: the "not purchased" box, and the game stays in trial.
		/// </summary>
		[Fact]
		public void Trial_NextPastLevel11_BringsUpsellBox_WhoseBuyLeavesTheGameInTrial()
		{
			using var h = GameHarness.StartToMainMenu();
			var level = Play.Level(h, 11);
			h.TapWorld(level, 560, 432);
			h.StepUntil(() => level.LevelStatus == LevelStatus.Passed, 30f, "level 11 passed");
			// Three seconds let the end-of-level HUD come up before its buttons are touched.
			h.StepSeconds(3f);

			// After a pass, the HUD's skip button is the one that goes on to the next level.
			TapButton(h, level, "_buttonSkip");
			Menu.TapOK(h, Menu.WaitActive<MessageBoxUpsellScreen>(h));
			var result = WaitForResultBox(h);
			Assert.Equal((LiveIntegrationResource.IAP_Msgbox_PurchaseFailedTitle, LiveIntegrationResource.IAP_PurchaseError), Texts(result));
			Assert.True(h.ScreenManager.GamerManager.IsTrialMode);
			// The same gameplay screen is still the only one, so level 12 was never loaded.
			Assert.Same(level, Assert.Single(h.Screens.OfType<GameplayScreen>()));
		}

		/// <summary>
		/// Unlock Full Game (main menu) and Restore Purchase (Help and Options) ask the store, which answers unpaid:
		/// each shows its result box, and after it the game is still in trial with both entries still offered.
		/// </summary>
		[Fact]
		public void Trial_UnlockFullGameAndRestorePurchase_ShowResultBoxes_GameStaysInTrial()
		{
			using var h = GameHarness.StartToMainMenu();
			var mainMenu = h.Screen<MainMenuScreen>();

			Menu.Tap(h, mainMenu, MenuResource.MainMenu_Buy);
			var bought = WaitForResultBox(h);
			Assert.Equal((LiveIntegrationResource.IAP_Msgbox_PurchaseFailedTitle, LiveIntegrationResource.IAP_PurchaseError), Texts(bought));
			Menu.TapOK(h, bought);
			Menu.WaitActive<MainMenuScreen>(h);
			Assert.True(h.ScreenManager.GamerManager.IsTrialMode);
			Assert.Contains(Menu.Entries(mainMenu), e => e.Text == MenuResource.MainMenu_Buy);

			Menu.Tap(h, mainMenu, MenuResource.MainMenu_HelpAndOptions);
			var options = Menu.WaitActive<HelpAndOptionsMenuScreen>(h);
			Menu.Tap(h, options, MenuResource.HelpAndOptionsMenu_RestorePurchase);
			var restored = WaitForResultBox(h);
			Assert.Equal((LiveIntegrationResource.IAP_Msgbox_RestoreFailedTitle, LiveIntegrationResource.IAP_Restore_No_Purchases_Found), Texts(restored));
			Menu.TapOK(h, restored);
			Menu.WaitActive<HelpAndOptionsMenuScreen>(h);
			Assert.True(h.ScreenManager.GamerManager.IsTrialMode);
			Assert.Contains(Menu.Entries(options), e => e.Text == MenuResource.HelpAndOptionsMenu_RestorePurchase);
		}

		/// <summary>
		/// Passing a level submits its ratings (score, wipeouts, gold chests); the leaderboard screens, opened by the main
		/// menu's handler (no menu entry leads there), list them for the local player, also after a restart.
		/// </summary>
		[Fact]
		public void PassedLevel_ItsRatingsAreListedOnTheLeaderboardScreens_AlsoAfterRestart()
		{
			// The home folder outlives the first game, so the second starts from the data the
			// first saved.
			string home;
			int score;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				var level = Play.Level(h, 1);
				h.TapWorld(level, 640, 432);
				h.StepUntil(() => level.LevelStatus == LevelStatus.Passed, 30f, "level 1 passed");
				h.StepSeconds(3f);
				var levels = h.ScreenManager.LevelRepository;
				score = levels.GetTotalScore();
				// A single pass of level 1 counts one wipeout and one gold chest.
				Assert.Equal((1, 1), (levels.GetTotalWipeouts(), levels.GetTotalGold()));
				TapButton(h, level, "_buttonLevelSelect");
				// The wait is up to 30 seconds because leaving gameplay goes through loading.
				Menu.WaitActive<LevelsMenuScreen>(h, 30f);

				var entry = Assert.Single(OpenLeaderboard(h, MenuResource.LeaderboardsMenu_Title_HighScore).EntriesGeneric);
				// The local player is the only entry, so its rank is 1.
				Assert.Equal((h.ScreenManager.GamerManager.GamerTag, (long)score, 1), (entry.GamerTag, (long)entry.Rating, entry.Rank));
				// Back returns to the board picker; OpenLeaderboard then picks from it without the
				// main menu handler.
				Menu.Back(h);
				Assert.Equal(1, Assert.Single(OpenLeaderboard(h, MenuResource.LeaderboardsMenu_Title_Wipeout).EntriesGeneric).Rating);
				Menu.Back(h);
				Assert.Equal(1, Assert.Single(OpenLeaderboard(h, MenuResource.LeaderboardsMenu_Title_Gold).EntriesGeneric).Rating);
			}
			// Only saved data carries the rating over to this restarted game.
			using (var h = GameHarness.StartToMainMenu(home))
			{
				Assert.Equal(score, Assert.Single(OpenLeaderboard(h, MenuResource.LeaderboardsMenu_Title_HighScore).EntriesGeneric).Rating);
			}
		}

		/// <summary>
		/// Opens the board (from the main menu's Leaderboards handler, unless the board picker is already up)
		/// and returns what it lists once read.
		/// </summary>
		private static LeaderboardGeneric OpenLeaderboard(GameHarness h, string board)
		{
			// The board screen already up, if any, is remembered so the wait below ends only on a
			// new one, not the board just left.
			var shown = h.Screen<LeaderboardsMenuScreen>();
			if (h.Screen<SelectLeaderboardMenuScreen>() == null)
			{
				Menu.Handler(h.Screen<MainMenuScreen>(), "LeaderboardsMenuEntrySelected");
			}
			Menu.Tap(h, Menu.WaitActive<SelectLeaderboardMenuScreen>(h), board);
			// Leaderboard stays null until the board has been read, so it is waited for as well.
			h.StepUntil(() => h.Screen<LeaderboardsMenuScreen>() is LeaderboardsMenuScreen s && s != shown && s.Leaderboard != null, 5f, board);
			return h.Screen<LeaderboardsMenuScreen>().Leaderboard;
		}

		/// <summary>
		/// Awards earned in play (the first bomb's explosion, the first level passed) show their toasts, are earned in
		/// the Achievements screen reached from the main menu, and are still earned there after a restart, where
		/// playing the same again announces none of them a second time.
		/// </summary>
		[Fact]
		public void AwardEarnedInPlay_Toast_EarnedInAchievements_KeptAfterRestart()
		{
			string home;
			string[] earned;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				var toasts = (ToastNotificationSystem)GerbilPhysicsGame.GameServices.GetService(typeof(ToastNotificationSystem));
				var level = Play.Level(h, 1);
				h.TapWorld(level, 640, 432);
				string bombsAway = string.Format(AchievementsResource.Toast_AchievementUnlocked, AchievementsResource.BombsAway_Name);
				// The toast is polled every step because it is current only while it is on screen.
				h.StepUntil(() => GameHarness.Field<string>(toasts, "_toastCurrent") == bombsAway, 5f, "toast on the bomb's explosion");
				h.StepUntil(() => level.LevelStatus == LevelStatus.Passed, 30f, "level 1 passed");
				h.StepSeconds(3f);

				TapButton(h, level, "_buttonLevelSelect");
				Menu.WaitActive<LevelsMenuScreen>(h, 30f);
				// Back from the levels menu leaves the main menu on top, where OpenAchievements
				// waits.
				Menu.Back(h);
				earned = Earned(OpenAchievements(h));
				Assert.Contains("BombsAway", earned);
				Assert.Contains("SiteCleared", earned);
			}
			using (var h = GameHarness.StartToMainMenu(home))
			{
				Assert.Equal(earned, Earned(OpenAchievements(h)));

				var toasts = (ToastNotificationSystem)GerbilPhysicsGame.GameServices.GetService(typeof(ToastNotificationSystem));
				var level = Play.Level(h, 1);
				h.TapWorld(level, 640, 432);
				// Every toast current at any step is collected, and the queue is added at the end,
				// so a toast not yet shown still counts.
				var shown = new HashSet<string>();
				h.StepUntil(() =>
				{
					shown.Add(GameHarness.Field<string>(toasts, "_toastCurrent"));
					return level.LevelStatus == LevelStatus.Passed;
				}, 30f, "level 1 passed again");
				shown.UnionWith(GameHarness.Field<Queue<string>>(toasts, "_toastsWaiting"));
				var earnedNames = h.ScreenManager.AchievementManager.AchievementsGeneric.Where(a => earned.Contains(a.Key)).Select(a => a.Name);
				// Toasts embed the award's name in a format string, so names are matched by
				// Contains; null means no toast at that step.
				Assert.DoesNotContain(shown, toast => toast != null && earnedNames.Any(toast.Contains));
			}
		}

		private static AchievementsMenuScreen OpenAchievements(GameHarness h)
		{
			Menu.Tap(h, Menu.WaitActive<MainMenuScreen>(h), MenuResource.MainMenu_Achievements);
			return Menu.WaitActive<AchievementsMenuScreen>(h);
		}

		private static string[] Earned(AchievementsMenuScreen screen)
		{
			return screen.Achievements.Where(a => a.IsEarned).Select(a => a.Key).ToArray();
		}

		/// <summary>
		/// Level 1's bomb tutorial: under OnceOnly it shows the first time only (also after a restart: the tutorials
		/// seen are kept), under Always every time, under Never not at all.
		/// </summary>
		[Fact]
		public void Tutorial_ShowsOnceUnderOnceOnly_EveryTimeUnderAlways_NeverUnderNever()
		{
			string home;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				var tutorials = h.ScreenManager.TutorialManager;
				Assert.Equal(TutorialViewFrequency.OnceOnly, tutorials.TutorialViewFrequency);
				// OnceOnly is the default: the first entry shows the tutorial, the second does
				// not.
				Assert.True(EnterLevel1AndSkipItsTutorial(h));
				Assert.False(EnterLevel1AndSkipItsTutorial(h));
				tutorials.TutorialViewFrequency = TutorialViewFrequency.Always;
				Assert.True(EnterLevel1AndSkipItsTutorial(h));
				Assert.True(EnterLevel1AndSkipItsTutorial(h));
				tutorials.TutorialViewFrequency = TutorialViewFrequency.Never;
				Assert.False(EnterLevel1AndSkipItsTutorial(h));
			}
			using (var h = GameHarness.StartToMainMenu(home))
			{
				// Set explicitly here so the result depends only on the kept record of tutorials
				// seen, not on what setting the restart brings back.
				h.ScreenManager.TutorialManager.TutorialViewFrequency = TutorialViewFrequency.OnceOnly;
				Assert.False(EnterLevel1AndSkipItsTutorial(h));
			}
		}

		/// <summary>
		/// Enters level 1 as the levels menu does; true if its tutorial popped up (then skipped by its Skip button)
		/// </summary>
		private static bool EnterLevel1AndSkipItsTutorial(GameHarness h)
		{
			// tutorialsOff is false so the level builds its tutorial system.
			var level = Play.Level(h, 1, 0f, tutorialsOff: false);
			var tutorial = GameHarness.Field<TutorialSystem>(level, "_tutorialSystem");
			if (tutorial == null)
			{
				return false;	// (the popups come from the level's tutorial only)
			}
			bool shown = false;
			h.StepUntil(() =>
			{
				var popup = h.Screen<MessageBoxTutorialScreen>();
				// A popup still coming on is left alone until it is Active and can take the touch.
				if (popup != null && popup.ScreenState == ScreenState.Active)
				{
					shown = true;
					TapSkipOrOK(h, popup);
				}
				// The loop runs until the tutorial is over, so every popup it brings is dismissed
				// in turn.
				return tutorial.TutorialIsOver;
			}, 20f, "tutorial over");
			return shown;
		}

		/// <summary>
		/// The rule the levels menu's chests and the leaderboards rest on: a level's chest comes from its best score
		/// against its par (level 2: par 190, gold from 190, silver from half of it, bronze below), and a worse result
		/// later lowers neither the chest, the best score, the level's status nor the rating sent.
		/// </summary>
		[Fact]
		public void LevelProgress_ChestFromBestScore_NeverLoweredByAWorseResult()
		{
			using var h = GameHarness.StartToMainMenu();
			var levels = h.ScreenManager.LevelRepository;
			Assert.Equal(LevelChestStatus.None, levels.GetLevelChestStatus(2));

			// Against par 190: 50 is below 95 (half of 190) so bronze, 95 is silver, 190 is gold,
			// and a later 10 keeps gold.
			foreach ((int score, LevelChestStatus chest) in new[] { (50, LevelChestStatus.Bronze), (95, LevelChestStatus.Silver),
				(190, LevelChestStatus.Gold), (10, LevelChestStatus.Gold) })
			{
				levels.SetLevelRepositoryValuesAndSave(2, LevelOpenStatus.Completed, false, score, PlayerIndex.One);
				Assert.Equal(chest, levels.GetLevelChestStatus(2));
			}
			// An Unlocked status with score 0 must leave Completed and the best of 190 as they
			// are.
			levels.SetLevelRepositoryValuesAndSave(2, LevelOpenStatus.Unlocked, false, 0, PlayerIndex.One);
			// Only level 2 has a score in this fresh game, so the total equals its best, 190.
			Assert.Equal((LevelOpenStatus.Completed, 190, 190), (levels.GetLevelOpenStatus(2), levels.GetLevelBestScore(2), levels.GetTotalScore()));

			h.Step(2);
			Assert.Equal(190, Assert.Single(OpenLeaderboard(h, MenuResource.LeaderboardsMenu_Title_HighScore).EntriesGeneric).Rating);
		}

		/// <summary>
		/// A language chosen on the language screen (opened by the Help and Options handler; no menu entry leads
		/// there) is the language after a restart.
		/// </summary>
		[Fact]
		public void LanguageChosen_HoldsAfterRestart()
		{
			string home;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				// The game starts in English.
				Assert.Equal("en", LocalisationManager.CultureSimple);
				Menu.Tap(h, h.Screen<MainMenuScreen>(), MenuResource.MainMenu_HelpAndOptions);
				Menu.Handler(Menu.WaitActive<HelpAndOptionsMenuScreen>(h), "LanguageMenuEntrySelected");
				Menu.Tap(h, Menu.WaitActive<LanguageMenuScreen>(h), "English");
				Assert.Equal("de", LocalisationManager.CultureSimple);
			}
			using (var h = GameHarness.StartToMainMenu(home))
			{
				// Both the localisation manager and the resource culture must carry the choice
				// after the restart.
				Assert.Equal(("de", "de"), (LocalisationManager.CultureSimple, MenuResource.CultureSimple));
			}
		}

		// ----- small helpers: the buttons and boxes the menu tests' helpers do not reach -----

		/// <summary>
		/// Touches a gameplay HUD button (Next / Skip, Level Select ...) where it takes touches
		/// </summary>
		private static void TapButton(GameHarness h, GameplayScreen screen, string button)
		{
			// The button's touch area is in HUD space; its centre goes through the gameplay camera
			// to the screen.
			var area = GameHarness.Field<Rectangle>(GameHarness.Field<GameplayScreenButton>(screen, button), "_touchRectangleHUD");
			Menu.Touch(h, screen.Camera.ToScreenPositionFromHUD(area.Center.ToVector2()));
		}

		/// <summary>
		/// Touches a box's Skip (cancel) button, or its OK when it has no other
		/// </summary>
		private static void TapSkipOrOK(GameHarness h, MessageBoxScreen box)
		{
			// A box without a cancel entry offers only OK.
			var skip = GameHarness.Field<MenuEntry>(box, "_cancelMenuEntry");
			if (skip == null)
			{
				Menu.TapOK(h, box);
				return;
			}
			// The box draws with its own private matrix, so HUD points go through that matrix
			// instead of a screen camera.
			var boxCamera = (Matrix)typeof(MessageBoxScreen).GetProperty("_cameraMatrixFixedAndCentred",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
			Menu.Touch(h, Vector2.Transform(skip.TouchRectangleHUD.Center.ToVector2(), boxCamera));
		}

		/// <summary>
		/// The store's answer: a plain message box on top
		/// </summary>
		private static MessageBoxScreen WaitForResultBox(GameHarness h)
		{
			// The exact type match skips subclasses such as the upsell box, and only the topmost
			// screen counts.
			h.StepUntil(() => h.Screens.Last().GetType() == typeof(MessageBoxScreen) && h.Screens.Last().ScreenState == ScreenState.Active, 5f, "result box");
			// One draw places the box's entries before OK is touched.
			h.Step(h.DrawEvery);
			return (MessageBoxScreen)h.Screens.Last();
		}

		/// <summary>
		/// A box's title and message (the box ends the message with a line break of its own)
		/// </summary>
		private static (string, string) Texts(MessageBoxScreen box)
		{
			// Trimmed so the message can be compared with the resource string as it stands.
			return (GameHarness.Field<string>(box, "_title"), GameHarness.Field<string>(box, "_message").TrimEnd('\n'));
		}
	}
}
