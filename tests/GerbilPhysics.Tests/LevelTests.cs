using System;
using System.Collections.Generic;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class LevelTests
	{
		/// <summary>
		/// Every level of the levels menu, entered as the menu does (loading screen, GameplayScreen(n)), is read from
		/// its file (and its background file), built and drawn, and opens playing: weapons in hand and gerbils that
		/// count standing outside the success zone.
		/// </summary>
		[Fact]
		public void EveryLevel_OpensFromItsFileIntoAPlayableLevel()
		{
			using var h = GameHarness.StartToMainMenu();
			h.DrawEvery = 30; // the loading screen needs a draw to go on; fewer draws keep 84 levels quick
			var notPlayable = new List<string>();
			for (int n = 1; n <= h.ScreenManager.LevelRepository.LevelCount; n++)
			{
				GameplayScreen s;
				try
				{
					s = Play.Level(h, n, 0f, tutorialsOff: false);
					h.DrawEvery = 1;
					h.Step();
					h.DrawEvery = 30;
				}
				catch (Exception e)
				{
					throw new Exception("level " + n + " did not open", e);
				}
				var zone = s.Threshold.AabbSuccessWorldUnits;
				var outside = Gerbils(s).Count(g => { var p = g.Position; return !zone.Contains(ref p); });
				if (s.LevelStatus != LevelStatus.Playing || s.NoWeaponsLeft || outside == 0)
				{
					notPlayable.Add(n + " " + s.CurrentLevelTitle + ": " + s.LevelStatus + ", no weapons " + s.NoWeaponsLeft + ", gerbils outside " + outside);
				}
			}
			Assert.Empty(notPlayable);
		}

		/// <summary>
		/// Level properties reach the rules. "No Foundation" (FreezeAtStartup): the world stands still, gerbils hanging
		/// above their table, until the first bomb goes off; then they fall and are blown into the zone, a one-bomb
		/// wipeout worth the gold chest. "Desert Path" (FailureTime 4, no stillness check): with the only bomb wasted
		/// the level fails 4 s after the last weapon is spent, not after the default 6 s.
		/// </summary>
		[Fact]
		public void LevelProperties_FrozenWorldPassesOnceBlasted_OwnFailureTimeEndsTheLevel()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 26, 0f);
			var hanging = Gerbils(s).Select(g => g.Position).ToArray();
			h.StepSeconds(1f);
			Assert.False(s.World.Enabled);
			Assert.Equal(hanging, Gerbils(s).Select(g => g.Position).ToArray());
			h.Tap(s.Camera.ToScreenPositionFromWorld(new Vector2(640, 432)));
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 15f, "level end");
			Assert.Equal(LevelStatus.Passed, s.LevelStatus);
			Assert.True(s.LevelStatusWipeout);
			Assert.Equal(LevelChestStatus.Gold, h.ScreenManager.LevelRepository.GetLevelChestStatus(26));

			s = Play.Level(h, 62);
			h.Tap(s.Camera.ToScreenPositionFromWorld(new Vector2(1000, 260)));
			h.StepUntil(() => s.NoWeaponsLeft, 5f, "bomb spent");
			int frames = 0;
			for (; s.LevelStatus == LevelStatus.Playing && frames < 8 * 60; frames++)
			{
				h.Step();
			}
			Assert.Equal(LevelStatus.Failed, s.LevelStatus);
			Assert.InRange(frames / 60f, 3.9f, 4.2f);
		}

		static Actor[] Gerbils(GameplayScreen s)
		{
			return s.World.BodyList.Select(b => b.UserData).OfType<Actor>().Where(a => a.IsGameplayRelevant).ToArray();
		}
	}
}
