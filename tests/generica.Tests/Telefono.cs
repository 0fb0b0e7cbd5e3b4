using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using generica;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace generica.Tests
{
    /// <summary>
    /// Starts the program as the launcher does (SplashActivity -> MainActivity -> App), each time
    /// as a new process with its own HOME, and taps its buttons on the main thread.
    /// </summary>
    static class Telefono
    {
        const BindingFlags Todo = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// No test reaches the real service: without the replacement, the proxy is a port where
        /// nothing listens.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void SinRed()
        {
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        }

        static Telefono()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Alertas, "Xamarin.SendAlert", (pagina, alerta) => Alertas.Add(alerta.Title));
        }

        /// <summary>
        /// The titles of the alerts shown.
        /// </summary>
        public static readonly List<string> Alertas = new List<string>();

        public static SQLiteConnection BaseDeDatos(string home)
        {
            SQLiteConnection conexion = new SQLiteConnection(Path.Combine(home, "Documents", "SQLiteGO.db3"), true);
            conexion.CreateTable<Settings>();
            return conexion;
        }

        /// <summary>
        /// The stored Settings rows of that HOME, by key.
        /// </summary>
        public static Dictionary<string, Settings> Filas(string home)
        {
            using (SQLiteConnection conexion = BaseDeDatos(home))
            {
                return conexion.Table<Settings>().ToList().ToDictionary(f => f.Dato);
            }
        }

        public static string NuevoHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "generica-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            return home;
        }

        public static MainPage Arrancar(string home)
        {
            Environment.SetEnvironmentVariable("HOME", home);
            // A new process: nothing cached from the one before.
            typeof(App).GetField("dbSettings", Todo).SetValue(null, null);
            typeof(App).Assembly.GetType("generica.Idiomas.Textos").GetProperty("Culture", Todo).SetValue(null, null);
            typeof(MarcTron.Plugin.CrossMTAdmob).GetField("OnUserEarnedReward", Todo).SetValue(MarcTron.Plugin.CrossMTAdmob.Current, null);
            while (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.PopAsync();
            }
            Android.App.Lanzador.Iniciar();
            return (MainPage)Application.Current.MainPage;
        }

        public static DatosGlobales Datos { get { return ((MainPage)Application.Current.MainPage).datosGlobales; } }

        public static Task EnMain(Action accion)
        {
            return Device.InvokeOnMainThreadAsync(accion);
        }

        public static Task<T> EnMain<T>(Func<T> funcion)
        {
            return Device.InvokeOnMainThreadAsync(funcion);
        }

        /// <summary>
        /// Waits, checking on the main thread, until the condition holds.
        /// </summary>
        public static async Task Esperar(Func<bool> condicion)
        {
            DateTime limite = DateTime.Now.AddSeconds(15);
            while (!await EnMain(condicion))
            {
                if (DateTime.Now > limite)
                {
                    throw new TimeoutException();
                }
                await Task.Delay(20);
            }
        }

        /// <summary>
        /// The page on top: the last popup, else the last modal page, else the main page.
        /// </summary>
        public static Page Arriba
        {
            get
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    return PopupNavigation.Instance.PopupStack.Last();
                }
                IReadOnlyList<Page> modales = Application.Current.MainPage.Navigation.ModalStack;
                return modales.Count > 0 ? modales.Last() : Application.Current.MainPage;
            }
        }

        public static IEnumerable<Element> Elementos(Element raiz)
        {
            yield return raiz;
            foreach (Element hijo in ((IElementController)raiz).LogicalChildren)
            {
                foreach (Element e in Elementos(hijo))
                {
                    yield return e;
                }
            }
        }

        /// <summary>
        /// The button of the page on top that runs the handler of that name.
        /// </summary>
        public static Button Boton(string manejador)
        {
            return Elementos(Arriba).OfType<Button>().First(b =>
                ((EventHandler)typeof(Button).GetField("Clicked", Todo).GetValue(b))?.GetInvocationList().Any(d => d.Method.Name == manejador) == true);
        }

        public static Task Pulsar(string manejador)
        {
            return Pulsar(Boton(manejador));
        }

        /// <summary>
        /// Taps the button once it is enabled, as a user waits for it.
        /// </summary>
        public static async Task Pulsar(Button boton)
        {
            await Esperar(() => boton.IsEnabled);
            await EnMain(() => boton.SendClicked());
        }

        /// <summary>
        /// The button of the game board (row 0 the top card, row 1 the bottom one) on a symbol that
        /// the other card holds too, or, with comun false, on one that it does not hold.
        /// </summary>
        public static Button BotonDeSimbolo(Page juego, int fila, bool comun)
        {
            List<string> simbolos = Simbolos(juego);
            List<string> propia = simbolos.GetRange(fila * 8, 8);
            List<string> otra = simbolos.GetRange((1 - fila) * 8, 8);
            int columna = propia.FindIndex(s => otra.Contains(s) == comun);
            return Elementos(juego).OfType<Button>().First(b => b.ClassId == (fila * 8 + columna).ToString());
        }

        /// <summary>
        /// The symbol images on the board: the top card's eight, then the bottom card's.
        /// </summary>
        public static List<string> Simbolos(Page juego)
        {
            return Elementos(juego).OfType<Image>().Select(i => (i.Source as FileImageSource)?.File)
                .Where(f => f != null && f.StartsWith("X")).ToList();
        }

        /// <summary>
        /// Taps a symbol of the board and waits until the cards have been drawn again.
        /// </summary>
        public static async Task Acertar(Page juego, int fila)
        {
            string antes = string.Join(",", await EnMain(() => Simbolos(juego)));
            await Pulsar(await EnMain(() => BotonDeSimbolo(juego, fila, true)));
            await Esperar(() => string.Join(",", Simbolos(juego)) != antes);
        }

        public static T Campo<T>(object objeto, string nombre)
        {
            return (T)objeto.GetType().GetField(nombre, Todo).GetValue(objeto);
        }

        public static string Textos(Page pagina)
        {
            return string.Join(" | ", Elementos(pagina).Select(e => (e as Label)?.Text ?? (e as Button)?.Text).Where(t => !string.IsNullOrEmpty(t)));
        }
    }
}
