using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Microsoft.Xna.Framework;


using Android.Content;
using Android.Widget;


using Plugin.CurrentActivity;
using Plugin.InAppBilling;

namespace GP
{
    [Activity(Label = "Gerbil Physics"
        , MainLauncher = true
        , Icon = "@drawable/icon"
        , Theme = "@android:style/Theme.NoTitleBar"
        , AlwaysRetainTaskState = true
        , LaunchMode = LaunchMode.SingleInstance
        , ScreenOrientation = ScreenOrientation.Landscape
        , ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    
    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
    {

        public event EventHandler<EventArgs> OnAndroidStart = delegate { };
        public event EventHandler<EventArgs> OnAndroidResume = delegate { };
        public event EventHandler<EventArgs> OnAndroidPause = delegate { };
        public event EventHandler<EventArgs> OnAndroidStop = delegate { };
        public event EventHandler<EventArgs> OnAndroidDestroy = delegate { };
        public event EventHandler<EventArgs> OnAndroidRestart = delegate { };
        

        protected override void OnActivityResult (int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult (requestCode, resultCode, data);
            InAppBillingImplementation.HandleActivityResult (requestCode, resultCode, data);
        }

        protected override void OnCreate(Bundle bundle)
        {
            // In-app purchase
            base.OnCreate (bundle);
            CrossCurrentActivity.Current.Init(this, bundle);
            CrossCurrentActivity.Current.Activity = this;

            var g = new GerbilPhysicsGame();
            SetContentView((View)g.Services.GetService(typeof(View)));
            g.Run();
        }

        protected override void OnStart()
        {
            base.OnStart();
            OnAndroidStart(null, EventArgs.Empty);
        }

        protected override void OnResume()
        {
            base.OnResume();
            OnAndroidResume(null, EventArgs.Empty);
        }

        protected override void OnPause()
        {
            base.OnPause();
            OnAndroidPause(null, EventArgs.Empty);
        }

        protected override void OnStop()
        {
            base.OnStop();
            OnAndroidStop(null, EventArgs.Empty);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnAndroidDestroy(null, EventArgs.Empty);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            OnAndroidRestart(null, EventArgs.Empty);
        }

    }

    /// <summary>
    ///  See the XML files and compiled resources in Resources\Resource.cs.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource
    {
        public Resource() { }

        static Resource() { global::Android.Runtime.ResourceIdManager.UpdateIdValues(); }

        public static void UpdateIdValues() { }

        public class Drawable
        {
            public const int Icon = 2130771968;
            public const int Splash = 2130771969;
            
            static Drawable()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable()
            {
            }
        }
        
        public class Attribute
        {
            static Attribute()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute()
            {
            }
        }
        
        public class Style
        {
            public const int Theme_Splash = 2130837504;

            static Style()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style()
            {
            }
        }
    }
}
