// Stand-in for MonoGame's Android members (MonoGame.Framework.Android), which DesktopGL lacks:
// AndroidGameActivity, the activity a MonoGame Android game runs in, and the static Game.Activity.
using System;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		/// <summary>
		/// The running activity, set when it is created.
		/// </summary>
		internal static AndroidGameActivity Running { get; private set; }

		protected internal override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Running = this;
		}
	}

	public static class AndroidGameExtensions
	{
		extension(Game)
		{
			/// <summary>
			/// The activity the game runs in.
			/// </summary>
			public static AndroidGameActivity Activity
			{
				get { return AndroidGameActivity.Running; }
			}
		}
	}
}
