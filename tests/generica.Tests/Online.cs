/*
 * Runs the app against the local leaderboard replacement that Marcadores starts, seeding its
 * tables with Anadir and reading them back with Tabla. Each test holds Marcadores in a using
 * block, so its process is stopped when the test ends, even on failure. Uploads and loads run in
 * the background, so the tests wait with Esperar for the app's or the server's tables to change
 * before asserting.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;
using static generica.Tests.Telefono;

namespace generica.Tests
{
    /// <summary>
    /// Jobs 10, 9 and 4's upload, against the leaderboard replacement; and the start with no service.
    /// </summary>
    public class Online
    {
        /// <summary>
        /// Checks how the records page orders and formats each leaderboard table, one table per
        /// button.
        /// </summary>
        [Fact]
        public async Task LasTablasSeMuestranOrdenadasUnaPorBoton()
        {
            using (Marcadores marcadores = new Marcadores())
            {
                marcadores.Anadir("DEBAJO", "Ana", 9);
                marcadores.Anadir("DEBAJO", "Luis", 120);
                marcadores.Anadir("DEBAJO", "Marta", 35);
                marcadores.Anadir("ENCIMA", "Pedro", 7);
                marcadores.Anadir("INCREMENTO_TOTAL", "Eva", 50);
                Arrancar(NuevoHome());
                // The app loads its tables at start; the test waits until the incremento-total
                // table is no longer null.
                await Esperar(() => Datos.TablaRecordsIncrementoTotal != null);

                await Pulsar("OnButtonClickedRecords");
                Page tablas = Arriba;
                Label texto = Campo<Label>(tablas, "lTablaRecords");
                // DEBAJO shows first: best score first, names upper-cased and padded, and this
                // table's scores written with three digits.
                Assert.Equal("001 LUIS           120\n002 MARTA          035\n003 ANA            009\n", texto.Text);
                await Pulsar("OnButtonClickedTipo1");
                Assert.Equal("001 PEDRO            7\n", texto.Text);
                await Pulsar("OnButtonClickedTipo3");
                Assert.Equal("", texto.Text);
                // Type 3's table is empty, and the second row of buttons is hidden.
                Assert.False(Campo<Grid>(tablas, "gridBotonera2").IsVisible);
                await Pulsar("OnButtonClickedTipo7");
                Assert.Equal("001 EVA             50\n", texto.Text);
            }
        }

        /// <summary>
        /// Checks the colour and name rules of the player editor, then that a rename registers the
        /// new name online and removes the old one.
        /// </summary>
        [Fact]
        public async Task ElNuevoNombreSeRegistraEnLasTablasYElViejoSeBorra()
        {
            using (Marcadores marcadores = new Marcadores())
            {
                // Marta holds 5 in four tables, so her name is taken online and later sorts
                // against the new names.
                foreach (string tabla in new[] { "DEBAJO", "ENCIMA", "TOTAL", "MONEDAS" })
                {
                    marcadores.Anadir(tabla, "Marta", 5);
                }
                Arrancar(NuevoHome());
                await Esperar(() => Datos.TablaRecordsMonedas != null);
                // The lookups read a name's score and its place on the table.
                Assert.Equal((5, 0), (await new Clases.Records(0).GetRecordUsuario("Marta"), await new Clases.Records(0).GetPosicionUsuario("Marta")));
                // Player 3 gets a name tried later, so that name counts as used on this device.
                Datos.config.Jugador3.Nombre = "Pedro9";
                await Pulsar("OnButtonClickedConfiguracion");
                await Pulsar("OnButtonClickedEditarAllJugadores");
                Page todos = Arriba;
                await Pulsar("OnButtonClickedEditarJugador1");
                Page editar = Arriba;

                // A colour held by another player is refused; Cancel restores the colour.
                await Pulsar("OnButtonClickedColor2");
                // Colour 2 is refused, so player 1 keeps colour 1; colour 5 applies at once, and
                // Cancelar puts colour 1 back.
                Assert.Equal(1, Datos.config.Jugador1.iColor);
                await Pulsar("OnButtonClickedColor5");
                Assert.Equal(5, Datos.config.Jugador1.iColor);
                await Pulsar("OnButtonClickedCancelar");
                Assert.Equal(1, Datos.config.Jugador1.iColor);
                Assert.Same(todos, Arriba);

                await Pulsar("OnButtonClickedEditarJugador1");
                editar = Arriba;
                Entry nombre = Campo<Entry>(editar, "eNombre");
                Label mensaje = Campo<Label>(editar, "lMensaje");
                // Each name is set on the main thread and the message label read right after. The
                // cases are too short, a non-alphanumeric character, a refused name, a name used
                // on this device, a name taken online in another case, and a valid one with an
                // empty message.
                foreach (var (escrito, esperado) in new[] { ("Ana", "De 4 a 10 letras o números"), ("Ana_1", "De 4 a 10 letras o números"),
                    ("PLAYER2", "Nombre de usuario no permitido"), ("Pedro9", "Nombre ya usado en este dispositivo"), ("marta", "Nombre no disponible"), ("Lucas1", "") })
                {
                    await EnMain(() => nombre.Text = escrito);
                    Assert.Equal(esperado, mensaje.Text);
                }
                await EnMain(() => nombre.Text = "Marta");
                Alertas.Clear();
                await Pulsar("OnButtonClickedGuardar");
                // "Marta" passes the checks while typing but fails on save with a single "Error"
                // alert.
                Assert.Equal("Error", Assert.Single(Alertas));

                await EnMain(() => nombre.Text = "Lucas1");
                // A quick second tap while the name is being registered saves nothing twice.
                Button guardar = Boton("OnButtonClickedGuardar");
                // Both clicks are sent in one main-thread block, so the second comes while the
                // first save is still running.
                await EnMain(() => { guardar.SendClicked(); guardar.SendClicked(); });
                await Esperar(() => Arriba == todos);
                Assert.Equal("Lucas1", Campo<Label>(todos, "labelJ1").Text);
                // The new name shows on the list page and is stored in the home named by the HOME
                // environment variable.
                Assert.Equal("Lucas1", Filas(Environment.GetEnvironmentVariable("HOME"))["NombreJugador1"].SValor);

                // Renamed again, with a record: the old name leaves the four tables, the new one takes the records.
                Datos.config.Jugador1.RecordSurviveDebajo = 15;
                await Pulsar("OnButtonClickedEditarJugador1");
                await EnMain(() => Campo<Entry>(Arriba, "eNombre").Text = "Lucas2");
                await Pulsar("OnButtonClickedGuardar");
                await Esperar(() => Arriba == todos);
                // DEBAJO carries the record 15, so the new name sorts above Marta. In the other
                // three tables it enters with 0, below her, and Lucas1 appears in none.
                await Esperar(() => marcadores.Tabla("DEBAJO") == "Lucas2 15\nMarta 5");
                foreach (string tabla in new[] { "ENCIMA", "TOTAL", "MONEDAS" })
                {
                    Assert.Equal("Marta 5\nLucas2 0", marcadores.Tabla(tabla));
                }
                // The server printed a single pipe-get line for Lucas1, so the double tap reached
                // it once.
                Assert.Single(marcadores.Llamadas, l => l != null && l.Contains("/pipe-get/Lucas1 "));
            }
        }

        /// <summary>
        /// Checks that a player's result is uploaded under his own name, and that a player still on
        /// a default name is never uploaded.
        /// </summary>
        [Fact]
        public async Task UnRecordMejorSeSubeYUnNombrePorDefectoNunca()
        {
            using (Marcadores marcadores = new Marcadores())
            {
                Arrancar(NuevoHome());
                // Player 1 gets a chosen name, while player 2 keeps his default one.
                await EnMain(() => Datos.config.Jugador1.Nombre = "Lucas1");
                await Pulsar("OnButtonClickedJugar");
                await JugarDosAciertos();
                // Player 2 alone, with his default name.
                await Pulsar("OnButtonClickedSeleccionarJugador1");
                await Pulsar("OnButtonClickedSeleccionarJugador2");
                await JugarDosAciertos();

                // The upload runs in the background, so the test waits for the coins table: two
                // hits give an ENCIMA score of 2 and one coin for the game.
                await Esperar(() => marcadores.Tabla("MONEDAS") == "Lucas1 1");
                Assert.Equal("Lucas1 2", marcadores.Tabla("ENCIMA"));
                Assert.DoesNotContain("Jugador", marcadores.Tabla("ENCIMA") + marcadores.Tabla("MONEDAS"));
            }
        }

        /// <summary>
        /// Plays one challenge from the play screen: two hits, exit to end it, close the result
        /// popup, then exit back to the play screen.
        /// </summary>
        static async Task JugarDosAciertos()
        {
            await Pulsar("OnButtonClickedJugar");
            await Acertar(Arriba, 1);
            await Acertar(Arriba, 1);
            await Pulsar("BotonSalir_Clicked");
            await Pulsar("OkClicked");
            await Pulsar("BotonSalir_Clicked");
        }

        [Fact]
        public async Task SinServicioElMenuArrancaYLasTablasQuedanVacias()
        {
            // No leaderboard replacement is started here; the menu must still start and the
            // records label must stay empty.
            MainPage menu = Arrancar(NuevoHome());
            Assert.Equal("Jugar", Campo<Label>(menu, "Texto_MenuJugar").Text);
            await Pulsar("OnButtonClickedRecords");
            Assert.Equal("", Campo<Label>(Arriba, "lTablaRecords").Text);
        }
    }
}
