// The part Android plays for Gerbil Physics, and no more: it creates the game's activity and calls its lifecycle.
// OnCreate runs the game until its window closes; then the activity is paused, stopped and destroyed.
// The mouse acts as the touch screen; Escape is the back key (the game's own InputState reads it).
using Microsoft.Xna.Framework.Input.Touch;

namespace AndroidLauncher
{
	public static class Program
	{
		public static void Main()
		{
			TouchPanel.EnableMouseTouchPoint = true;
			TouchPanel.EnableMouseGestures = true;

			var activity = new GP.Activity1();
			activity.OnCreate(new Android.OS.Bundle());
			activity.OnPause();
			activity.OnStop();
			activity.OnDestroy();
		}
	}
}
