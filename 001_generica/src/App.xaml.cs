/*
 * Starts the Xamarin.Forms app with MainPage as its first screen and gives every caller one shared
 * DataAccess_Settings, made on first use through a static property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    public partial class App : Application
    {
        static DataAccess_Settings dbSettings;

        public App()
        {
            // Loads the app's XAML first, so MainPage can use its resources.
            InitializeComponent();

            MainPage = new MainPage();
        }

       public static DataAccess_Settings DAUtil_Settings
       {
            get
            {
                // The instance is created only on first read, and later reads return that same
                // object.
                if (dbSettings == null)
                {
                    dbSettings = new DataAccess_Settings();
                }
                return dbSettings;
            }
       }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
