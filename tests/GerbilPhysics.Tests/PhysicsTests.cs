using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Xunit;

namespace GerbilPhysics.Tests
{
	/// <summary>
	/// The Farseer stand-in under the game's own Block, Ground and Threshold. (A gerbil blasted off a table, landing
	/// on the floor and coming to rest in the zone so that the level passes, is the level 1 test of GameplayTests.)
	/// </summary>
	public class PhysicsTests
	{
		/// <summary>
		/// Stacks left alone stay standing and go to sleep: gerbils piled on a table (level 19) and a bin of gerbils on a
		/// plug that rests on two narrow ledges (level 43) neither creep nor jitter, and the levels go on being played.
		/// </summary>
		[Fact]
		public void StacksLeftAlone_StayStandingAndFallAsleep()
		{
			// Each level below is played from the main menu on the same running game, one after
			// the other.
			using var h = GameHarness.StartToMainMenu();
			foreach (int level in new[] { 19, 43 })
			{
				var s = Play.Level(h, level);
				// Static and disabled bodies are left out, since only bodies the simulation moves
				// can creep or stay awake.
				var blocks = Play.Blocks(s).Where(b => b.Body.Enabled && !b.Body.IsStatic).ToArray();
				var start = blocks.Select(b => b.Position).ToArray();
				// Five seconds lets every stack settle and sleep; 1.5 units of drift is allowed
				// for that settling.
				h.StepSeconds(5f);
				for (int i = 0; i < blocks.Length; i++)
				{
					Assert.True(Vector2.Distance(start[i], blocks[i].Position) < 1.5f, "level " + level + ": " + blocks[i].TagName + " moved from " + start[i] + " to " + blocks[i].Position);
					Assert.False(blocks[i].Body.Awake, "level " + level + ": " + blocks[i].TagName + " still awake");
				}
				Assert.Equal(LevelStatus.Playing, s.LevelStatus);
			}
		}
	}
}
