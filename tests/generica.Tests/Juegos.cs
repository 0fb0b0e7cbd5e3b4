/*
 * Plays games through the UI, each test on a fresh home, opening the play screen from the menu.
 * Results are read from Datos.config, the stored rows, the popup stack and private page fields
 * through Campo. Timing matters: waits of 600 ms place wrong taps more than half a second after a
 * hit, and Esperar polls until a condition holds instead of sleeping a fixed time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static generica.Tests.Telefono;

namespace generica.Tests
{
    /// <summary>
    /// Jobs 3, 4, 5 and 14: the play screen, the one-player challenge, the duel and the sounds.
    /// </summary>
    public class Juegos
    {
        /// <summary>
        /// Checks how the player count and game type limit each other on the play screen, and which
        /// record the record button shows for each type.
        /// </summary>
        [Fact]
        public async Task LaPantallaDeJuegoAplicaLasReglasDeJugadoresYTipos()
        {
            Arrancar(NuevoHome());
            // The two records are set before the play screen opens, so its record button can be
            // read per type: the test expects 12 under type 4 and 8 under type 3.
            Datos.config.Jugador2.RecordSurviveDobleCarta = 12;
            Datos.config.Jugador2.RecordSurviveTotal = 8;
            await Pulsar("OnButtonClickedJugar");
            Page jugar = Arriba;

            await Pulsar("OnButtonClickedTipo4");
            Assert.Equal(4, Datos.config.TipoJuego);
            Assert.Equal("12", Campo<Button>(jugar, "bColorJ2").Text);

            // Two players: type 4 falls back to 1 and can't be chosen; one player again brings it back.
            await Pulsar("OnButtonClickedJug2");
            Assert.Equal((2, 1), (Datos.config.NumJugadores, Datos.config.TipoJuego));
            await Pulsar("OnButtonClickedTipo4");
            Assert.Equal(1, Datos.config.TipoJuego);
            await Pulsar("OnButtonClickedJug1");
            Assert.Equal((1, 4), (Datos.config.NumJugadores, Datos.config.TipoJuego));
            await Pulsar("OnButtonClickedTipo3");
            Assert.Equal("8", Campo<Button>(jugar, "bColorJ2").Text);

            // 3 and 4 are locked; three ticked profiles get the alert.
            await Pulsar("OnButtonClickedJug3");
            // Tapping the three-player button leaves the count at 1; ticking the profile buttons
            // of players 2 and 3 is what raises it to 3.
            Assert.Equal(1, Datos.config.NumJugadores);
            await Pulsar(Campo<Button>(jugar, "bColorJ2"));
            await Pulsar(Campo<Button>(jugar, "bColorJ3"));
            Assert.Equal(3, Datos.config.NumJugadores);
            // Alerts are cleared first so the single alert checked next comes from this tap. The
            // top page staying the same shows the game did not start.
            Alertas.Clear();
            await Pulsar("OnButtonClickedJugar");
            Assert.Equal("En desarrollo", Assert.Single(Alertas));
            Assert.Same(jugar, Arriba);
        }

        /// <summary>
        /// Follows one challenge from its hits to the stored record, coins and achievement row, and
        /// through the chain of popups back to the play screen.
        /// </summary>
        [Fact]
        public async Task UnRetoPuntuaGuardaElRecordYEncadenaResultadoRachaYLogro()
        {
            string home = NuevoHome();
            Arrancar(home);
            // Set to 49 so this game is the fiftieth and completes achievement 15.
            Datos.config.Jugador1.RetosJugados = 49;
            await Pulsar("OnButtonClickedJugar");
            await Pulsar("OnButtonClickedJugar");
            Page juego = Arriba;
            Assert.IsType<PageJuegoSurvive>(juego);

            // Seven hits on card 1 give 7 points before the wrong taps.
            for (int i = 0; i < 7; i++)
            {
                await Acertar(juego, 1);
            }
            // Wrong taps, half a second after a hit, score for the rival; from its third on they cost a point.
            await Task.Delay(600);
            // Of three wrong taps only the third costs a point, so the score ends at 7 − 1 = 6,
            // the value the result popup shows.
            for (int i = 0; i < 3; i++)
            {
                await Pulsar(await EnMain(() => BotonDeSimbolo(juego, 1, false)));
            }
            // Taps on the top card don't count.
            await Pulsar(await EnMain(() => BotonDeSimbolo(juego, 0, true)));
            // Exiting while the game runs ends it and shows the result popup.
            await Pulsar("BotonSalir_Clicked");

            PopUpPageResultado resultado = Assert.IsType<PopUpPageResultado>(Arriba);
            Assert.Equal("6 Pts. | Récord: 0 Pts. | Ok", Textos(resultado));
            var jugador = Datos.config.Jugador1;
            // The record moves from 0 to 6, the challenge count to 50, and a new one-day streak
            // both starts and ends today.
            Assert.Equal((6, 50, DateTime.Today, DateTime.Today), (jugador.RecordSurviveEncima, jugador.RetosJugados, jugador.FechaIniRacha, jugador.FechaFinRacha));
            // 10 for the new streak, 5 for achievement 15 (50 challenges), 1 for the game.
            Assert.Equal(16, jugador.Monedas);
            var filas = Filas(home);
            Assert.Equal((6, 16, 50), (filas["RecordSurviveEncimaJugador1"].IValor, filas["Monedas_J1"].IValor, filas["RetosJugados_J1"].IValor));
            // The achievement row keeps its date as text in day/month/year form.
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), filas["H15_JUGAR_100_RETOS_J1"].SValor);

            // Closing the result opens the streak popup, closing that opens the achievement popup,
            // and closing the last leaves the popup stack empty.
            await Pulsar("OkClicked");
            Assert.Contains("¡1 días seguidos!", Textos(Assert.IsType<PopUpPageRacha>(Arriba)));
            await Pulsar("OkClicked");
            Assert.Contains("50 retos", Textos(Assert.IsType<PopUpPageLogro>(Arriba)));
            await Pulsar("OkClicked");
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            // The game is over: the exit button leaves it.
            await Pulsar("BotonSalir_Clicked");
            // Back on the play screen, player 1's record button shows the new record.
            Assert.Equal("6", Campo<Button>(Arriba, "bColorJ1").Text);
        }

        /// <summary>
        /// Checks that a duel ends at the set number of pairs, who is credited, and that replay
        /// needs both players.
        /// </summary>
        [Fact]
        public async Task ElDueloLoGanaQuienLlegaAlNumeroDeParejas()
        {
            Arrancar(NuevoHome());
            // One pair to win, so a single hit ends the duel.
            Datos.config.NumParejasDuelo = 1;
            await Pulsar("OnButtonClickedJugar");
            // Ticking a second player makes it a duel; the next Jugar opens PageJuego instead of
            // PageJuegoSurvive.
            await Pulsar("OnButtonClickedJug2");
            await Pulsar("OnButtonClickedJugar");
            Page duelo = Arriba;
            Assert.IsType<PageJuego>(duelo);

            // The top card's player (the second ticked) finds the common symbol.
            await Acertar(duelo, 0);

            Assert.Equal("Jugador2 | GANADOR | Ok", Textos(Assert.IsType<PopUpPageResultado>(Arriba)));
            var config = Datos.config;
            // Only the winner's duels won rise, while duels played rise for both.
            Assert.Equal((1, 0, 1, 1), (config.Jugador2.DuelosGanados, config.Jugador1.DuelosGanados, config.Jugador1.DuelosJugados, config.Jugador2.DuelosJugados));
            await Pulsar("OkClicked");

            // Replay needs both replay buttons.
            await Pulsar(Campo<Button>(duelo, "butRejugar1"));
            // After one replay button the page's estado is 2; only the second button brings it to
            // 1, with the score reset to "0".
            Assert.Equal(2, Campo<int>(duelo, "estado"));
            await Pulsar(Campo<Button>(duelo, "butRejugar2"));
            Assert.Equal(1, Campo<int>(duelo, "estado"));
            Assert.Equal("0", Campo<Button>(duelo, "marcador1").Text);
        }

        /// <summary>
        /// Plays one game with sound effects off and one with them on, checking which sounds play
        /// and at what volume.
        /// </summary>
        [Fact]
        public async Task LosSonidosSuenanSoloConSonidoYAlVolumenGuardado()
        {
            Arrancar(NuevoHome());
            await Pulsar("OnButtonClickedConfiguracion");
            // The switch is set on the main thread, and only Guardar stores it, so the next game
            // plays with sound off.
            await EnMain(() => Campo<Switch>(Arriba, "swtEfectosDeSonido").IsToggled = false);
            await Pulsar("OnButtonClickedGuardar");
            await Pulsar("OnButtonClickedJugar");
            await Pulsar("OnButtonClickedJugar");
            await Acertar(Arriba, 1);
            // With sound off the hit sound must not start.
            Assert.False(Datos.playerResuelto2a.IsPlaying);
            // The result popup is closed, the game left and then the play screen left: this is the
            // way back to the menu so the settings can open again.
            await Pulsar("BotonSalir_Clicked");
            await Pulsar("OkClicked");
            await Pulsar("BotonSalir_Clicked");
            await Pulsar("OnButtonClickedSalir");

            await Pulsar("OnButtonClickedConfiguracion");
            await EnMain(() =>
            {
                Campo<Switch>(Arriba, "swtEfectosDeSonido").IsToggled = true;
                // With sound on and the slider at 0.5, the test expects the hit sound at volume
                // 0.45, to three decimals.
                Campo<Slider>(Arriba, "sldVolumenEfectosSonido").Value = 0.5;
            });
            await Pulsar("OnButtonClickedGuardar");
            await Pulsar("OnButtonClickedJugar");
            await Pulsar("OnButtonClickedJugar");
            await Acertar(Arriba, 1);
            Assert.True(Datos.playerResuelto2a.IsPlaying);
            Assert.Equal(0.45, Datos.playerResuelto2a.Volume, 3);
            // The sound for wrong taps stays silent until a wrong tap comes, made more than half a
            // second after the hit so that it counts.
            Assert.False(Datos.playerTirarPiedras.IsPlaying);
            await Task.Delay(600);
            await Pulsar(await EnMain(() => BotonDeSimbolo(Arriba, 1, false)));
            Assert.True(Datos.playerTirarPiedras.IsPlaying);
        }

        /// <summary>
        /// Checks that repeated replays end in the video prompt, and that shuffling deals new cards
        /// and resets play.
        /// </summary>
        [Fact]
        public async Task TrasVariasRepeticionesHaceFaltaElVideoYMezclarEmpiezaDeNuevo()
        {
            Arrancar(NuevoHome());
            // Above 50 challenges, so the video rule applies; type 2 is set directly before the
            // screens open.
            Datos.config.Jugador1.RetosJugados = 51;
            Datos.config.TipoJuego = 2;
            await Pulsar("OnButtonClickedJugar");
            await Pulsar("OnButtonClickedJugar");
            Page juego = Arriba;

            // More than 50 challenges: the fifth game ends with the video instead of a replay.
            for (int partida = 0; partida < 5; partida++)
            {
                await Pulsar("BotonSalir_Clicked");
                // The result, and at the first end the achievement of 50 challenges.
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Pulsar("OkClicked");
                }
                // The replay button is enabled only once the end of a game is handled, so the test
                // waits for it before reading the video image.
                await Esperar(() => Campo<Button>(juego, "butRejugar").IsEnabled);
                Assert.Equal(partida == 4, Campo<Image>(juego, "imgVideo").IsVisible);
                if (partida < 4)
                {
                    await Pulsar(Campo<Button>(juego, "butRejugar"));
                    Assert.Equal(1, Campo<int>(juego, "estado"));
                }
            }
            await Pulsar(Campo<Button>(juego, "butRejugar"));
            // Pressing replay at the fifth end gives estado 2, with the repeat count back to 0 and
            // the video hidden, instead of starting a new game.
            Assert.Equal((2, 0), (Campo<int>(juego, "estado"), Campo<int>(juego, "numPartidasRepitiendo")));
            Assert.False(Campo<Image>(juego, "imgVideo").IsVisible);

            // The cards' symbols are joined before and after Mezclar; a new deal must change them
            // and bring estado back to 1.
            string cartas = string.Join(",", Simbolos(juego));
            await Pulsar(Campo<Button>(juego, "butMezclar"));
            Assert.Equal(1, Campo<int>(juego, "estado"));
            Assert.NotEqual(cartas, string.Join(",", Simbolos(juego)));
        }

        /// <summary>
        /// Checks that in type 5 only a hit within the time window plays the bonus sound and gives
        /// seconds back.
        /// </summary>
        [Fact]
        public async Task EnLosTiposConIncrementoUnAciertoRapidoDaSegundos()
        {
            Arrancar(NuevoHome());
            Datos.config.TipoJuego = 5;
            await Pulsar("OnButtonClickedJugar");
            await Pulsar("OnButtonClickedJugar");
            Page juego = Arriba;
            // The timer is the page's private devTimResolucion field; the wait polls it until more
            // than 22 tenths and at least two seconds have passed.
            Segundero segundero = Campo<Segundero>(juego, "devTimResolucion");
            // The first hit comes after the window of 22 tenths, the second within it.
            await Esperar(() => segundero.getDecsTranscurridas() > 22 && segundero.getSegsTranscurridos() >= 2);
            await Acertar(juego, 1);
            // The first hit, outside the window, plays no bonus sound and leaves the seconds at 2
            // or more.
            Assert.False(Datos.playerResuelto1a.IsPlaying);
            Assert.True(segundero.getSegsTranscurridos() >= 2);
            await Acertar(juego, 1);
            Assert.True(Datos.playerResuelto1a.IsPlaying);
            // Six seconds back, to no less than none (a tick may have come since).
            Assert.InRange(segundero.getSegsTranscurridos(), 0, 1);
            // The test expects the log's last line to end with 22 and 6.
            Assert.EndsWith(",22,6\n", Datos.Log);
        }
    }
}
