/*
 * Builds a diagnostic page that, when constructed, writes the lLog label with several kinds of
 * data: player configuration, achievement lists, streak and multiplayer counters, screen size,
 * language and the accumulated log text. All handlers read and change the DatosGlobales instance
 * passed in, so a test button's changes reach every other user of that shared state. The buttons
 * close the modal page, change Jugador1's streak start, give the current player every achievement
 * it lacks, or send leaderboard requests through Records.
 */
using generica.Clases;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.WebRequestMethods;
using System.Net;
using System.Net.Http;
using static generica.Clases.Records;

using generica.Idiomas;
using System.Net.Mail;
using System.Net.NetworkInformation;
using Xamarin.Forms.Internals;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PageLog : ContentPage
    {
        /// <summary>
        /// Kept in a field so the button handlers, which run after construction, can reach the same
        /// shared state.
        /// </summary>
        public DatosGlobales datosGlobales;
        public PageLog(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;

            // InitializeComponent has to run before the text is assigned, because it creates lLog,
            // which the last line of the constructor fills.
            InitializeComponent();

            // The text is built only once, here, so later changes to the config do not show until
            // a new page is created.
            string strlog = "NumJugadores:" + datosGlobales.config.NumJugadores + "\n";
            strlog += "Sonido Activado:" + datosGlobales.config.SonidoActivado + " // " + "\n";
            strlog += "J1.RecordSD:" + datosGlobales.config.Jugador1.RecordSurviveDebajo + "\n";
            strlog += "J2.RecordSD:" + datosGlobales.config.Jugador2.RecordSurviveDebajo + "\n";
            strlog += "J3.RecordSD:" + datosGlobales.config.Jugador3.RecordSurviveDebajo + "\n";
            strlog += "J4.RecordSD:" + datosGlobales.config.Jugador4.RecordSurviveDebajo + "\n";
            strlog += "J1.RecordST:" + datosGlobales.config.Jugador1.RecordSurviveTotal + "\n";
            strlog += "J2.RecordST:" + datosGlobales.config.Jugador2.RecordSurviveTotal + "\n";
            strlog += "J3.RecordST:" + datosGlobales.config.Jugador3.RecordSurviveTotal + "\n";
            strlog += "J4.RecordST:" + datosGlobales.config.Jugador4.RecordSurviveTotal + "\n";
            strlog += "FechaInst:" + datosGlobales.config.FechaInstalacionApp + "\n";
            strlog += "FechaUltimaUtilizacionApp:" + datosGlobales.config.FechaUltimaUtilizacionApp + "\n";
            strlog += "FechaUltimaPeticionValoracion:" + datosGlobales.config.FechaUltimaPeticionValoracion + "\n";
            strlog += "Jugador1.Nombre:" + datosGlobales.config.Jugador1.Nombre + " / " + "\n";
            strlog += "VecesIniciadaApp:" + datosGlobales.config.VecesIniciadaApp + "\n";
            strlog += "J1.Monedas:" + datosGlobales.config.Jugador1.Monedas + "\n";
            strlog += "J2.Monedas:" + datosGlobales.config.Jugador2.Monedas + "\n";

            //Hitos:
            strlog += "********  Hitos Jug1:  ******** \n";
            // HitosConseguidos can be null when a player has no achievements, and then only the
            // header line is written.
            if (datosGlobales.config.Jugador1.HitosConseguidos != null)
            {
                foreach (HitoConseguido hito in datosGlobales.config.Jugador1.HitosConseguidos)
                {
                    strlog += "IdHito " + hito.IdHito + 
                        " Fecha " + hito.Fecha +
                        " Jug: " + hito.numJugador +
                        "\n";
                }
            }

            strlog += "********  Hitos JugadorActual:  ******** \n";
            // The same null guard applies here, but for whichever player is set as JugadorActual.
            if (datosGlobales.config.JugadorActual.HitosConseguidos != null)
            {
                foreach (HitoConseguido hito in datosGlobales.config.JugadorActual.HitosConseguidos)
                {
                    strlog += "IdHito " + hito.IdHito +
                        " Fecha " + hito.Fecha +
                        " Jug: " + hito.numJugador +
                        "\n";
                }
            }

            //Racha
            strlog += "JugadorActual.FechaIniRacha:" + datosGlobales.config.JugadorActual.FechaIniRacha + "\n";
            strlog += "JugadorActual.FechaFinRacha:" + datosGlobales.config.JugadorActual.FechaFinRacha + "\n";
            strlog += "JugadorActual.RecordRacha:" + datosGlobales.config.JugadorActual.RecordRacha + "\n";

            //Datos Multijugador:

            strlog += "JugadorActual.RetosJugados:" + datosGlobales.config.JugadorActual.RetosJugados + "\n";
            strlog += "JugadorActual.DuelosJugados:" + datosGlobales.config.JugadorActual.DuelosJugados + "\n";
            strlog += "JugadorActual.DuelosGanados:" + datosGlobales.config.JugadorActual.DuelosGanados + "\n";

            //Dimensiones
            strlog += "width:" + datosGlobales.width + "\n";
            strlog += "height:" + datosGlobales.height + "\n";


            strlog += "Idioma:" + generica.Idiomas.Textos.Idioma + "\n";
            strlog += "******** LOG: ******** \n";
            // The accumulated log text is appended last, after all the fixed fields.
            strlog += datosGlobales.Log;
            this.lLog.Text = strlog;
        }
        void OnButtonClickedSalir(object sender, EventArgs args)
        {
            // The returned task is not awaited, so the handler returns before the pop animation
            // finishes.
            Navigation.PopModalAsync();
        }

        void OnButtonClickedPrueba1(object sender, EventArgs args)
        {
            // Only the streak start of Jugador1 changes; FechaFinRacha and RecordRacha keep their
            // values.
            datosGlobales.config.Jugador1.FechaIniRacha = new DateTime(2022, 12, 10);
            
        }

        void OnButtonClickedPrueba2(object sender, EventArgs args)
        {            
            // An achievement is given only if the current player has no entry with its Id, and a
            // null list counts as having none. Example: ListaHitos holds ids 1, 2 and 3 and the
            // player already has 2, so 1 and 3 are assigned.
            foreach(Hito hito in datosGlobales.ListaHitos)
            {
                if (datosGlobales.config.JugadorActual.HitosConseguidos == null
                    || (datosGlobales.config.JugadorActual.HitosConseguidos.Where(x => x.IdHito.Equals(hito.Id)).Count() == 0))
                    {
                        datosGlobales.config.JugadorActual.AsignarHito(hito.Id, datosGlobales.config.JugadorActual.Id);
                        // ActualizarHitos runs after each single assignment rather than once after
                        // the loop.
                        datosGlobales.ActualizarHitos();
                    }
            }

        }

        void OnButtonClickedPrueba3(object sender, EventArgs args)
        {
            // The task is started without await, so the click returns at once and any exception
            // from the requests is not observed here.
            LlamadaHtmlAsync2();
        }

        async Task LlamadaHtmlAsync2()
        {
            // The three lookups run one after another, and each waits for the one before it to
            // finish.
            Records records = new Records(0);
            
            await records.GetRecordUsuario("prueba122");
            await records.GetRecordUsuario("prueba122000");

            await records.GetEntryPipeUsuario("Marta");
        }


        async Task llamadaHtmlAsync()
        {

            Records records = new Records(0);

            // The user is deleted before the leaderboard is fetched, so the fetched list already
            // reflects the deletion.
            await records.DeleteUsuario("prueba");

            Leaderboard leaderboard = await records.GetLeaderboard();

            //Comprobar
            Records.UsuarioLibre("prueba", leaderboard);
            // The results of these UsuarioLibre checks are not stored; the names differ only in
            // spelling and case.
            Records.UsuarioLibre("lucio", leaderboard);
            Records.UsuarioLibre("marta", leaderboard);
            Records.UsuarioLibre("Lucio", leaderboard);
            Records.UsuarioLibre("Marta", leaderboard);

            string strlog = "";
            // Replaces everything in the label, including the config dump, with one "name score"
            // line per leaderboard entry.
            foreach(Clases.Entry entry in leaderboard.entry)
            {
                strlog += entry.name + " " + entry.score + "\n";
            }
            this.lLog.Text = strlog;

        }
    }
}
