using System.Collections.Generic;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace GerbilPhysics.Tests
{
	public class GameplayTests
	{
		/// <summary>
		/// Level 1 played through the game's own screen: a tap places a bomb whose fuse shows 3-2-1, it explodes (the
		/// explosion animation plays, the gerbils fly off the table), they land and lie still in the zone, the level
		/// passes as a one-item wipeout, the score overlay runs to its end (chest, tally) and the progress is saved.
		/// </summary>
		[Fact]
		public void Tower_OneBombTapped_CountsDownExplodesPassesAndIsSaved()
		{
			string home;
			using (var h = GameHarness.StartToMainMenu())
			{
				home = h.Home;
				var s = Play.Level(h, 1);
				var gerbils = Play.Gerbils(s);
				h.TapWorld(s, 640, 432);

				var bomb = Assert.Single(s.BombsBurning);
				var fuse = new[] { h.ScreenManager.BombTextureCountdown02, h.ScreenManager.BombTextureCountdown01, h.ScreenManager.BombTextureCountdown00 };
				for (int second = 0; second < 3; second++)
				{
					h.StepSeconds(0.45f);
					Play.DrawFrame(h);
					Assert.Same(fuse[second], GameHarness.Field<Texture2D>(bomb, "_texture"));
					h.StepSeconds(0.5f);
				}
				h.StepUntil(() => s.BombsBurning.Count == 0, 0.5f, "explosion");
				Assert.Contains(GameHarness.Field<List<BombExplosionSprite>>(s, "_explosionSprites"), e => e.IsAnimating);
				h.Step(3);
				Assert.All(gerbils, g => Assert.True(g.Body.LinearVelocity.Length() > 2f, g.TagName + " not blasted"));

				h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 15f, "level end");
				Assert.Equal(LevelStatus.Passed, s.LevelStatus);
				Assert.True(s.LevelStatusWipeout);
				Assert.Equal(LevelStatusWipeoutReason.SingleItem, GameHarness.Field<LevelStatusWipeoutReason>(s, "_levelStatusWipeoutReason"));
				// 4 gerbils with combo (10+20+30+40) + wipeout 1000 + the unused bomb 20
				Assert.Equal(1120, h.ScreenManager.LevelRepository.Score);
				foreach (var g in gerbils.Where(g => g.IsActive))
				{
					var p = g.Position;
					Assert.True(s.Threshold.AabbSuccessWorldUnits.Contains(ref p), g.TagName + " outside the zone at " + p);
					Assert.True(g.Body.LinearVelocity.Length() <= 0.5f, g.TagName + " still moving");
				}

				var overlay = GameHarness.Field<ScoreOverlay>(s, "_scoreOverlay");
				h.StepUntil(() => overlay.IsFullyDisplayed, 10f, "score overlay with chest and tally");
			}

			using (var h = GameHarness.StartToMainMenu(home))
			{
				var levels = h.ScreenManager.LevelRepository;
				Assert.Equal(LevelOpenStatus.Completed, levels.GetLevelOpenStatus(1));
				Assert.Equal(1120, levels.GetLevelBestScore(1));
				Assert.True(levels.GetLevelWipeoutStatus(1));
				Assert.Equal(LevelChestStatus.Gold, levels.GetLevelChestStatus(1));
			}
		}

		/// <summary>
		/// The success zone passes the level only once every gerbil that counts is inside it and still (0.8 s);
		/// with no weapons left and the gerbils still outside, the level fails after FailureTime (6 s);
		/// a gerbil entering a ThresholdFail zone fails it at once.
		/// </summary>
		[Fact]
		public void Thresholds_PassNeedsAllGerbilsInTheZoneAndStill_FailAfterFailureTimeOrInTheFailZone()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 1);
			var gerbils = Play.Gerbils(s);
			for (int i = 0; i < 3; i++)
			{
				gerbils[i].Body.Position = ConvertUnits.ToSimUnits(new Vector2(200 + 100 * i, 620));
			}
			h.StepSeconds(2f);
			Assert.Equal(LevelStatus.Playing, s.LevelStatus); // one gerbil still on the table

			gerbils[3].Body.Position = ConvertUnits.ToSimUnits(new Vector2(900, 620));
			for (int frame = 0; frame < 120; frame++)
			{
				gerbils[3].Body.LinearVelocity = new Vector2(1f, gerbils[3].Body.LinearVelocity.Y); // sliding along the floor
				h.Step();
			}
			Assert.Equal(LevelStatus.Playing, s.LevelStatus);
			h.StepUntil(() => s.LevelStatus == LevelStatus.Passed, 2f, "pass once all lie still");

			s = Play.Level(h, 1);
			h.TapWorld(s, 1000, 260);
			h.TapWorld(s, 1000, 300);
			h.StepSeconds(3.2f); // both bombs gone off, nothing moved
			Assert.True(s.NoWeaponsLeft);
			h.StepSeconds(5.5f);
			Assert.Equal(LevelStatus.Playing, s.LevelStatus);
			h.StepUntil(() => s.LevelStatus == LevelStatus.Failed, 1.5f, "failure after FailureTime");
			Assert.Equal(LevelStatusFailureReason.NoStuff, GameHarness.Field<LevelStatusFailureReason>(s, "_levelStatusFailureReason"));

			s = Play.Level(h, 51); // Blast The Path: a gerbil scoring makes every zone's line flash; the red zone's stays red
			var failLine = GameHarness.Field<LineBrush>(GameHarness.Field<Threshold>(s, "_thresholdFail"), "_lineBrushInner");
			Play.Gerbils(s)[0].Body.Position = ConvertUnits.ToSimUnits(new Vector2(200, 620));
			h.StepUntil(() => h.ScreenManager.LevelRepository.Score > 0, 2f, "a gerbil scoring");
			h.StepSeconds(0.5f);
			Assert.Equal(Color.Red, failLine.Color);

			s = Play.Level(h, 51); // Blast The Path: a bomb on the left pushes the gerbils into the red zone
			h.TapWorld(s, 482, 408);
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 6f, "level end"); // well before FailureTime would
			Assert.Equal(LevelStatus.Failed, s.LevelStatus);
			Assert.Equal(LevelStatusFailureReason.NoStuff, GameHarness.Field<LevelStatusFailureReason>(s, "_levelStatusFailureReason"));
		}

		/// <summary>
		/// Wipeout: all weapon uses within 3 s earn 1000 as a fast deploy; uses further apart earn none.
		/// (One single use is the level 1 pass above.)
		/// </summary>
		[Fact]
		public void Wipeout_UsesWithin3sEarn1000AsFastDeploy_UsesFurtherApartEarnNone()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 1);
			h.TapWorld(s, 640, 432);
			h.TapWorld(s, 1000, 260);
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 15f, "level end");
			Assert.True(s.LevelStatusWipeout);
			Assert.Equal(LevelStatusWipeoutReason.FastDeploy, GameHarness.Field<LevelStatusWipeoutReason>(s, "_levelStatusWipeoutReason"));
			Assert.Equal(100 + 1000, h.ScreenManager.LevelRepository.Score);

			s = Play.Level(h, 1);
			h.TapWorld(s, 1000, 260);
			h.StepSeconds(3.5f);
			h.TapWorld(s, 640, 432);
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 15f, "level end");
			Assert.Equal(LevelStatus.Passed, s.LevelStatus);
			Assert.False(s.LevelStatusWipeout);
			Assert.Equal(100, h.ScreenManager.LevelRepository.Score);
		}

		/// <summary>
		/// Red gerbils resting on their Fail shelf are safe; once one is knocked into anything else the level fails
		/// with COLLATERAL DAMAGE and the red gerbils look alarmed.
		/// </summary>
		[Fact]
		public void RedGerbil_HitByAnythingButItsFailShelf_FailsTheLevelAsCollateralDamage()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 4);
			var red = Play.Blocks(s).Where(b => b.IsFailureBlock).ToArray();
			Assert.Equal(2, red.Length);
			h.StepSeconds(1f);
			Assert.Equal(LevelStatus.Playing, s.LevelStatus);

			h.TapWorld(s, 360, 410);
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 8f, "level end");
			Assert.Equal(LevelStatus.Failed, s.LevelStatus);
			Assert.Equal(LevelStatusFailureReason.HitAFailureBlock, GameHarness.Field<LevelStatusFailureReason>(s, "_levelStatusFailureReason"));
			Assert.All(red, b => Assert.Equal(ExprState.AlarmedDueToHit, b.ExpressionState));
			Assert.Equal(LevelOpenStatus.Unlocked, h.ScreenManager.LevelRepository.GetLevelOpenStatus(4)); // nothing saved
		}

		/// <summary>
		/// Level 19: one bomb blasts gerbils through two pickups, which add an exploder and a disintegrator; every
		/// gerbil entering the zone scores 10 more than the one before (combo); firing a weapon resets the combo (the
		/// exploder, tapped beside a gerbil, throws it). The chest is then bronze, silver or gold by the best score
		/// against the level's par.
		/// </summary>
		[Fact]
		public void Scoring_PickupsAddWeapons_GerbilsScoreWithCombos_ChestFollowsScoreAgainstPar()
		{
			using var h = GameHarness.StartToMainMenu();
			var levels = h.ScreenManager.LevelRepository;
			var s = Play.Level(h, 19);
			var pickups = s.World.BodyList.Select(b => b.UserData).OfType<Pickup>().ToArray();
			h.TapWorld(s, 640, 432);
			h.StepUntil(() => levels.ComboCounter == 6, 10f, "six gerbils scored");
			Assert.Equal(10 + 20 + 30 + 40 + 50 + 60, levels.Score);
			Assert.Equal(2, pickups.Count(p => !s.World.BodyList.Contains(p.Body)));
			Assert.False(s.NoWeaponsLeft); // the bomb is spent, the pickups' weapons are not

			var gerbil = Play.Gerbils(s).First(g => g.IsActive);
			var exploderIcon = GameHarness.Field<Sprite>(s, "_spriteExploder").TouchRectangleHUD.Center;
			h.TapHUD(s, exploderIcon.X, exploderIcon.Y);
			var velocity = gerbil.Body.LinearVelocity;
			h.TapWorld(s, gerbil.Position.X + 40, gerbil.Position.Y);
			Assert.True((gerbil.Body.LinearVelocity - velocity).Length() > 1f, gerbil.TagName + " not thrown");
			Assert.Equal(0, levels.ComboCounter);

			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 15f, "level end");
			Assert.Equal(LevelStatus.Passed, s.LevelStatus);
			Assert.Equal(210 + 50, levels.Score); // no wipeout (uses 3 s apart), the disintegrator left over

			Assert.Equal(LevelChestStatus.Bronze, levels.GetLevelChestStatus(19)); // par 1200
			levels.SetLevelRepositoryValuesAndSave(19, LevelOpenStatus.Completed, false, 600, PlayerIndex.One);
			Assert.Equal(LevelChestStatus.Silver, levels.GetLevelChestStatus(19));
			levels.SetLevelRepositoryValuesAndSave(19, LevelOpenStatus.Completed, false, 1200, PlayerIndex.One);
			Assert.Equal(LevelChestStatus.Gold, levels.GetLevelChestStatus(19));
			Assert.Equal(LevelChestStatus.None, levels.GetLevelChestStatus(20)); // never completed
		}

		/// <summary>
		/// The disintegrator removes the loose block tapped; it refuses ground, blocks that do not count and welded
		/// blocks, and anything once none is left.
		/// </summary>
		[Fact]
		public void Disintegrator_RemovesOnlyALooseCountedBlock()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 42); // Teeter: a bin of gerbils on a plug, a plank that does not count
			var blocks = Play.Blocks(s);
			var plank = blocks.Single(b => b.TagName == "Teeter");
			var welded = blocks.Single(b => b.TagName == "Gerbil_18");
			var plug = blocks.Single(b => b.TagName == "Plug");
			welded.IsWelded = true; // as a level's Weld_ path marks the blocks it joins

			h.TapWorld(s, 434, 284); // the bin's wall
			h.TapWorld(s, plank.Position.X, plank.Position.Y);
			h.TapWorld(s, welded.Position.X, welded.Position.Y);
			Assert.True(plank.IsActive && welded.IsActive);
			Assert.False(s.NoWeaponsLeft);

			h.TapWorld(s, plug.Position.X, plug.Position.Y);
			Assert.False(plug.IsActive);
			Assert.DoesNotContain(plug.Body, s.World.BodyList);
			Assert.True(s.NoWeaponsLeft);

			var other = blocks.Single(b => b.TagName == "Gerbil_01");
			h.TapWorld(s, other.Position.X, other.Position.Y);
			Assert.True(other.IsActive);
		}

		/// <summary>
		/// Undo takes back every bomb still burning: none goes off and all can be placed again.
		/// </summary>
		[Fact]
		public void Undo_RefundsEveryBurningBomb()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 1);
			var gerbils = Play.Gerbils(s);
			var start = gerbils.Select(g => g.Position).ToArray();
			h.TapWorld(s, 560, 260);
			h.TapWorld(s, 720, 260);
			Assert.Equal(2, s.BombsBurning.Count);

			var undo = GameHarness.Field<Sprite>(s, "_spriteBombUndo").TouchRectangleHUD.Center;
			h.TapHUD(s, undo.X, undo.Y);
			Assert.Empty(s.BombsBurning);
			h.StepSeconds(4f);
			Assert.Equal(start, gerbils.Select(g => g.Position).ToArray());

			h.TapWorld(s, 560, 260);
			h.TapWorld(s, 720, 260);
			h.TapWorld(s, 640, 260); // a third: none left
			Assert.Equal(2, s.BombsBurning.Count);
		}

		/// <summary>
		/// On a level larger than the screen, spreading two fingers zooms in (up to the camera's limit) and dragging
		/// one finger moves the view, never past the level's play area.
		/// </summary>
		[Fact]
		public void Camera_PinchZoomsAndDragMovesWithinThePlayArea()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 43); // OMG: play area 1600x900
			var camera = s.Camera;
			float zoom = camera.Zoom;

			Play.Pinch(h, new Vector2(540, 360), new Vector2(740, 360), new Vector2(-10, 0), 10);
			Assert.True(camera.Zoom > zoom + 0.05f && camera.Zoom <= camera.MaxZoom, "zoom " + camera.Zoom);

			Vector2 position = camera.Position;
			Play.Drag(h, new Vector2(640, 360), new Vector2(-20, 20), 15);
			h.StepSeconds(1f);
			Assert.True(camera.Position.X > position.X && camera.Position.Y < position.Y, "camera at " + camera.Position);
			Assert.True(camera.PlayArea.Contains(camera.CurrentView), "view " + camera.CurrentView + " outside " + camera.PlayArea);
		}
	}
}
