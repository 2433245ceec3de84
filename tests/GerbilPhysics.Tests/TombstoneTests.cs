using System;
using System.Linq;
using GP;
using Microsoft.Xna.Framework;
using Xunit;
using Xunit.Abstractions;

namespace GerbilPhysics.Tests
{
	public class TombstoneTests
	{
		private readonly ITestOutputHelper _out;
		public TombstoneTests(ITestOutputHelper output) { _out = output; }

		[Fact]
		public void Explore()
		{
			using (var h = GameHarness.StartToMainMenu())
			{
				_out.WriteLine(h.ScreenNames());
				h.Tap(new Vector2(550, 335), 2);
				for (int i = 0; i < 10; i++) { h.StepSeconds(0.5f); _out.WriteLine(h.ScreenNames()); }
			}
		}
	}
}
