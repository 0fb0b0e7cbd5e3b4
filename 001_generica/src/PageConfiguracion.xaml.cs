/*
 * A modal settings page that loads sound, duel pair count and resource language from the shared
 * config into its controls, lets the user change them, and writes them back on save. Language
 * buttons only record a pending code in IdiomaPulsado and recolor themselves. GuardarConfig then
 * applies that culture, refreshes the main page and persists the config. The plus and minus
 * buttons change NumParejasDuelo in the config straight away, so the value captured at
 * construction is what cancel restores. The page also preloads a rewarded ad, listens for its
 * reward only while visible, and places a banner ad in gridBanner.
 */
using generica.Clases;
using generica.Idiomas;
using MarcTron.Plugin;
using MarcTron.Plugin.Controls;
using MarcTron.Plugin.Extra;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageConfiguracion : ContentPage
    {
        /// <summary>
        /// Banner ad view, created in the constructor and placed in row 0, column 0 of gridBanner.
        /// </summary>
        MTAdView anuncio;

        /// <summary>
        /// Shared state: config is read and written here, and mainPageLlamada is told to refresh
        /// its texts after a language change.
        /// </summary>
        public DatosGlobales datosGlobales;

        /// <summary>
        /// Every language button, so DesmarcarBotonesIdioma can reset them all to the unselected
        /// look before highlighting one.
        /// </summary>
        List<Button> botonesIdioma;

        /// <summary>
        /// Pending language code. Null means no button matched or was pressed, and saving then
        /// leaves the language alone; an empty string means the device culture.
        /// </summary>
        string IdiomaPulsado;

        /// <summary>
        /// Duel pair count as loaded, taken after ActualizarDatos so cancel can undo the immediate
        /// edits.
        /// </summary>
        private int iNumParejasDueloOriginal;

        
        public PageConfiguracion(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;

            // Must run before the named controls are added to the list, since they are only
            // assigned here.
            InitializeComponent();

            botonesIdioma = new List<Button>();
            botonesIdioma.Add(bIdioma0);
            botonesIdioma.Add(bIdiomaEN);
            botonesIdioma.Add(bIdiomaES);
            botonesIdioma.Add(bIdiomaZH);
            botonesIdioma.Add(bIdiomaFR);
            botonesIdioma.Add(bIdiomaUK);
            botonesIdioma.Add(bIdiomaRU);


            // Preloads a rewarded ad so the bonus button has one to show.
            CrossMTAdmob.Current.LoadRewarded("YOUR_REWARDED_AD_UNIT_ID");

            // Runs before the switch and slider handlers are attached, so loading saved values
            // does not fire them; ActualizarDatos sets the slider's enabled state itself.
            ActualizarDatos();
            iNumParejasDueloOriginal = datosGlobales.config.NumParejasDuelo;

            swtEfectosDeSonido.Toggled += SwtEfectosDeSonido_Toggled;
            sldVolumenEfectosSonido.ValueChanged += SldVolumenEfectosSonido_ValueChanged;

            // OnAppearing removes this handler before adding it again, so this subscription is not
            // doubled when the page first shows.
            CrossMTAdmob.Current.OnUserEarnedReward += Current_OnRewarded;

            anuncio = new MTAdView
            {
                AdsId = "YOUR_BANNER_AD_UNIT_ID",
                AdSize = BannerSize.Banner,
                BackgroundColor = Color.Yellow
            };
            gridBanner.Children.Add(anuncio, 0, 0);

            //Control debug
            if(datosGlobales.ModoDebug == true)
            {
                grLog.IsVisible = true;
            }

            //Ajustes de tamño para el alfabeto ruso/ucraniano
            if (generica.Idiomas.Textos.Idioma == "Ruso" || generica.Idiomas.Textos.Idioma == "Ucraniano")
            {
                lblTitulo.FontSize = 35;
            }
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the page on screen hears the reward; it hears it again when it comes back.
            CrossMTAdmob.Current.OnUserEarnedReward -= Current_OnRewarded;
            CrossMTAdmob.Current.OnUserEarnedReward += Current_OnRewarded;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removed so a page that is off screen shows no alert; OnAppearing attaches it again.
            CrossMTAdmob.Current.OnUserEarnedReward -= Current_OnRewarded;
        }

        /// <summary>
        /// Only shows an alert; nothing is granted to the player here.
        /// </summary>
        private void Current_OnRewarded(object sender, MTEventArgs e)
        {

            DisplayAlert("wow", "OnUserEarnedReward", "ok");
        }

        private void Current_OnRewardedVideoAdOpened(object sender, EventArgs e)
        {

            DisplayAlert("wow", "opened", "ok");
        }

        private void Current_OnRewardedVideoAdLoaded(object sender, EventArgs e)
        {

            DisplayAlert("wow", "loaded", "ok");
        }

        private void Current_OnRewardedVideoAdLeftApplication(object sender, EventArgs e)
        {
            DisplayAlert("wow", "LeftApplication", "ok");
        }

        private void Current_OnRewardedVideoAdFailedToLoad(object sender, MTEventArgs e)
        {
            DisplayAlert("wow", "FailedToLoad", "ok");
        }

        private void Current_OnRewardedVideoAdClosed(object sender, EventArgs e)
        {
            DisplayAlert("wow", "Closed", "ok");
        }

        private void Current_OnRewardedVideoStarted(object sender, EventArgs e)
        {
            DisplayAlert("wow", "Started", "ok");
        }

        private void Current_OnRewardedVideoAdCompleted(object sender, EventArgs e)
        {
            DisplayAlert("wow", "Completed", "ok");
        }

        /// <summary>
        /// Copies the stored config into the controls; the language step also sets IdiomaPulsado to
        /// the stored code.
        /// </summary>
        private void ActualizarDatos()
        {
          
            //Sonido
            swtEfectosDeSonido.IsToggled = datosGlobales.config.SonidoActivado;
            sldVolumenEfectosSonido.Value = datosGlobales.config.SonidoVolumen;

            //duelo
            lblNumParejasDuelo.Text = datosGlobales.config.NumParejasDuelo.ToString();

            //Elegir idioma
            ActualizarBotonesIdioma();

            // Volume can only be changed while sound effects are on; SwtEfectosDeSonido_Toggled
            // keeps the same rule afterwards.
            sldVolumenEfectosSonido.IsEnabled = swtEfectosDeSonido.IsToggled;
        }

        private void ActualizarBotonesIdioma()
        {

            // Reuses the click handlers with null arguments, which they never read. With stored
            // "fr", bIdiomaFR is highlighted and IdiomaPulsado becomes "fr", so saving with no
            // change writes "fr" back. With a code not listed, nothing is highlighted and
            // IdiomaPulsado stays null.
            switch (datosGlobales.config.IdiomaRecursos)
            {
                case "en":
                    OnButtonClickedEN(null, null);
                    break;
                case "es":
                    OnButtonClickedES(null, null);
                    break;
                case "zh":
                    OnButtonClickedZH(null, null);
                    break;
                case "fr":
                    OnButtonClickedFR(null, null);
                    break;
                case "uk":
                    OnButtonClickedUK(null, null);
                    break;
                case "ru":
                    OnButtonClickedRU(null, null);
                    break;
                // An empty stored code selects the button for the device language.
                case "":
                    OnButtonClickedCurrent(null, null);
                    break;
            }     
        }

        /// <summary>
        /// Enables the volume slider only while the sound switch is on.
        /// </summary>
        void SwtEfectosDeSonido_Toggled(object sender, ToggledEventArgs e)
        {
            sldVolumenEfectosSonido.IsEnabled = swtEfectosDeSonido.IsToggled;
        }

        void OnEfectosDeSonidoToggled(object sender, ToggledEventArgs e)
        {
        }

     

        void SldVolumenEfectosSonido_ValueChanged(object sender, ValueChangedEventArgs e)
        {
        }

        void OnButtonClickedValorar(object sender, EventArgs args)
        {
            // Opens the review popup without awaiting it.
            PopupNavigation.Instance.PushAsync(new PopUpPageReviewApp());
                
        }

        void OnButtonClickedEditarAllJugadores(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarAllJugadores(datosGlobales), false);
        }

        /// <summary>
        /// Writes the switch and slider to the config, applies any chosen language, then persists
        /// the whole config. NumParejasDuelo is already in the config, because the plus and minus
        /// buttons edit it directly.
        /// </summary>
        private void GuardarConfig()
        {

            //Sonido
            datosGlobales.config.SonidoActivado = swtEfectosDeSonido.IsToggled;
            datosGlobales.config.SonidoVolumen = sldVolumenEfectosSonido.Value;
                             
            //Idioma
            if (IdiomaPulsado != null)
            {
                // A non-empty code builds that culture. An empty code falls back to
                // CultureInfo.CurrentCulture but still stores the empty string, so the next load
                // selects the device-language button.
                if (IdiomaPulsado != "")
                {
                    Textos.Culture = new CultureInfo(IdiomaPulsado);
                    datosGlobales.config.IdiomaRecursos = IdiomaPulsado;
                }
                else
                {                   
                    Textos.Culture = CultureInfo.CurrentCulture;
                    datosGlobales.config.IdiomaRecursos = IdiomaPulsado;

                }
                // Runs after Textos.Culture is set, so the main page redraws in the new language.
                ActualizarIdiomaMainPage();

            }
                       
            //Guarda cambios config
            datosGlobales.ActualizarConfig();


        }

        private void ActualizarIdiomaMainPage()
        {
            datosGlobales.mainPageLlamada.ActualizarIdioma();
        }
              

        void OnButtonClickedSalir (object sender, EventArgs args)
        {
            
            // The pop is started but not awaited, so GuardarConfig runs straight after. The saved
            // result is the same as with the save button.
            Navigation.PopModalAsync();
            GuardarConfig();
        }

        void OnButtonClickedCofre(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageCofre(datosGlobales), false);
        }

        void OnButtonClickedPruebaPopUp(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);

            // Keeps the first five milestones in list order; a shorter list is passed whole.
            List<Hito> SublistaHistorial = new List<Hito>();

            foreach(Hito h in datosGlobales.ListaHitos)
            {
                if(SublistaHistorial.Count < 5)
                {
                    SublistaHistorial.Add(h);
                }
            }


            // Streak length counts today: a streak that began today gives 0 + 1 = 1 day, and one
            // that began three days ago gives 4.
            PopupNavigation.Instance.PushAsync(new PopUpPageRacha((DateTime.Today - datosGlobales.config.JugadorActual.FechaIniRacha).Days+1, SublistaHistorial));
            
        }

        void OnButtonClickedLog(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageLog(datosGlobales), false);
        }

        
        void OnButtonRestar(object sender, EventArgs args)
        {
            // Lower limit is 1 pair; the change goes straight into the shared config and is rolled
            // back only by cancel.
            if (datosGlobales.config.NumParejasDuelo > 1)
            {
                datosGlobales.config.NumParejasDuelo--;
                lblNumParejasDuelo.Text = datosGlobales.config.NumParejasDuelo.ToString();
            }
        }

        void OnButtonSumar(object sender, EventArgs args)
        {
            // Upper limit is 60 pairs; at 60 the tap does nothing.
            if (datosGlobales.config.NumParejasDuelo < 60)
            {
                datosGlobales.config.NumParejasDuelo++;
                lblNumParejasDuelo.Text = datosGlobales.config.NumParejasDuelo.ToString();
            }
        }

        void OnButtonClickedBonificado(object sender, EventArgs args)
        {
            // Shows the preloaded ad, then requests the next one so a later tap has an ad ready.
            CrossMTAdmob.Current.ShowRewarded();

            CrossMTAdmob.Current.LoadRewarded("YOUR_REWARDED_AD_UNIT_ID");
        }

        void OnButtonClickedEN(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaEN);
            IdiomaPulsado = "en";
        }

        void OnButtonClickedES(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaES);
            IdiomaPulsado = "es";
        }

        void OnButtonClickedZH(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaZH);
            IdiomaPulsado = "zh";
        }

        void OnButtonClickedFR(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaFR);
            IdiomaPulsado = "fr";
        }

        void OnButtonClickedRU(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaRU);
            IdiomaPulsado = "ru";
        }

        void OnButtonClickedUK(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdiomaUK);
            IdiomaPulsado = "uk";
        }

        void OnButtonClickedCurrent(object sender, EventArgs args)
        {
            DesmarcarBotonesIdioma(bIdioma0);
            IdiomaPulsado = "";
        }

        /// <summary>
        /// The argument is the button to mark and is cast to Button. All buttons first get the
        /// unselected border and background, then this one gets the highlight border and a
        /// transparent background.
        /// </summary>
        private void DesmarcarBotonesIdioma(Object sender)
        {
            //Desmarcar todos
            foreach (Button b in botonesIdioma)
            {
                b.BorderColor = Color.FromHex("#bb3CB371");
                b.BackgroundColor = Color.FromHex("#333CB371");
            }

            //Marcar el actual
            ((Button)sender).BorderColor = Color.FromHex("#005BBB");
            ((Button)sender).BackgroundColor = Color.Transparent;
        }

        void OnButtonClickedGuardar(object sender, EventArgs args)
        {
            // Saves before closing.
            GuardarConfig();
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Closes without saving; the steps from OnButtonRestar and OnButtonSumar, which change
        /// NumParejasDuelo in memory at once, are undone.
        /// </summary>
        void OnButtonClickedCancelar(object sender, EventArgs args)
        {
            datosGlobales.config.NumParejasDuelo = iNumParejasDueloOriginal;
            // Sound and language are left as stored, since only GuardarConfig writes them to the
            // config.
            Navigation.PopModalAsync();
        }
  
    }
}
