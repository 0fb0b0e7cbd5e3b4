/*
 * Android entry activity. OnCreate runs the base setup, then Forms.Init and then LoadApplication,
 * so the platform services exist before the shared App builds its pages.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace generica.Droid
{
    [Activity(Label = "Doble Double", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
