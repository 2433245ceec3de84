using System;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Xunit;
using Xunit.Abstractions;

namespace GerbilPhysics.Tests
{
	public class Explore2
	{
		readonly ITestOutputHelper _out;
		public Explore2(ITestOutputHelper o) { _out = o; }

		[Fact]
		public void Dump()
		{
			using var h = GameHarness.StartToMainMenu();
			foreach (int n in new[] { 43, 42, 19, 79, 4, 6, 20, 51 })
			{
				var s = Play.Level(h, n);
				_out.WriteLine("=== level " + n + " " + s.CurrentLevelTitle + " thr " + s.Threshold.AabbSuccessWorldUnits.LowerBound + "-" + s.Threshold.AabbSuccessWorldUnits.UpperBound);
				foreach (var b in s.World.BodyList)
				{
					var a = b.UserData as Actor;
					_out.WriteLine(string.Format("  {0} {1} pos={2} type={3} rel={4} ign={5} fail={6} dis={7} sens={8}", a?.GetType().Name ?? b.UserData?.ToString(), a?.TagName, a != null ? a.Position : b.Position * 100, b.BodyType, a?.IsGameplayRelevant, a?.IsIgnoredByThreshold, a?.IsFailureBlock, a?.IsDisintegratable, b.FixtureList.FirstOrDefault()?.IsSensor));
				}
			}
		}
	}
}
