/*
 * Each test builds a home with NuevoHome and passes it to Arrancar, then acts through Pulsar and
 * EnMain. It checks both the in-memory Datos.config and the stored rows that Filas reads back from
 * that home. Calling Arrancar again on the same home is how a restart is tested, so the second
 * start must see what the first one stored.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;
using static generica.Tests.Telefono;

namespace generica.Tests
{
    /// <summary>
    /// Jobs 1, 2 and 13: the start, the secret codes of the main menu, and what survives a restart.
    /// </summary>
    public class Inicio
    {
        /// <summary>
        /// Checks the menu labels, the start counter and the seeded settings rows. It then checks
        /// the counter after a second start, and a start under a culture whose dates use another
        /// separator.
        /// </summary>
        [Fact]
        public async Task ArrancaConElMenuYCuentaCadaInicio()
        {
            string home = NuevoHome();
            MainPage menu = Arrancar(home);

            Assert.Equal(new[] { "Jugar", "Cofre", "Logros", "Ajustes", "Récords" },
                new[] { "Texto_MenuJugar", "Texto_MenuCofre", "Texto_MenuLogros", "Texto_MenuConfiguracion", "Texto_TituloLeaderboards" }.Select(n => Campo<Label>(menu, n).Text));
            // The size is read on the main thread through EnMain, and the test expects exactly 411
            // by 823.
            Assert.True(await EnMain(() => Datos.width == 411 && Datos.height == 823));
            Assert.Equal(1, Datos.config.VecesIniciadaApp);
            var filas = Filas(home);
            // A fresh home holds 93 rows after the first start, and the same count is expected
            // after the second start, so a restart adds no duplicate rows.
            Assert.Equal(93, filas.Count);
            Assert.Equal("Jugador4", filas["NombreJugador4"].SValor);
            Assert.Equal(20, filas["Set_NumParejasDuelo"].IValor);
            Assert.Equal("", filas["Set_IdiomaRecursos"].SValor);
            Assert.Contains("Diamantes_J4", filas.Keys);

            Arrancar(home);

            Assert.Equal(2, Datos.config.VecesIniciadaApp);
            // The counter is checked both in memory and in its stored row, so a restart must read
            // the old value, add one and write it back.
            Assert.Equal(2, Filas(home)["VecesIniciadaApp"].IValor);
            Assert.Equal(93, Filas(home).Count);

            // A phone whose dates take hyphens starts, and reads its stored dates back.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("nl-NL");
            // DefaultThreadCurrentCulture applies process-wide to threads that have not set their
            // own culture. It is put back to null in finally, even when an assertion fails, so
            // later tests run on the default culture.
            try
            {
                home = NuevoHome();
                Arrancar(home);
                Arrancar(home);
                // Two starts on a new home: the first stores the install date, and the second must
                // parse it back under Dutch formatting and still equal today.
                Assert.Equal(System.DateTime.Today, Datos.config.FechaInstalacionApp);
            }
            finally
            {
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        /// <summary>
        /// The image taps reach handlers named OnButtonClickedButton0 plus the image number. One
        /// sequence of taps turns both debug and advanced-game modes on, and another turns both
        /// off. The second grid of game types on the play screen follows the advanced mode.
        /// </summary>
        [Fact]
        public async Task LosCodigosSecretosActivanYApaganLosModos()
        {
            MainPage menu = Arrancar(NuevoHome());

            foreach (int imagen in new[] { 2, 3, 3, 3, 1, 2, 4 })
            {
                await Pulsar("OnButtonClickedButton0" + imagen);
            }
            Assert.True(Datos.ModoDebug);
            Assert.True(Datos.ModoJuegosAvanzados);
            await Pulsar("OnButtonClickedJugar");
            Assert.True(Campo<Grid>(Arriba, "grTiposJuego2").IsVisible);
            // Leaving the play screen lets the next Jugar tap open it again, so the grid is read
            // after the modes change.
            await Pulsar("OnButtonClickedSalir");

            foreach (int imagen in new[] { 1, 1, 2, 2, 3, 3 })
            {
                await Pulsar("OnButtonClickedButton0" + imagen);
            }
            Assert.False(Datos.ModoDebug);
            Assert.False(Datos.ModoJuegosAvanzados);
            await Pulsar("OnButtonClickedJugar");
            Assert.False(Campo<Grid>(Arriba, "grTiposJuego2").IsVisible);
        }

        /// <summary>
        /// Sets values of each kind the config holds (names, colours, records, streak dates,
        /// treasure, an achievement, sound and game settings). It restarts on the same home and
        /// expects each value back.
        /// </summary>
        [Fact]
        public async Task NombresColoresRecordsRachasTesoroHitosYAjustesSobrevivenAlReinicio()
        {
            string home = NuevoHome();
            Arrancar(home);
            await EnMain(() =>
            {
                var config = Datos.config;
                config.Jugador2.Nombre = "Lucia";
                config.Jugador2.iColor = 7;
                config.Jugador2.RecordSurviveDebajo = 33;
                config.Jugador3.RecordSurviveIncrementoTotal = 41;
                config.Jugador2.FechaIniRacha = System.DateTime.Today.AddDays(-3);
                config.Jugador2.FechaFinRacha = System.DateTime.Today;
                config.Jugador2.RecordRacha = 4;
                config.Jugador2.DuelosGanados = 2;
                config.Jugador2.Monedas = 120;
                config.Jugador2.Lingotes = 1;
                // Marks achievement 13 for this player; after the restart it must be the only one,
                // dated today.
                config.Jugador2.AsignarHito(13, 2);
                config.SonidoActivado = false;
                config.SonidoVolumen = 0.25;
                config.NumParejasDuelo = 7;
                config.TipoJuego = 3;
                // Config, treasure and achievements are stored by three separate calls inside the
                // awaited EnMain block, so the writes finish before the restart.
                Datos.ActualizarConfig();
                Datos.ActualizarTesoro();
                Datos.ActualizarHitos();
            });

            Arrancar(home);

            var jugador = Datos.config.Jugador2;
            Assert.Equal(("Lucia", 7, 33, 41), (jugador.Nombre, jugador.iColor, jugador.RecordSurviveDebajo, Datos.config.Jugador3.RecordSurviveIncrementoTotal));
            Assert.Equal((System.DateTime.Today.AddDays(-3), System.DateTime.Today, 4, 2), (jugador.FechaIniRacha, jugador.FechaFinRacha, jugador.RecordRacha, jugador.DuelosGanados));
            Assert.Equal((120, 1), (jugador.Monedas, jugador.Lingotes));
            Assert.Equal(13, Assert.Single(jugador.HitosConseguidos).IdHito);
            Assert.Equal(System.DateTime.Today, jugador.HitosConseguidos[0].Fecha);
            Assert.Equal((false, 0.25, 7, 3), (Datos.config.SonidoActivado, Datos.config.SonidoVolumen, Datos.config.NumParejasDuelo, Datos.config.TipoJuego));
        }
    }
}
