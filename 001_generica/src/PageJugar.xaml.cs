/*
 * Lets the user choose how many players will play, which of the four stored players take part and
 * which game type to play, and then opens the matching game page. The constructor restores the
 * previous choices from datosGlobales.config by calling the same click handlers the buttons use,
 * so starting up and tapping go through one code path. The private JugadorSeleccionado flags, the
 * config fields NumJugadores and TipoJuego, and tipoJuegoPulsado all depend on each other.
 * Changing the player count can move the game type between the single-player-only types 4, 5 and 6
 * and the shared types 1, 2 and 3. Player records for the current type are shown as the text of
 * the player colour buttons.
 */
using MarcTron.Plugin.Controls;
using MarcTron.Plugin.Extra;
using System;
using System.Collections.Generic;
using generica.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageJugar : ContentPage
    {
        /// <summary>
        /// Banner ad view created in the constructor and placed in the first cell of gridBanner.
        /// </summary>
        private MTAdView anuncio;
        public DatosGlobales datosGlobales;
        /// <summary>
        /// Indexes 0 to 3 match players 1 to 4 and line up with LabJugSelect and
        /// JugadorSeleccionado; AplicarFormatos styles entries by that shared index.
        /// </summary>
        public List<Button> ButJugSelect;
        public List<Label> LabJugSelect;
        /// <summary>
        /// Which of the four players is currently marked on screen; only ActualizarNumJugadores and
        /// ActualizarJugadoresSeleccionados copy it into config.JugadorSeleccionado.
        /// </summary>
        bool[] JugadorSeleccionado = new bool[4];
        /// <summary>
        /// Last game type chosen on this page; while more than one player is selected it can keep a
        /// single-player type (4, 5 or 6) so that AjustarTipoJuego1Jug can bring it back.
        /// </summary>
        int tipoJuegoPulsado;

        public PageJugar(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;
            // The player lists are built after InitializeComponent because the named buttons and
            // labels only exist once the XAML has loaded.
            InitializeComponent();

            ButJugSelect = new List<Button>();
            ButJugSelect.Add(bColorJ1);
            ButJugSelect.Add(bColorJ2);
            ButJugSelect.Add(bColorJ3);
            ButJugSelect.Add(bColorJ4);
            LabJugSelect = new List<Label>();
            LabJugSelect.Add(labelJ1);
            LabJugSelect.Add(labelJ2);
            LabJugSelect.Add(labelJ3);
            LabJugSelect.Add(labelJ4);
            for (int j = 0; j < 4; j++) { JugadorSeleccionado[j] = false; }

            // Must run after both lists are filled, because SeleccionarJugadores reaches them
            // through AplicarFormatos.
            Config2BotonesPulsados();
            ActualizarNombresYColores();

            // Screens at least 750 tall get the two type groups side by side. Shorter screens keep
            // the stacked layout and use smaller, rounder player buttons.
            if (datosGlobales.height >= 750)
            {
                slTiposJuego.Orientation = StackOrientation.Horizontal;
                lblSeparador2.IsVisible = false;
                lblSeparador1.IsVisible = false;
                grTiposJuego1.Margin = new Thickness(0, 0, 20, 0);
                grTiposJuego2.Margin = new Thickness(20, 0, 0, 0);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    ButJugSelect[i].CornerRadius = 27;
                    ButJugSelect[i].Margin = new Thickness(5, 3, 5, 3);
                    LabJugSelect[i].FontSize = 31;
                }
            }


            anuncio = new MTAdView
            {
                AdsId = "ca-app-pub-0000000000000000/0000000000",
                AdSize = BannerSize.SmartBanner,
                BackgroundColor = Color.Yellow,
            };
            gridBanner.Children.Add(anuncio, 0, 0);

            if (datosGlobales.ModoJuegosAvanzados)
            {
                grTiposJuego2.IsVisible = true;
            }
            else
            {
                lblSeparador2.IsVisible = true;
                lblSeparador1.IsVisible = true;
            }
        }

        /// <summary>
        /// Public, so it can be called again after player data changes; the leading space keeps
        /// each name off the label's edge.
        /// </summary>
        public void ActualizarNombresYColores()
        {
            bColorJ1.BackgroundColor = datosGlobales.config.Jugador1.SuColor;
            bColorJ2.BackgroundColor = datosGlobales.config.Jugador2.SuColor;
            bColorJ3.BackgroundColor = datosGlobales.config.Jugador3.SuColor;
            bColorJ4.BackgroundColor = datosGlobales.config.Jugador4.SuColor;

            labelJ1.Text = " " + datosGlobales.config.Jugador1.Nombre;
            labelJ2.Text = " " + datosGlobales.config.Jugador2.Nombre;
            labelJ3.Text = " " + datosGlobales.config.Jugador3.Nombre;
            labelJ4.Text = " " + datosGlobales.config.Jugador4.Nombre;
        }

        private void Config2BotonesPulsados()
        {
            // The second SeleccionarJugadores call finds the count already matching and changes
            // nothing, unless the handler left a different number of players selected.
            if (datosGlobales.config.NumJugadores == 1) { OnButtonClickedJug1(bJug1, null); SeleccionarJugadores(1); }
            if (datosGlobales.config.NumJugadores == 2) { OnButtonClickedJug2(bJug2, null); SeleccionarJugadores(2); }
            if (datosGlobales.config.NumJugadores == 3) { Boton3Jug(); SeleccionarJugadores(3); }
            if (datosGlobales.config.NumJugadores == 4) { Boton4Jug(); SeleccionarJugadores(4); }

            ResaltarBotonesTipoJuego();
            tipoJuegoPulsado = datosGlobales.config.TipoJuego;
            PonerRecords();
        }
        /// <summary>
        /// Button 5 belongs to type 6 and button 6 to type 5, matching the values those handlers
        /// write. Types 4 to 6 only highlight when NumJugadores is 1, because those handlers return
        /// early otherwise.
        /// </summary>
        private void ResaltarBotonesTipoJuego()
        {
            if (datosGlobales.config.TipoJuego == 1) { OnButtonClickedTipo1(bTipo1, null); }
            if (datosGlobales.config.TipoJuego == 2) { OnButtonClickedTipo2(bTipo2, null); }
            if (datosGlobales.config.TipoJuego == 3) { OnButtonClickedTipo3(bTipo3, null); }
            if (datosGlobales.config.TipoJuego == 4) { OnButtonClickedTipo4(bTipo4, null); }
            if (datosGlobales.config.TipoJuego == 6) { OnButtonClickedTipo5(bTipo5, null); }
            if (datosGlobales.config.TipoJuego == 5) { OnButtonClickedTipo6(bTipo6, null); }
        }
        private void AjustarTipoJuego234Jug()
        {
            int tipo = datosGlobales.config.TipoJuego;
            if (tipo == 4 || tipo == 6 || tipo == 5)
            {
                if (tipo == 4) { OnButtonClickedTipo1(bTipo1, null); }
                if (tipo == 6) { OnButtonClickedTipo2(bTipo2, null); }
                if (tipo == 5) { OnButtonClickedTipo3(bTipo3, null); }
                tipoJuegoPulsado = tipo;
            }
        }
        /// <summary>
        /// Undoes AjustarTipoJuego234Jug when going back to one player. Example: TipoJuego 2 and
        /// tipoJuegoPulsado 6 → NumJugadores is set to 1 first so the Tipo5 handler does not return
        /// early → TipoJuego becomes 6 again. If the two values already match, or the remembered
        /// type is 1 to 3, nothing changes.
        /// </summary>
        private void AjustarTipoJuego1Jug()
        {
            int tipo = datosGlobales.config.TipoJuego;
            if (tipoJuegoPulsado == tipo) { return; }
            if (tipoJuegoPulsado == 4 || tipoJuegoPulsado == 6 || tipoJuegoPulsado == 5)
            {
                datosGlobales.config.NumJugadores = 1;
                if (tipoJuegoPulsado == 4) { OnButtonClickedTipo4(bTipo4, null); }
                if (tipoJuegoPulsado == 6) { OnButtonClickedTipo5(bTipo5, null); }
                if (tipoJuegoPulsado == 5) { OnButtonClickedTipo6(bTipo6, null); }
            }

        }

        /// <summary>
        /// Forces game type 2 and starts a game directly. With one player it opens the survive page
        /// and records this page in pageJugarLlamada; otherwise it opens PageJuego. Navigation is
        /// not awaited and runs without animation.
        /// </summary>
        private void OnButtonClickedPruebaDebajo(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            datosGlobales.config.TipoJuego = 2;
            if (datosGlobales.config.NumJugadores != 1)
            {
                Navigation.PushModalAsync(new PageJuego(datosGlobales), false);
            }
            else
            {
                datosGlobales.pageJugarLlamada = this;
                Navigation.PushModalAsync(new PageJuegoSurvive(datosGlobales), false);
            }
        }
        /// <summary>
        /// The sender is never used, so ActualizarNumJugadores and the constructor can call this
        /// with null. The type adjustment runs before NumJugadores is set to 1 so it still sees the
        /// earlier state.
        /// </summary>
        private void OnButtonClickedJug1(object sender, EventArgs args)
        {
            AjustarTipoJuego1Jug();
            // Does nothing if exactly one player is already selected, so a player picked by hand
            // stays selected.
            SeleccionarJugadores(1);
            datosGlobales.config.NumJugadores = 1;
            // The chosen count button gets the highlight border on a transparent background; the
            // other three get the dimmed style.
            bJug1.BorderColor = Color.FromHex("#005BBB");
            bJug1.BackgroundColor = Color.Transparent;
            bJug2.BorderColor = Color.FromHex("#bb3CB371");
            bJug2.BackgroundColor = Color.FromHex("#333CB371");
            bJug3.BorderColor = Color.FromHex("#bb3CB371");
            bJug3.BackgroundColor = Color.FromHex("#333CB371");
            bJug4.BorderColor = Color.FromHex("#bb3CB371");
            bJug4.BackgroundColor = Color.FromHex("#333CB371");
        }

        private void OnButtonClickedJug2(object sender, EventArgs args)
        {
            // Must run while NumJugadores still holds the old count; the type swap itself does not
            // depend on it.
            AjustarTipoJuego234Jug();

            SeleccionarJugadores(2);
            datosGlobales.config.NumJugadores = 2;
            bJug2.BorderColor = Color.FromHex("#005BBB");
            bJug2.BackgroundColor = Color.Transparent;
            bJug1.BorderColor = Color.FromHex("#bb3CB371");
            bJug1.BackgroundColor = Color.FromHex("#333CB371");
            bJug3.BorderColor = Color.FromHex("#bb3CB371");
            bJug3.BackgroundColor = Color.FromHex("#333CB371");
            bJug4.BorderColor = Color.FromHex("#bb3CB371");
            bJug4.BackgroundColor = Color.FromHex("#333CB371");

            // Adds the two type-area heights to the shared log text; before the first layout pass
            // Xamarin.Forms reports -1 for an element's Height.
            datosGlobales.Log += "svTiposJuego.Height: " + svTiposJuego.Height.ToString() + "\n";
            datosGlobales.Log += "slTiposJuego.Height: " + slTiposJuego.Height.ToString() + "\n";
        }

        private void OnButtonClickedJug3(object sender, EventArgs args)
        {
        }

        private void OnButtonClickedJug4(object sender, EventArgs args)
        {
        }
        /// <summary>
        /// Used in place of the empty tap handlers for three and four players. It updates
        /// selection, count and button styles but leaves the game type unchanged.
        /// </summary>
        private void Boton3Jug()
        {
            SeleccionarJugadores(3);
            datosGlobales.config.NumJugadores = 3;
            bJug3.BorderColor = Color.FromHex("#005BBB");
            bJug3.BackgroundColor = Color.Transparent;
            bJug1.BorderColor = Color.FromHex("#bb3CB371");
            bJug1.BackgroundColor = Color.FromHex("#333CB371");
            bJug2.BorderColor = Color.FromHex("#bb3CB371");
            bJug2.BackgroundColor = Color.FromHex("#333CB371");
            bJug4.BorderColor = Color.FromHex("#bb3CB371");
            bJug4.BackgroundColor = Color.FromHex("#333CB371");
        }

        private void Boton4Jug()
        {
            SeleccionarJugadores(4);
            datosGlobales.config.NumJugadores = 4;
            bJug4.BorderColor = Color.FromHex("#005BBB");
            bJug4.BackgroundColor = Color.Transparent;
            bJug1.BorderColor = Color.FromHex("#bb3CB371");
            bJug1.BackgroundColor = Color.FromHex("#333CB371");
            bJug2.BorderColor = Color.FromHex("#bb3CB371");
            bJug2.BackgroundColor = Color.FromHex("#333CB371");
            bJug3.BorderColor = Color.FromHex("#bb3CB371");
            bJug3.BackgroundColor = Color.FromHex("#333CB371");
        }
        /// <summary>
        /// Shows each player's record for the current type as that player's colour-button text: 1
        /// above, 2 below, 3 total, 4 double card, 6 incremental below, 5 incremental total. Any
        /// other type value leaves the previous texts in place.
        /// </summary>
        public void PonerRecords()
        {
            if (datosGlobales.config.TipoJuego == 1)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveEncima.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveEncima.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveEncima.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveEncima.ToString();
            }
            if (datosGlobales.config.TipoJuego == 2)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveDebajo.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveDebajo.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveDebajo.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveDebajo.ToString();
            }
            if (datosGlobales.config.TipoJuego == 3)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveTotal.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveTotal.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveTotal.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveTotal.ToString();
            }
            if (datosGlobales.config.TipoJuego == 4)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveDobleCarta.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveDobleCarta.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveDobleCarta.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveDobleCarta.ToString();
            }
            if (datosGlobales.config.TipoJuego == 6)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveIncrementoDebajo.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveIncrementoDebajo.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveIncrementoDebajo.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveIncrementoDebajo.ToString();
            }
            if (datosGlobales.config.TipoJuego == 5)
            {
                bColorJ1.Text = datosGlobales.config.Jugador1.RecordSurviveIncrementoTotal.ToString();
                bColorJ2.Text = datosGlobales.config.Jugador2.RecordSurviveIncrementoTotal.ToString();
                bColorJ3.Text = datosGlobales.config.Jugador3.RecordSurviveIncrementoTotal.ToString();
                bColorJ4.Text = datosGlobales.config.Jugador4.RecordSurviveIncrementoTotal.ToString();
            }
        }
        /// <summary>
        /// Types 1 to 3 work with any player count. The cast expects sender to be a Button; the
        /// code always passes the matching type button.
        /// </summary>
        private void OnButtonClickedTipo1(object sender, EventArgs args)
        {
            datosGlobales.config.TipoJuego = 1;
            DesmarcarBotonesTipo();
            ((Button)sender).BorderColor = Color.OrangeRed;
            ((Button)sender).BackgroundColor = Color.Transparent;
            tipoJuegoPulsado = datosGlobales.config.TipoJuego;
            PonerRecords();
        }
        private void OnButtonClickedTipo2(object sender, EventArgs args)
        {
            datosGlobales.config.TipoJuego = 2;
            DesmarcarBotonesTipo();
            ((Button)sender).BorderColor = Color.Green;
            ((Button)sender).BackgroundColor = Color.Transparent;
            tipoJuegoPulsado = datosGlobales.config.TipoJuego;
            PonerRecords();
        }
        private void OnButtonClickedTipo3(object sender, EventArgs args)
        {
            datosGlobales.config.TipoJuego = 3;
            DesmarcarBotonesTipo();
            ((Button)sender).BorderColor = Color.Firebrick;
            ((Button)sender).BackgroundColor = Color.Transparent;
            tipoJuegoPulsado = datosGlobales.config.TipoJuego;
            PonerRecords();
        }
        /// <summary>
        /// Types 4 to 6 only apply to a single player. With NumJugadores above 1 the call returns
        /// at once, and with 0 or less the second check also does nothing, so the type stays as it
        /// was.
        /// </summary>
        private void OnButtonClickedTipo4(object sender, EventArgs args)
        {
            if (datosGlobales.config.NumJugadores > 1) { return; }   // solo disponible para 1 jugador
            if (datosGlobales.config.NumJugadores == 1)
            {
                datosGlobales.config.TipoJuego = 4;
                DesmarcarBotonesTipo();
                ((Button)sender).BorderColor = Color.OrangeRed;
                ((Button)sender).BackgroundColor = Color.Transparent;
                tipoJuegoPulsado = datosGlobales.config.TipoJuego;
                PonerRecords();
            }
        }
        /// <summary>
        /// This button stores type 6, not 5, and is highlighted in green like type 2; PonerRecords
        /// and ResaltarBotonesTipoJuego use the same pairing.
        /// </summary>
        private void OnButtonClickedTipo5(object sender, EventArgs args)
        {
            if (datosGlobales.config.NumJugadores > 1) { return; }   // solo disponible para 1 jugador
            if (datosGlobales.config.NumJugadores == 1)
            {
                datosGlobales.config.TipoJuego = 6;
                DesmarcarBotonesTipo();
                ((Button)sender).BorderColor = Color.Green;
                ((Button)sender).BackgroundColor = Color.Transparent;
                tipoJuegoPulsado = datosGlobales.config.TipoJuego;
                PonerRecords();
            }
        }
        /// <summary>
        /// This button stores type 5 and is highlighted like type 3.
        /// </summary>
        private void OnButtonClickedTipo6(object sender, EventArgs args)
        {
            if (datosGlobales.config.NumJugadores > 1) { return; }   // solo disponible para 1 jugador
            if (datosGlobales.config.NumJugadores == 1)
            {
                datosGlobales.config.TipoJuego = 5;
                DesmarcarBotonesTipo();
                ((Button)sender).BorderColor = Color.Firebrick;
                ((Button)sender).BackgroundColor = Color.Transparent;
                tipoJuegoPulsado = datosGlobales.config.TipoJuego;
                PonerRecords();
            }
        }
        /// <summary>
        /// Resets all six type buttons to the dimmed style so only the button the caller highlights
        /// next looks selected.
        /// </summary>
        private void DesmarcarBotonesTipo()
        {
            bTipo1.BorderColor = Color.FromHex("#bb3CB371");
            bTipo1.BackgroundColor = Color.FromHex("#333CB371");
            bTipo2.BorderColor = Color.FromHex("#bb3CB371");
            bTipo2.BackgroundColor = Color.FromHex("#333CB371");
            bTipo3.BorderColor = Color.FromHex("#bb3CB371");
            bTipo3.BackgroundColor = Color.FromHex("#333CB371");
            bTipo4.BorderColor = Color.FromHex("#bb3CB371");
            bTipo4.BackgroundColor = Color.FromHex("#333CB371");
            bTipo5.BorderColor = Color.FromHex("#bb3CB371");
            bTipo5.BackgroundColor = Color.FromHex("#333CB371");
            bTipo6.BorderColor = Color.FromHex("#bb3CB371");
            bTipo6.BackgroundColor = Color.FromHex("#333CB371");
        }

        /// <summary>
        /// Opens the editor for player 1 without animation and passes this page to it. The same
        /// pattern with numbers 2 to 4 follows.
        /// </summary>
        private void OnButtonClickedEditarJugador1(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 1, this, null), false);
        }

        private void OnButtonClickedEditarJugador2(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 2, this, null), false);
        }
        private void OnButtonClickedEditarJugador3(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 3, this, null), false);
        }
        private void OnButtonClickedEditarJugador4(object sender, EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);
            Navigation.PushModalAsync(new PageEditarJugadores(datosGlobales, 4, this, null), false);
        }

        /// <summary>
        /// Sets the selection flags only when the number already selected differs from n. For one
        /// player with a known JugadorActual, it marks that player by Id minus one; otherwise it
        /// marks the first n players. Example: n = 2 with nothing selected gives [true, true,
        /// false, false]. Players 2 and 4 already selected with n = 2 are kept. It does not update
        /// config.JugadorSeleccionado.
        /// </summary>
        private void SeleccionarJugadores(int n)
        {
            int cont = 0;   // Número de jugadores seleccionados
            for (int i = 0; i < 4; i++)
            {
                if (JugadorSeleccionado[i]) { cont++; }
            }
            if (n != cont)  // Si hay un cambio en el num de jugadores seleccionados número "n" hay que aplicarlo
            {
                if (n==1 && datosGlobales.config.JugadorActual!=null)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // With Id 3 only index 2 is marked. An Id outside 1 to 4 leaves no player
                        // selected.
                        JugadorSeleccionado[i] = (i == datosGlobales.config.JugadorActual.Id - 1);
                        AplicarFormatos(i);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        JugadorSeleccionado[i] = (i < n);
                        AplicarFormatos(i);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles one player, index 0 to 3, then lets ActualizarNumJugadores bring the count and
        /// the count buttons into line with the new selection.
        /// </summary>
        private void SeleccionarJugador(int n)
        {
            JugadorSeleccionado[n] = !JugadorSeleccionado[n];
            AplicarFormatos(n);
            ActualizarNumJugadores();
        }

        /// <summary>
        /// Selected players get a highlighted label and no button border; unselected players get a
        /// grey label and a border of width 6.
        /// </summary>
        private void AplicarFormatos(int n)
        {
            if (JugadorSeleccionado[n])
            {
                LabJugSelect[n].TextColor = Color.FromHex("#005BBB");
                LabJugSelect[n].BackgroundColor = Color.FromHex("#FFFFFF");
                ButJugSelect[n].BorderWidth = 0;
            }
            else
            {
                LabJugSelect[n].TextColor = Color.Gray;
                LabJugSelect[n].BackgroundColor = Color.Transparent;
                ButJugSelect[n].BorderWidth = 6;
            }

        }
        private void OnButtonClickedSeleccionarJugador1(object sender, EventArgs args)
        {
            SeleccionarJugador(0);
        }

        private void OnButtonClickedSeleccionarJugador2(object sender, EventArgs args)
        {
            SeleccionarJugador(1);
        }
        private void OnButtonClickedSeleccionarJugador3(object sender, EventArgs args)
        {
            SeleccionarJugador(2);
        }
        private void OnButtonClickedSeleccionarJugador4(object sender, EventArgs args)
        {
            SeleccionarJugador(3);
        }

        /// <summary>
        /// Packs the selected players, in index order, into the first slots of
        /// config.JugadorSeleccionado and sets the remaining slots to null. That array must have at
        /// least four slots. It then runs the handler for the new count, and those handlers leave
        /// the selection alone because the count already matches. Example: players 2 and 4 selected
        /// → slots [player 2, player 4, null, null], cont 2 → OnButtonClickedJug2. With nothing
        /// selected no handler runs and NumJugadores keeps its old value.
        /// </summary>
        private void ActualizarNumJugadores()
        {
            int cont = 0;   // Número de jugadores seleccionados
            for (int i = 0; i < 4; i++)
            {
                if (JugadorSeleccionado[i])
                {
                    datosGlobales.config.JugadorSeleccionado[cont] = datosGlobales.config.JugadorNum(i + 1);
                    cont++;
                }
            }
            for (int i = cont; i < 4; i++)
            {
                datosGlobales.config.JugadorSeleccionado[i] = null;
            }

            // Evitamos que haga falta volver a pulsar sobre el botón de Num Jugadores
            if (cont == 1) { OnButtonClickedJug1(null, null); }
            if (cont == 2) { OnButtonClickedJug2(null, null); }
            if (cont == 3) { Boton3Jug(); }
            if (cont == 4) { Boton4Jug(); }
        }

        /// <summary>
        /// Same packing as ActualizarNumJugadores but without touching the count. Run just before a
        /// multi-player game so the array matches the flags on screen.
        /// </summary>
        private void ActualizarJugadoresSeleccionados()
        {
            int cont = 0;   // Número de jugadores seleccionados
            for (int i = 0; i < 4; i++)
            {
                if (JugadorSeleccionado[i])
                {
                    datosGlobales.config.JugadorSeleccionado[cont] = datosGlobales.config.JugadorNum(i + 1);
                    cont++;
                }
            }
            for (int i = cont; i < 4; i++)
            {
                datosGlobales.config.JugadorSeleccionado[i] = null;
            }
        }

        /// <summary>
        /// Returns the first selected player in order 1 to 4, or null when none is selected.
        /// </summary>
        private Jugador DameJugadorActual()
        {
            if (JugadorSeleccionado[0]) { return datosGlobales.config.Jugador1; }
            else if (JugadorSeleccionado[1]) { return datosGlobales.config.Jugador2; }
            else if (JugadorSeleccionado[2]) { return datosGlobales.config.Jugador3; }
            else if (JugadorSeleccionado[3]) { return datosGlobales.config.Jugador4; }
            else return null;
        }

        /// <summary>
        /// Starts the game for the current count. With one player, JugadorActual is refreshed and
        /// the survive page opens only if a player is selected; pageJugarLlamada is set either way.
        /// Two players open PageJuego. Three or four show an alert. Any other count does nothing.
        /// </summary>
        private void OnButtonClickedJugar(object sender, System.EventArgs args)
        {
            DatosConfigEtc.EvitarDobleClick(sender);

            if (datosGlobales.config.NumJugadores == 1)
            {
                datosGlobales.config.JugadorActual = DameJugadorActual();
                datosGlobales.pageJugarLlamada = this;
                if (datosGlobales.config.JugadorActual != null)
                {
                    Navigation.PushModalAsync(new PageJuegoSurvive(datosGlobales), false);
                }
            }
            else if (datosGlobales.config.NumJugadores == 2)
            {
                // Refreshes config.JugadorSeleccionado from the on-screen flags before PageJuego
                // is created with datosGlobales.
                ActualizarJugadoresSeleccionados();
                datosGlobales.pageJugarLlamada = this;
                Navigation.PushModalAsync(new PageJuego(datosGlobales), false);
            }
            else if (datosGlobales.config.NumJugadores == 3)
            {
                DisplayAlert("En desarrollo", "Modo de juego no disponible actualmente", "OK");

            }
            else if (datosGlobales.config.NumJugadores == 4)
            {
                DisplayAlert("En desarrollo", "Modo de juego no disponible actualmente", "OK");
            }
        }

        /// <summary>
        /// Closes this modal page; the navigation call is not awaited.
        /// </summary>
        void OnButtonClickedSalir(object sender, EventArgs args)
        {
            Navigation.PopModalAsync();
        }
        
    }
}
