// Stand-in of the Android host's launcher, compiled into the head's executable: it starts the
// activity marked MainLauncher on a new main thread, as Android does when the app is tapped.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static class Lanzador
    {
        /// <summary>
        /// The program stays up until its input ends.
        /// </summary>
        public static void Main()
        {
            Iniciar();
            while (Console.ReadLine() != null)
            {
            }
        }

        public static void Iniciar()
        {
            Type actividad = typeof(Lanzador).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Looper.PrepareMainLooper();
            Looper.MainLooper.Send(() => Application.Context.StartActivity(new Intent(Application.Context, actividad)));
        }
    }
}
