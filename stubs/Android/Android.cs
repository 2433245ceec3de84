// Stand-in for the Android platform API (Mono for Android / Xamarin.Android), which does not exist off a device.
// Only the members the game calls. The launcher (examples/AndroidLauncher) plays Android's part: it creates the
// activity and calls its lifecycle methods.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AndroidLauncher")]
[assembly: InternalsVisibleTo("GerbilPhysics.Tests")]

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	/// <summary>
	/// An activity: the host calls the lifecycle methods in Android's order.
	/// </summary>
	public class Activity
	{
		public Android.Views.View ContentView { get; private set; }

		protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
		protected internal virtual void OnStart() { }
		protected internal virtual void OnResume() { }
		protected internal virtual void OnPause() { }
		protected internal virtual void OnStop() { }
		protected internal virtual void OnDestroy() { }
		protected internal virtual void OnRestart() { }
		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }

		public virtual void SetContentView(Android.Views.View view)
		{
			ContentView = view;
		}
	}
}

namespace Android.Content
{
	public class Intent { }
}

namespace Android.Content.PM
{
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80 }
}

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Views
{
	public class View { }
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		// Resource ids are fixed in this build; there is nothing to update.
		public static void UpdateIdValues() { }
	}
}

namespace Android.Widget
{
	// Imported by the game; no widget is used. A namespace only reaches another assembly through a type.
	internal static class NamespaceAnchor { }
}

namespace Android.Util
{
	internal static class NamespaceAnchor { }
}

namespace Java.Util
{
	public sealed class Locale
	{
		public static Locale Default
		{
			get { return new Locale(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName); }
		}

		private Locale(string language)
		{
			Language = language;
		}

		public string Language { get; private set; }
	}
}
