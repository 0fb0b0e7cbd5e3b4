// Stand-in of Xamarin.Forms' Android platform (no Android runtime runs here): Forms.Init and
// LoadApplication do the platform's and the renderer's part on a phone screen of 411 x 823.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new ServiciosPlataforma();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
        }

        class RecursosSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // The dictionary is empty here, unlike the Android platform, which fills it with
                // the system styles behind Device.Styles.
                return new ResourceDictionary();
            }
        }

        class ServiciosPlataforma : IPlatformServices
        {
            public bool IsInvokeRequired { get { return !Looper.MainLooper.IsCurrentThread; } }

            public string RuntimePlatform { get { return Device.Android; } }

            /// <summary>
            /// Always Light in this stub, whereas the Android platform follows the device's
            /// night-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }

            public void BeginInvokeOnMainThread(Action action)
            {
                Looper.MainLooper.Post(action);
            }

            /// <summary>
            /// The callback runs on the main thread after each interval while it returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Looper looper = Looper.MainLooper;
                void Armar()
                {
                    Task.Delay(interval).ContinueWith(t => looper.Post(() =>
                    {
                        if (callback())
                        {
                            Armar();
                        }
                    }));
                }
                Armar();
            }

            public Ticker CreateTicker()
            {
                return new TickerAndroid();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                using (MD5 md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public string GetMD5Hash(string input)
            {
                return GetHash(input);
            }

            /// <summary>
            /// Android's sizes in sp.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Gives a fixed size of at most 100 by 40 for any view, where the Android platform
                // measures the native view.
                return new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                // Throws in this stub, where the Android platform returns the app's isolated
                // storage.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Does nothing here, whereas the Android platform opens the URI through an intent.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
            }

            public void QuitApplication()
            {
            }
        }

        /// <summary>
        /// Animations finish at the next beat, as on a phone with animations turned off; it beats
        /// every 16 ms on the main thread while animations run.
        /// </summary>
        class TickerAndroid : Ticker
        {
            Timer latido;

            protected override void EnableTimer()
            {
                latido = new Timer(t => Looper.MainLooper.Post(() =>
                {
                    if (latido != null)
                    {
                        SendFinish();
                    }
                }), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                latido?.Dispose();
                latido = null;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static readonly Rectangle Pantalla = new Rectangle(0, 0, 411, 823);
        static readonly object Alertas = new object();

        /// <summary>
        /// Shows the main page, then each modal page and popup as it comes: lays it out on the
        /// screen, sends Appearing and Disappearing, and prints its texts on one line, a list's rows
        /// included. An alert is printed with its button and answered as if it were pressed.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Alertas, "Xamarin.SendAlert");
            MessagingCenter.Subscribe<Page, AlertArguments>(Alertas, "Xamarin.SendAlert", (pagina, alerta) =>
            {
                Console.WriteLine("[Alert] " + alerta.Title + " | " + alerta.Message + " | " + (alerta.Accept ?? alerta.Cancel));
                alerta.SetResult(true);
            });

            application.PageAppearing += (s, pagina) => Mostrar(pagina);
            application.ModalPushed += (s, e) =>
            {
                IReadOnlyList<Page> pila = application.MainPage.Navigation.ModalStack;
                (pila.Count > 1 ? pila[pila.Count - 2] : application.MainPage).SendDisappearing();
                e.Modal.SendAppearing();
            };
            application.ModalPopped += (s, e) =>
            {
                IReadOnlyList<Page> pila = application.MainPage.Navigation.ModalStack;
                e.Modal.SendDisappearing();
                (pila.Count > 0 ? pila[pila.Count - 1] : application.MainPage).SendAppearing();
            };

            application.MainPage.SendAppearing();
        }

        static void Mostrar(Page pagina)
        {
            pagina.IsPlatformEnabled = true;
            pagina.Layout(Pantalla);

            List<string> textos = new List<string>();
            Textos(pagina, textos);
            Console.WriteLine("[" + pagina.GetType().Name + "] " + string.Join(" | ", textos));
        }

        static void Textos(Element elemento, List<string> textos)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            string texto = (elemento as Label)?.Text ?? (elemento as Button)?.Text;
            if (!string.IsNullOrWhiteSpace(texto))
            {
                textos.Add(texto.Trim());
            }
            foreach (Element hijo in ((IElementController)elemento).LogicalChildren)
            {
                Textos(hijo, textos);
            }
            if (elemento is ITemplatedItemsView<Cell> lista)
            {
                foreach (Cell celda in lista.TemplatedItems)
                {
                    Textos(celda, textos);
                }
            }
        }
    }
}
