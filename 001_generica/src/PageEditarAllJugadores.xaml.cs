/*
 * Shows the four players' colours and names from the shared configuration and opens a modal editor
 * for one player when its button is tapped. Each editor gets the shared data, the player's number
 * (1 to 4) and this page instance. The exit button closes this page.
 */
using generica.Idiomas;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageEditarAllJugadores : ContentPage
    {
        /// <summary>
        /// Shared state whose config supplies the four players shown here.
        /// </summary>
        public DatosGlobales datosGlobales;
        public PageEditarAllJugadores(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;
            InitializeComponent();
            // Must follow InitializeComponent, which creates the buttons and labels this method
            // writes to.
            ActualizarNombresYColores();
        }

        /// <summary>
        /// Re-reads all four players from config, so calling it again refreshes the page after a
        /// change.
        /// </summary>
        public void ActualizarNombresYColores()
        {
            bColorJ1.BackgroundColor = datosGlobales.config.Jugador1.SuColor;
            bColorJ2.BackgroundColor = datosGlobales.config.Jugador2.SuColor;
            bColorJ3.BackgroundColor = datosGlobales.config.Jugador3.SuColor;
            bColorJ4.BackgroundColor = datosGlobales.config.Jugador4.SuColor;
            labelJ1.Text = datosGlobales.config.Jugador1.Nombre;
            labelJ2.Text = datosGlobales.config.Jugador2.Nombre;
            labelJ3.Text = datosGlobales.config.Jugador3.Nombre;
            labelJ4.Text = datosGlobales.config.Jugador4.Nombre;
        }
        void OnButtonClickedEditarJugador1(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            // The second argument picks the player to edit, and false pushes the page without
            // animation.
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 1, null, this),false);
        }
        void OnButtonClickedEditarJugador2(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 2, null, this),false);
        }
        void OnButtonClickedEditarJugador3(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 3, null, this), false);
        }
        void OnButtonClickedEditarJugador4(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 4, null, this), false);
        }

        void OnButtonClickedSalir(object sender, EventArgs args)
        {            
            // Closes this modal page and returns to the page below it.
            Navigation.PopModalAsync();
        }
    }
}
