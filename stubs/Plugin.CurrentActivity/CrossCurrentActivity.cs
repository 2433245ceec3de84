// Stands in for the Plugin.CurrentActivity library (keeps hold of the running Android activity for other plugins);
// the real library is not available here. Written from the game's calls (Activity1.cs):
// CrossCurrentActivity.Current.Init(activity, bundle) and the settable Activity.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public sealed class CrossCurrentActivity
    {
        private static readonly CrossCurrentActivity _current = new CrossCurrentActivity();

        private CrossCurrentActivity()
        {
        }

        public static CrossCurrentActivity Current
        {
            get { return _current; }
        }

        /// <summary>The activity now running.</summary>
        public Activity Activity { get; set; }

        /// <summary>Remembers the activity being created.</summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}
