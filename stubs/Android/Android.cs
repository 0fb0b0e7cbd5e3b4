// Stand-in of the Android host (no Android runtime runs here): only the Android types that the head uses.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread: timers, main-thread calls and awaited continuations of the app run on it,
    /// one at a time.
    /// </summary>
    public sealed class Looper
    {
        public static Looper MainLooper { get; private set; }

        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        readonly Thread hilo;
        volatile bool terminado;

        Looper()
        {
            hilo = new Thread(Bucle) { IsBackground = true, Name = "main" };
            hilo.Start();
        }

        /// <summary>
        /// Starts a new main thread; the previous one ends after what it is running, and what is
        /// still posted to it is dropped, as when the process ends.
        /// </summary>
        public static void PrepareMainLooper()
        {
            Looper anterior = MainLooper;
            if (anterior != null)
            {
                anterior.Quit();
                anterior.hilo.Join();
            }
            MainLooper = new Looper();
        }

        public bool IsCurrentThread { get { return Thread.CurrentThread == hilo; } }

        public void Post(Action accion)
        {
            try
            {
                cola.Add(accion);
            }
            catch (InvalidOperationException)
            {
                // Ended.
            }
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it; an exception comes back here.
        /// </summary>
        public void Send(Action accion)
        {
            Exception error = null;
            using (ManualResetEventSlim hecho = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { accion(); }
                    catch (Exception e) { error = e; }
                    finally { hecho.Set(); }
                });
                hecho.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        public void Quit()
        {
            terminado = true;
            cola.CompleteAdding();
        }

        void Bucle()
        {
            SynchronizationContext.SetSynchronizationContext(new Contexto(this));
            foreach (Action accion in cola.GetConsumingEnumerable())
            {
                if (terminado)
                {
                    break;
                }
                try
                {
                    accion();
                }
                catch (Exception e)
                {
                    // As on Android, an exception of the app ends its process.
                    Console.Error.WriteLine(e);
                    Environment.Exit(1);
                }
            }
        }

        class Contexto : SynchronizationContext
        {
            readonly Looper looper;

            public Contexto(Looper looper) { this.looper = looper; }

            public override void Post(SendOrPostCallback d, object state) { looper.Post(() => d(state)); }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// Creates the activity that the intent names and runs its OnCreate.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Android.App.Activity actividad = (Android.App.Activity)Activator.CreateInstance(intent.Actividad);
            actividad.Crear(null);
        }
    }

    public class Intent
    {
        internal Type Actividad { get; }

        public Intent(Context context, Type type)
        {
            Actividad = type;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128
    }
}

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Crear(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
        }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// No library resources are merged here, so the ids keep their values.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
