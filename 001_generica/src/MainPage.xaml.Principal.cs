/*
 * Serves as the game's main menu. It creates one shared DatosGlobales object and points it back at
 * this page, restores stored settings and language, builds a Mazo of seven symbols, and places a
 * banner ad in gridBanner. Menu buttons redraw four decorative images and open modal pages that
 * all receive the same DatosGlobales, so every page reads and changes one shared state. Four other
 * buttons feed a short queue that is checked for two six-press sequences, which switch debug and
 * advanced modes on or off. Size changes are copied into the shared object.
 */
using MarcTron.Plugin.Controls;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace generica
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Last size passed to OnSizeAllocated; both stay zero until layout has run.
		/// </summary>
		double width = 0;
		double height = 0;
        /// <summary>
        /// Banner ad view, placed in row 0, column 0 of gridBanner.
        /// </summary>
        MTAdView anuncio;

        public DatosGlobales datosGlobales;

       

        public MainPage()
		{
            // The shared object exists before anything else runs, since Inicializaciones writes
            // into it and every page opened later receives it.
            datosGlobales = new DatosGlobales();
            datosGlobales.mainPageLlamada = this;

            InitializeComponent();
            Inicializaciones();
            // Placed after InitializeComponent because it sets sources on the img controls that
            // call creates; gridBanner below depends on it for the same reason.
            ActualizarImagenes();
            anuncio = new MTAdView();
            anuncio.AdsId = "ca-app-pub-0000000000000000/0000000000";
            anuncio.AdSize = MarcTron.Plugin.Extra.BannerSize.SmartBanner;
            // When the stored height is under 750, row 0 of gridBanner is fixed at 50 units;
            // otherwise the row keeps its declared height.
            if (datosGlobales.height < 750)
            {
                gridBanner.RowDefinitions[0].Height = 50;
                anuncio.AdSize = MarcTron.Plugin.Extra.BannerSize.SmartBanner;
            }
                
            anuncio.BackgroundColor = Color.Yellow;

            gridBanner.Children.Add(anuncio, 0, 0);
		}

        private void Inicializaciones()
        {
            // Copies the page's size fields, which are still zero unless layout has already
            // happened; settings are read next, so a stored language is known by the check below.
            datosGlobales.height = height;
            datosGlobales.width = width;
            RecuperarSettings();
            // A stored language is put in force again, and the texts already built follow it.
            if (!string.IsNullOrEmpty(datosGlobales.config.IdiomaRecursos))
            {
                generica.Idiomas.Textos.Culture = new System.Globalization.CultureInfo(datosGlobales.config.IdiomaRecursos);
                ActualizarIdioma();
                datosGlobales.CrearListaHitos();
            }
            // The deck is always built with seven symbols, after settings are restored.
            datosGlobales.numSimbolos = 7;
            datosGlobales.mazo = new Mazo(datosGlobales.numSimbolos);
            
        }

        /// <summary>
        /// Recent presses of the four small buttons; comprobarCodigo trims it to at most six
        /// entries after each press.
        /// </summary>
        List<int> ColaCodigo = new List<int>();

        private void RecuperarSettings()
        {
            datosGlobales.RecuperarSettings();
        }
        
        void OnButtonClickedPrueba(object sender, EventArgs args)
        {
        }
        
        void OnButtonClickedValorar(object sender, EventArgs args)
        {
            ActualizarImagenes();
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopUpPageReviewApp(), true);
        }
        
        void OnButtonClickedBonificado(object sender, EventArgs args)
        {
        }
        
        void OnButtonClickedJugar(object sender, EventArgs args)
        {
            // Runs first so a repeated tap does not open the page twice; PageJugar then opens
            // modally without animation and shares datosGlobales.
            DatosConfigEtc.EvitarDobleClick(sender);
            ActualizarImagenes();
            Navigation.PushModalAsync(new PageJugar(datosGlobales), false);
        }
        
        void OnButtonClickedCofre(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            ActualizarImagenes();
            Navigation.PushModalAsync(new PageCofre(datosGlobales), false);
        }
        void OnButtonClickedHitos(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            ActualizarImagenes();
            // The list is replaced on each press, so PageHitos always gets exactly these six test
            // entries, all dated today.
            datosGlobales.HitosPrueba = new List<Clases.HitoViewModel>();
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 1, Fecha = DateTime.Today, Imagen = "X036.png", Nombre = "MegaLogro", ColorFondo = Color.GreenYellow, Descripcion = "Quitarle un caramelo a un niño" });
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 2, Fecha = DateTime.Today, Imagen = "X035.png", Nombre = "Logrito", ColorFondo = Color.Gold, Descripcion = "Pegar con un calcetín sucio a un padre" });
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 3, Fecha = DateTime.Today, Imagen = "X034.png", Nombre = "Lograzo", ColorFondo = Color.Gray, Descripcion = "Votar en blanco" });
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 4, Fecha = DateTime.Today, Imagen = "X033.png", Nombre = "Ligera gesta", ColorFondo = Color.Orange, Descripcion = "Votar en blanco" });
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 5, Fecha = DateTime.Today, Imagen = "X032.png", Nombre = "Gesta", ColorFondo = Color.LightBlue, Descripcion = "Votar en blanco" });
            datosGlobales.HitosPrueba.Add(new Clases.HitoViewModel() { Id = 6, Fecha = DateTime.Today, Imagen = "X031.png", Nombre = "Gran Gesta", ColorFondo = Color.Cyan, Descripcion = "Votar en blanco" });
            Navigation.PushModalAsync(new PageHitos(datosGlobales), false);
        }
        void OnButtonClickedConfiguracion(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            ActualizarImagenes();
            Navigation.PushModalAsync(new PageConfiguracion(datosGlobales), false);
        }
        
        void OnButtonClickedRecords(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            ActualizarImagenes();
            Navigation.PushModalAsync(new PageTablaRecords(datosGlobales), false);
        }
        private void ActualizarImagenes()
        {
            // Picks 1 to 50 and shows four consecutive files, padded to three digits: 8 gives
            // X008, X009, X010, X011; 50 gives X050 to X053.
            int random = new Random().Next(0,50)+1;
            img01.Source = "X" + (random < 10 ? "00" : "0") + random + ".png";
            img02.Source = "X" + (random+1 < 10 ? "00" : "0") + (1+random) + ".png";
            img03.Source = "X" + (random+2 < 10 ? "00" : "0") + (2+random) + ".png";
            img04.Source = "X" + (random+3 < 10 ? "00" : "0") + (3+random) + ".png";
        }
        void OnButtonClickedButton01(object sender, EventArgs args)
        {
            // Each of the four buttons appends its own number, 1 to 4, then runs the check.
            ColaCodigo.Add(1);
            comprobarCodigo();
        }

        void OnButtonClickedButton02(object sender, EventArgs args)
        {
            ColaCodigo.Add(2);
            comprobarCodigo();
        }

        void OnButtonClickedButton03(object sender, EventArgs args)
        {
            ColaCodigo.Add(3);
            comprobarCodigo();
        }

        void OnButtonClickedButton04(object sender, EventArgs args)
        {
            ColaCodigo.Add(4);
            comprobarCodigo();
        }
        private void comprobarCodigo()
        {
            // Keeps only the newest six presses: after 4,3,3,3,1,2,4 the list becomes 3,3,3,1,2,4.
            while (ColaCodigo.Count > 6)
            {
                ColaCodigo.RemoveAt(0);
            }
            if (ColaCodigo.Count >= 6)
            {
                // The sequence 3,3,3,1,2,4 turns both modes on, and 1,1,2,2,3,3 turns them off;
                // redrawing the images is the only visible response.
                if(ColaCodigo[0] == 3 && ColaCodigo[1] == 3 && ColaCodigo[2] == 3 && ColaCodigo[3] == 1 && ColaCodigo[4] == 2 && ColaCodigo[5] == 4)
                 {
                    //Activar modo Debug
                     datosGlobales.ModoDebug = true;
                    datosGlobales.ModoJuegosAvanzados = true;
                    ActualizarImagenes();
                }
                if (ColaCodigo[0] == 1 && ColaCodigo[1] == 1 && ColaCodigo[2] == 2 && ColaCodigo[3] == 2 && ColaCodigo[4] == 3  && ColaCodigo[5] == 3)
                {
                     datosGlobales.ModoDebug = false;
                    datosGlobales.ModoJuegosAvanzados = false;
                    ActualizarImagenes();
                }
                
            }
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            this.width = width;
            this.height = height;

            // Pushes the new size into the shared object when it exists, so pages holding
            // datosGlobales see the current dimensions.
            if (datosGlobales != null)
            {
                datosGlobales.height = height;
                datosGlobales.width = width;
            }
        }
        
        public void ActualizarIdioma()
        {
            // Each text is read for the current Textos.Culture, so Culture must be set before this
            // runs, as Inicializaciones does.
            Texto_MenuJugar.Text = generica.Idiomas.Textos.MenuJugar;
            Texto_MenuCofre.Text = generica.Idiomas.Textos.MenuCofre;
            Texto_MenuLogros.Text = generica.Idiomas.Textos.MenuLogros;
            Texto_MenuConfiguracion.Text = generica.Idiomas.Textos.MenuConfiguracion;
            Texto_MenuValorar.Text = generica.Idiomas.Textos.MenuValorar;
            Texto_Configuracion_Bonificado.Text = generica.Idiomas.Textos.Configuracion_Bonificado;
            Texto_TituloLeaderboards.Text = generica.Idiomas.Textos.TituloLeaderboards;
        }
    }
}
