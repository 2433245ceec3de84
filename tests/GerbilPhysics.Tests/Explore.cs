using System;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Xunit;
using Xunit.Abstractions;

namespace GerbilPhysics.Tests
{
	public class Explore
	{
		readonly ITestOutputHelper _out;
		public Explore(ITestOutputHelper o) { _out = o; }

		[Fact]
		public void TowerPass()
		{
			using var h = GameHarness.StartToMainMenu();
			var s = Play.Level(h, 1);
Play.Shot(h, "/tmp/gpshots/tower-0.png");
			foreach (var g in Play.Gerbils(s)) _out.WriteLine("gerbil " + g.TagName + " " + g.Position);
			h.TapWorld(s, 640, 432);
			_out.WriteLine("burning " + s.BombsBurning.Count);
			h.StepSeconds(1.2f);
			Play.Shot(h, "/tmp/gpshots/tower-1.png");
			h.StepSeconds(1.0f);
			Play.Shot(h, "/tmp/gpshots/tower-2.png");
			h.StepSeconds(0.85f);
			Play.Shot(h, "/tmp/gpshots/tower-3.png");
			h.Step(6);
			Play.Shot(h, "/tmp/gpshots/tower-4.png");
			h.StepUntil(() => s.LevelStatus != LevelStatus.Playing, 30, "end");
			_out.WriteLine("status " + s.LevelStatus + " score " + h.ScreenManager.LevelRepository.Score + " wipe " + s.LevelStatusWipeout);
			Play.Shot(h, "/tmp/gpshots/tower-5.png");
			h.StepSeconds(3f);
			Play.Shot(h, "/tmp/gpshots/tower-6.png");
			foreach (var g in Play.Gerbils(s)) _out.WriteLine("gerbil " + g.TagName + " " + g.Position);
		}
	}
}
