// The part Android plays for Gerbil Physics, and no more: it creates the game's activity and calls its lifecycle.
// OnCreate runs the game until its window closes; then the activity is paused, stopped and destroyed.
// The mouse is the touch screen (the activity stand-in turns it on when the game's view is set);
// Escape is the back key (the game's own InputState reads it).
namespace AndroidLauncher
{
	public static class Program
	{
		public static void Main()
		{
			var activity = new GP.Activity1();
			activity.OnCreate(new Android.OS.Bundle());
			activity.OnPause();
			activity.OnStop();
			activity.OnDestroy();
		}
	}
}
