/*
 * Launcher activity that shows the splash theme and immediately starts MainActivity; NoHistory
 * drops it from the back stack, so Back never returns here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using System;

namespace generica.Droid
{
    [Activity(Label = "Doble Double", Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true,ConfigurationChanges= ConfigChanges.Orientation)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The splash activity itself never finishes explicitly, so NoHistory is what removes
            // it once MainActivity takes over.
            StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
            
        }
    }
}
