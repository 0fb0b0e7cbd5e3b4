/*
 * Opens the chest, achievements, settings, review and log pages from the menu on a fresh home, and
 * checks what they show and store. Several tests first set player data on Datos.config or straight
 * in the database. They then switch the page to player 2 with OnButtonClickedJug2 and check that
 * the page is redrawn for that player. Stored values are read through Filas on the same home, and
 * persistence is checked with a second Arrancar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using generica.Clases;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static generica.Tests.Telefono;

namespace generica.Tests
{
    /// <summary>
    /// Jobs 6, 7, 8, 11 and 12: the chest, the achievements, the settings, the review popup and the log.
    /// </summary>
    public class Paginas
    {
        /// <summary>
        /// Checks that the chest shows the treasure and the streak of the player chosen on the
        /// page.
        /// </summary>
        [Fact]
        public async Task ElCofreMuestraElTesoroYLaRachaDelJugadorElegido()
        {
            Arrancar(NuevoHome());
            var jugador = Datos.config.Jugador2;
            // Treasure and a streak ending today are set on player 2 while player 1 is still the
            // current player.
            jugador.Monedas = 30;
            jugador.Joyas3 = 2;
            jugador.Diamantes = 1;
            jugador.FechaIniRacha = DateTime.Today.AddDays(-2);
            jugador.FechaFinRacha = DateTime.Today;
            await Pulsar("OnButtonClickedCofre");
            Page cofre = Arriba;
            // Before the switch the chest shows player 1, who has no coins.
            Assert.Equal("x 0", Campo<Label>(cofre, "lblMonedas").Text);

            await Pulsar("OnButtonClickedJug2");

            Assert.Same(jugador, Datos.config.JugadorActual);
            Assert.Equal(new[] { "x 30", "x 0", "x 0", "x 2", "x 0", "x 1" },
                new[] { "lblMonedas", "lblJoyas1", "lblJoyas2", "lblJoyas3", "lblLingotes", "lblDiamantes" }.Select(n => Campo<Label>(cofre, n).Text));
            // From two days ago to today counts 3 days, each worth 10.
            Assert.Equal("  3 días x 10 = ", Campo<Label>(cofre, "lblRacha1").Text);
            Assert.True(Campo<Image>(cofre, "imgCheckRacha").IsVisible);
            // The calendar drawn again for player 2: the three days of the streak are lit.
            var dias = Campo<Grid>(cofre, "GridDias").Children.OfType<Image>().Skip(14).Select(i => ((FileImageSource)i.Source).File);
            Assert.Equal(3, dias.Count(d => d == "dia_ok.png"));
        }

        /// <summary>
        /// Checks the order, colour and date of earned achievements on the achievements page.
        /// </summary>
        [Fact]
        public async Task LosHitosConseguidosVanPrimeroConSuFechaYColor()
        {
            string home = NuevoHome();
            Arrancar(home);
            // A row for achievement 13 of player 2 is inserted straight into the database with its
            // date as text; the next start must read it back.
            using (var db = BaseDeDatos(home))
            {
                db.Insert(new Settings() { Dato = "H13_GANAR_1_DUELO_J2", IValor = 0, SValor = "05/01/2026" });
            }
            Arrancar(home);
            await Pulsar("OnButtonClickedHitos");
            Page hitos = Arriba;
            var lista = (IEnumerable<HitoViewModel>)Campo<ListView>(hitos, "ListaColecciones").ItemsSource;
            Assert.Equal(20, lista.Count());
            // For player 1, who has none, all 20 achievements are grey.
            Assert.All(lista, h => Assert.Equal(Color.Gray, h.ColorFondo));

            await Pulsar("OnButtonClickedJug2");

            // The list read before the switch is enumerated again after it. It now has the earned
            // achievement first, with its stored date and a turquoise background, and the other 19
            // follow in id order.
            HitoViewModel primero = lista.First();
            Assert.Equal((13, new DateTime(2026, 1, 5), Color.MediumTurquoise), (primero.Id, primero.Fecha, primero.ColorFondo));
            Assert.Equal(Enumerable.Range(1, 20).Where(i => i != 13), lista.Skip(1).Select(h => h.Id));
            Assert.All(lista.Skip(1), h => Assert.Equal(Color.Gray, h.ColorFondo));
            HitoViewModel h18 = lista.First(h => h.Id == 18);
            // The name and description of achievement 18 are in Spanish at this point.
            Assert.Equal(("50 duelos", "Juega 50 duelos"), (h18.Nombre, h18.Descripcion));
        }

        /// <summary>
        /// Checks that Cancelar discards changed settings, that Guardar and the exit button store
        /// them, and that the stored language holds at the next start.
        /// </summary>
        [Fact]
        public async Task AjustesGuardarLosAplicaYCancelarNo()
        {
            string home = NuevoHome();
            MainPage menu = Arrancar(home);
            await Pulsar("OnButtonClickedConfiguracion");
            await EnMain(() => Campo<Switch>(Arriba, "swtEfectosDeSonido").IsToggled = false);
            await Pulsar("OnButtonClickedEN");
            // Cancelar drops both the switch change and the EN choice: sound stays on, the
            // language stays empty and the menu stays in Spanish.
            await Pulsar("OnButtonClickedCancelar");
            Assert.Equal((true, ""), (Datos.config.SonidoActivado, Datos.config.IdiomaRecursos));
            Assert.Equal("Jugar", Campo<Label>(menu, "Texto_MenuJugar").Text);

            await Pulsar("OnButtonClickedConfiguracion");
            Page ajustes = Arriba;
            await EnMain(() => Campo<Switch>(ajustes, "swtEfectosDeSonido").IsToggled = false);
            // Sumar raises the duel pairs from the default 20 to 21.
            await Pulsar("OnButtonSumar");
            await Pulsar("OnButtonClickedEN");
            await Pulsar("OnButtonClickedGuardar");

            Assert.Same(menu, Arriba);
            Assert.Equal("Play", Campo<Label>(menu, "Texto_MenuJugar").Text);
            // The sound flag is stored as the text "False", the pairs as a number and the language
            // as "en".
            Assert.Equal(("False", 21, "en"), (Filas(home)["Set_SonidoActivado"].SValor, Filas(home)["Set_NumParejasDuelo"].IValor, Filas(home)["Set_IdiomaRecursos"].SValor));

            // The stored language is in force at the next start, and marked on the settings page.
            menu = Arrancar(home);
            Assert.Equal("Play", Campo<Label>(menu, "Texto_MenuJugar").Text);
            Assert.Equal("Settings", Campo<Label>(menu, "Texto_MenuConfiguracion").Text);
            await Pulsar("OnButtonClickedHitos");
            Assert.Equal("Play 50 duels", ((IEnumerable<HitoViewModel>)Campo<ListView>(Arriba, "ListaColecciones").ItemsSource).First(h => h.Id == 18).Descripcion);
            await Pulsar("OnButtonClickedSalir");
            await Pulsar("OnButtonClickedConfiguracion");
            // The chosen language button carries the marked border colour.
            Assert.Equal(Color.FromHex("#005BBB"), Campo<Button>(Arriba, "bIdiomaEN").BorderColor);
            Assert.False(Campo<Switch>(Arriba, "swtEfectosDeSonido").IsToggled);
            Assert.Equal("21", Campo<Label>(Arriba, "lblNumParejasDuelo").Text);

            // Leaving by the exit button stores too.
            await Pulsar("OnButtonRestar");
            await Pulsar("OnButtonClickedSalir");
            // Restar takes the pairs back to 20, and Salir stores that without Guardar.
            Assert.Equal(20, Filas(home)["Set_NumParejasDuelo"].IValor);
        }

        /// <summary>
        /// Checks that the settings page opens the other pages, the test popups and the review
        /// popup, and that the bonus video answers with an alert.
        /// </summary>
        [Fact]
        public async Task AjustesLlevaALasDemasPaginasYAlVideoConPremio()
        {
            Arrancar(NuevoHome());
            await Pulsar("OnButtonClickedConfiguracion");
            Page ajustes = Arriba;
            // The log grid stays hidden while debug mode is off.
            Assert.False(Campo<Grid>(ajustes, "grLog").IsVisible);

            await Pulsar("OnButtonClickedEditarAllJugadores");
            Assert.IsType<PageEditarAllJugadores>(Arriba);
            await Pulsar("OnButtonClickedSalir");
            await Pulsar("OnButtonClickedCofre");
            Assert.IsType<PageCofre>(Arriba);
            await Pulsar("OnButtonClickedSalir");
            // The test popup opens a streak popup, and closing it opens the achievement popups.
            await Pulsar("OnButtonClickedPruebaPopUp");
            Assert.IsType<PopUpPageRacha>(Arriba);
            await Pulsar("OkClicked");
            // The streak popup hands on the first five achievements, one popup each.
            for (int i = 0; i < 5; i++)
            {
                Assert.IsType<PopUpPageLogro>(Arriba);
                await Pulsar("OkClicked");
            }
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            await Pulsar("OnButtonClickedValorar");
            Assert.IsType<PopUpPageReviewApp>(Arriba);
            // The review popup is closed by popping it directly on the main thread.
            await EnMain(() => PopupNavigation.PopAsync());
            Alertas.Clear();
            await Pulsar("OnButtonClickedBonificado");
            // The bonus button gives a single alert and leaves the settings page on top.
            Assert.Equal("wow", Assert.Single(Alertas));
            Assert.Same(ajustes, Arriba);
        }

        /// <summary>
        /// Each of the two buttons closes the review popup and leaves the stack empty; the popup is
        /// reopened for the second button.
        /// </summary>
        [Fact]
        public async Task LaValoracionSeCierraConNoGraciasYConCincoEstrellas()
        {
            Arrancar(NuevoHome());
            await Pulsar("OnButtonClickedConfiguracion");
            foreach (string boton in new[] { "NoGraciasClicked", "CincoEstrellasClicked" })
            {
                await Pulsar("OnButtonClickedValorar");
                Assert.Contains("5 estrellas", Textos(Assert.IsType<PopUpPageReviewApp>(Arriba)));
                await Pulsar(boton);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            }
        }

        [Fact]
        public async Task ElLogMuestraLosDatosYSusBotonesDePrueba()
        {
            string home = NuevoHome();
            Arrancar(home);
            // Debug mode is set directly instead of by the secret code, so the log grid shows.
            Datos.ModoDebug = true;
            await Pulsar("OnButtonClickedConfiguracion");
            Assert.True(Campo<Grid>(Arriba, "grLog").IsVisible);
            await Pulsar("OnButtonClickedLog");
            Page log = Arriba;
            // Each log line is a name, a colon and a value, ending in a newline.
            string texto = Campo<Label>(log, "lLog").Text;
            Assert.Contains("VecesIniciadaApp:1\n", texto);
            Assert.Contains("Jugador1.Nombre:Jugador1 / \n", texto);
            Assert.Contains("Idioma:Español\n", texto);

            await Pulsar("OnButtonClickedPrueba1");
            // Prueba1 sets player 1's streak start to a fixed date.
            Assert.Equal(new DateTime(2022, 12, 10), Datos.config.Jugador1.FechaIniRacha);
            await Pulsar("OnButtonClickedPrueba2");
            // Prueba2 grants all 20 achievements, each stored as a row named after the achievement
            // with the _J1 suffix.
            Assert.Equal(20, Datos.config.Jugador1.HitosConseguidos.Count);
            Assert.Equal(20, Filas(home).Keys.Count(k => k.EndsWith("_J1") && Datos.ListaHitos.Any(h => h.NombreDato + "_J1" == k)));
            await Pulsar("OnButtonClickedPrueba3");
            // After Prueba3, the exit button returns to the settings page.
            await Pulsar("OnButtonClickedSalir");
            Assert.IsType<PageConfiguracion>(Arriba);
        }
    }
}
