// Stand-in for MonoGame's Android members (MonoGame.Framework.Android), which DesktopGL lacks:
// AndroidGameActivity, the activity a MonoGame Android game runs in, and the static Game.Activity.
using System;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		/// <summary>
		/// The running activity, set when it is created.
		/// </summary>
		internal static AndroidGameActivity Running { get; set; }

		protected internal override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Running = this;
		}

		/// <summary>
		/// The game's view goes on screen and takes the touches: off a device the mouse is the touch screen.
		/// </summary>
		public override void SetContentView(Android.Views.View view)
		{
			base.SetContentView(view);
			TouchPanel.EnableMouseTouchPoint = true;
			TouchPanel.EnableMouseGestures = true;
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
