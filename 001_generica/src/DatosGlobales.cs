/*
 * Holds the app's shared state and saves it to the database as key/value rows through
 * App.DAUtil_Settings. That state is the config for four players, the list of 20 achievements,
 * three sound players and cached copies of the online leaderboards. RecuperarSettings loads every
 * row into the settings list, and ActualizarSettings then copies each value into config, inserting
 * a row with a default value wherever one is missing. The Actualizar* methods write config back,
 * either inserting or editing each row. Per-player keys end in "_J1" to "_J4", or in "Jugador1" to
 * "Jugador4" for the older record and name keys. The leaderboards are first requested from the
 * constructor, and SubirRecord reloads one of them after it uploads a beaten record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using generica.Clases;
using Xamarin.Forms;

using Xamarin.Forms.Internals;

using System.Threading.Tasks;
using System.Security.Cryptography;
using generica.Idiomas;
using Plugin.SimpleAudioPlayer;

namespace generica
{
    public class DatosGlobales
    {
        public double width;
        public double height;
        /// <summary>
        /// In-memory copy of the settings rows. Every helper finds a row here by the first exact
        /// match on Dato, and keeps this list in step with the database by adding or removing the
        /// same object it saves or deletes. The field is null until RecuperarSettings runs, and all
        /// the helpers call Where on it, so RecuperarSettings must be called before any of them.
        /// </summary>
        public List<Settings> settings;
        /// <summary>
        /// Created by the constructor with Config's own defaults. Stored values replace them only
        /// when RecuperarSettings runs.
        /// </summary>
        public Config config;
        public Mazo mazo;
        public int numSimbolos;

        public PageJugar pageJugarLlamada;
        public MainPage mainPageLlamada;

        public List<HitoViewModel> HitosPrueba;
        /// <summary>
        /// The 20 achievements built by CrearListaHitos. Each NombreDato plus "_J" and a player
        /// number is the settings key under which that player's achievement date is stored, so
        /// RecuperarHitos, ActualizarHitos and EliminarHitos all depend on these names staying the
        /// same.
        /// </summary>
        public List<Hito> ListaHitos;
		public string Log;

        /// <summary>
        /// Cached leaderboards, each filled by its own GetLeaderboard id: 0 Debajo, 1 Total, 2
        /// Encima, 3 Monedas, 4 DobleCarta, 6 IncrementoDebajo, 5 IncrementoTotal. Each field stays
        /// null until its request completes.
        /// </summary>
        public LeaderboardPipe TablaRecordsDebajo, TablaRecordsTotal, TablaRecordsEncima, TablaRecordsMonedas, TablaRecordsDobleCarta, TablaRecordsIncrementoDebajo, TablaRecordsIncrementoTotal;
		public bool ModoJuegosAvanzados;
		public bool ModoDebug;

		/// <summary>
		/// These three players are created during field initialisation, before the constructor body
		/// runs and loads their sound files.
		/// </summary>
		public ISimpleAudioPlayer playerTirarPiedras = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		public ISimpleAudioPlayer playerResuelto1a = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
		public ISimpleAudioPlayer playerResuelto2a = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();

        public DatosGlobales()
        {


            config = new Config();

			// These are the base volumes for each sound. ActualizarVolumenes later multiplies the
			// same three numbers by config.SonidoVolumen, so a base level has to be changed in
			// both places.
			playerTirarPiedras.Load("caidaBaul.wav");
			playerTirarPiedras.Volume = 0.6;
			playerResuelto2a.Load("resuelto2a.wav");
			playerResuelto2a.Volume = 0.9;
			playerResuelto1a.Load("resuelto1a.wav");
			playerResuelto1a.Volume = 1;

			CrearListaHitos();

			Log = "";


			// The returned task is not awaited, so the constructor returns while the seven
			// requests are still running. The tables fill in one at a time later on, and
			// ActualizarLeaderboardsJugActual checks each one for null for this reason.
			GetLeaderboardPipe();
        }

		/// <summary>
		/// Rebuilds ListaHitos from scratch, in Id order 1 to 20. Ids 1 to 5 use keys with no
		/// "Hxx_" prefix, while 6 to 20 carry one. Changing any key would orphan the rows already
		/// stored under the old key.
		/// </summary>
		public void CrearListaHitos()
		{
			
			//TIPO HITOS CALENDARIO
			Hito H01 = new Hito() { Id = 1, NombreDato = "DIAS_CONSECUTIVOS_5", Nombre = Textos.Hito01_Titulo, Descripcion = Textos.Hito01_Descripcion, Imagen = "calendario_bordes.png", ColorFondo = Color.YellowGreen };
			Hito H02 = new Hito() { Id = 2, NombreDato = "DIAS_CONSECUTIVOS_30", Nombre = Textos.Hito02_Titulo, Descripcion = Textos.Hito02_Descripcion, Imagen = "calendario_bordes.png", ColorFondo = Color.LimeGreen };
			Hito H03 = new Hito() { Id = 3, NombreDato = "DIAS_CONSECUTIVOS_90", Nombre = Textos.Hito03_Titulo, Descripcion = Textos.Hito03_Descripcion, Imagen = "calendario_bordes.png", ColorFondo = Color.Lime };

			//TIPO HITOS RETOS EN JUGAR TOTAL
			Hito H04 = new Hito() { Id = 4, NombreDato = "RETO_TOTAL_25", Nombre = Textos.Hito04_Titulo, Descripcion = Textos.Hito04_Descripcion, Imagen = "cronometro_rojo.png", ColorFondo = Color.LightCyan };
			Hito H05 = new Hito() { Id = 5, NombreDato = "RETO_TOTAL_30", Nombre = Textos.Hito05_Titulo, Descripcion = Textos.Hito05_Descripcion, Imagen = "cronometro_rojo.png", ColorFondo = Color.LightCyan };

            //TIPO HITOS RETOS EN JUGAR ENCIMA
            Hito H06 = new Hito() { Id = 6, NombreDato = "H06_RETO_ENCIMA_25", Nombre = Textos.Hito06_Titulo, Descripcion = Textos.Hito06_Descripcion, Imagen = "cronometro_azul.png", ColorFondo = Color.LightPink };
            Hito H07 = new Hito() { Id = 7, NombreDato = "H07_RETO_ENCIMA_30", Nombre = Textos.Hito07_Titulo, Descripcion = Textos.Hito07_Descripcion, Imagen = "cronometro_azul.png", ColorFondo = Color.LightPink };

            //TIPO HITOS RETOS EN JUGAR DEBAJO
            Hito H08 = new Hito() { Id = 8, NombreDato = "H08_RETO_DEBAJO_30", Nombre = Textos.Hito08_Titulo, Descripcion = Textos.Hito08_Descripcion, Imagen = "cronometro_digital.png", ColorFondo = Color.Orange };
            Hito H09 = new Hito() { Id = 9, NombreDato = "H09_RETO_DEBAJO_40", Nombre = Textos.Hito09_Titulo, Descripcion = Textos.Hito09_Descripcion, Imagen = "cronometro_digital.png", ColorFondo = Color.Orange };

            //TIPO HITOS RETOS EN JUGAR TOTAL2
            Hito H10 = new Hito() { Id = 10, NombreDato = "H10_RETO_TOTAL_20", Nombre = Textos.Hito10_Titulo, Descripcion = Textos.Hito10_Descripcion, Imagen = "cronometro_rojo.png", ColorFondo = Color.LightCyan };

            //TIPO HITOS RETOS EN JUGAR ENCIMA2
            Hito H11 = new Hito() { Id = 11, NombreDato = "H11_RETO_ENCIMA_20", Nombre = Textos.Hito11_Titulo, Descripcion = Textos.Hito11_Descripcion, Imagen = "cronometro_azul.png", ColorFondo = Color.LightPink };

            //TIPO HITOS RETOS EN JUGAR DEBAJO2
            Hito H12 = new Hito() { Id = 12, NombreDato = "H12_RETO_DEBAJO_20", Nombre = Textos.Hito12_Titulo, Descripcion = Textos.Hito12_Descripcion, Imagen = "cronometro_digital.png", ColorFondo = Color.Orange };

 			//TIPO HITOS RETOS GANAR DUELOS
            Hito H13 = new Hito() { Id = 13, NombreDato = "H13_GANAR_1_DUELO", Nombre = Textos.Hito13_Titulo, Descripcion = Textos.Hito13_Descripcion, Imagen = "espada.png", ColorFondo = Color.MediumTurquoise };
            Hito H14 = new Hito() { Id = 14, NombreDato = "H14_GANAR_100_DUELOS", Nombre = Textos.Hito14_Titulo, Descripcion = Textos.Hito14_Descripcion, Imagen = "espada.png", ColorFondo = Color.MediumTurquoise };

            //TIPO HITOS RETOS JUGAR RETOS
            Hito H15 = new Hito() { Id = 15, NombreDato = "H15_JUGAR_100_RETOS", Nombre = Textos.Hito15_Titulo, Descripcion = Textos.Hito15_Descripcion, Imagen = "reloj_pared.png", ColorFondo = Color.LightPink };
            Hito H16 = new Hito() { Id = 16, NombreDato = "H16_JUGAR_1000_RETOS", Nombre = Textos.Hito16_Titulo, Descripcion = Textos.Hito16_Descripcion, Imagen = "reloj_pared.png", ColorFondo = Color.LightPink };
            Hito H17 = new Hito() { Id = 17, NombreDato = "H17_JUGAR_10000_RETOS", Nombre = Textos.Hito17_Titulo, Descripcion = Textos.Hito17_Descripcion, Imagen = "reloj_pared.png", ColorFondo = Color.LightPink };

            //TIPO HITOS RETOS JUGAR DUELO
            Hito H18 = new Hito() { Id = 18, NombreDato = "H18_JUGAR_50_DUELOS", Nombre = Textos.Hito18_Titulo, Descripcion = Textos.Hito18_Descripcion, Imagen = "espada.png", ColorFondo = Color.CornflowerBlue };
            Hito H19 = new Hito() { Id = 19, NombreDato = "H19_JUGAR_300_DUELOS", Nombre = Textos.Hito19_Titulo, Descripcion = Textos.Hito19_Descripcion, Imagen = "espada.png", ColorFondo = Color.CornflowerBlue };
            Hito H20 = new Hito() { Id = 20, NombreDato = "H20_JUGAR_2000_DUELOS", Nombre = Textos.Hito20_Titulo, Descripcion = Textos.Hito20_Descripcion, Imagen = "espada.png", ColorFondo = Color.CornflowerBlue };

            // A new list replaces the old one, so calling this method again does not create
            // duplicate entries.
            ListaHitos = new List<Hito>();

            ListaHitos.Add(H01);
			ListaHitos.Add(H02);
			ListaHitos.Add(H03);

            ListaHitos.Add(H04);
            ListaHitos.Add(H05);

            ListaHitos.Add(H06);
            ListaHitos.Add(H07);

            ListaHitos.Add(H08);
            ListaHitos.Add(H09);

            ListaHitos.Add(H10);
            ListaHitos.Add(H11);
            ListaHitos.Add(H12);

            ListaHitos.Add(H13);
            ListaHitos.Add(H14);

            ListaHitos.Add(H15);
            ListaHitos.Add(H16);
            ListaHitos.Add(H17);

            ListaHitos.Add(H18);
            ListaHitos.Add(H19);
            ListaHitos.Add(H20);
        }

		/// <summary>
		/// Scales each base volume by the user setting. For example, SonidoVolumen 0.5 gives 0.3,
		/// 0.45 and 0.5. Any call that changes SonidoVolumen needs to be followed by this method
		/// before the new level is heard.
		/// </summary>
		public void ActualizarVolumenes()
		{
			playerTirarPiedras.Volume = 0.6 * config.SonidoVolumen;
			playerResuelto2a.Volume = 0.9 * config.SonidoVolumen;
			playerResuelto1a.Volume = 1 * config.SonidoVolumen;
		}
        
        /// <summary>
        /// Entry point for loading. It must run before every other settings method because it is
        /// the only place that assigns the settings list.
        /// </summary>
        public void RecuperarSettings()
        {
            List<Settings> lsettings = App.DAUtil_Settings.GetAllSettings();

            // Both branches end in ActualizarSettings. When the table is empty, the list starts
            // empty and every value below is inserted with its default.
            if (lsettings.Count == 0)
            {
                settings = new List<Settings>();
                ActualizarSettings();
            }
            else
            {
                settings = lsettings;
                ActualizarSettings();
            }

			ActualizarVolumenes();

		}

		/// <summary>
		/// Copies each stored value into config. Each RecuperarDato* call inserts the key with its
		/// default if it is missing, so after this method every key read here exists both in the
		/// database and in settings. ActualizarRecords relies on that.
		/// </summary>
		public void ActualizarSettings()
        {
			// Reads the stored count (inserting 0 on a first run), adds 1 and writes it back. On a
			// first launch the row is inserted as 0 and then edited to 1. The count goes up on
			// every call to this method, not only once per process.
			config.VecesIniciadaApp = ActualizarDatoInt("VecesIniciadaApp", RecuperarDatoInt("VecesIniciadaApp", 0) + 1);

			// Players are numbered 1 to 4, and JugadorNum(i) is used with exactly that range
			// throughout this class. The dates go through RecuperarDatoString, which turns '.'
			// into '/' because the key contains "Fecha", so a value saved as "05.03.2021" still
			// parses.
			for (int i = 1; i < 5; i++)
			{
				// Dates are stored as "dd/MM/yyyy" text, written and parsed with the invariant
				// culture. The default is DateTime.MinValue, written as "01/01/0001".
				config.JugadorNum(i).FechaIniRacha = DateTime.ParseExact(RecuperarDatoString("FechaIniRacha_J" + i.ToString(), 0, DateTime.MinValue.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
				config.JugadorNum(i).FechaFinRacha = DateTime.ParseExact(RecuperarDatoString("FechaFinRacha_J" + i.ToString(), 0, DateTime.MinValue.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
				config.JugadorNum(i).DiasJugadaApp = RecuperarDatoInt("DiasJugadaApp_J" + i.ToString(), 0);
				config.JugadorNum(i).RecordRacha = RecuperarDatoInt("RecordRacha_J" + i.ToString(), 0);
				config.JugadorNum(i).RetosJugados = RecuperarDatoInt("RetosJugados_J" + i.ToString(), 0);
				config.JugadorNum(i).DuelosJugados = RecuperarDatoInt("DuelosJugados_J" + i.ToString(), 0);
				config.JugadorNum(i).DuelosGanados = RecuperarDatoInt("DuelosGanados_J" + i.ToString(), 0);
			}

			// The default here is the current date, so on the first run the installation date
			// becomes the day this method runs, and that stored value is kept afterwards.
			config.FechaInstalacionApp = DateTime.ParseExact(RecuperarDatoString("FechaInstalacionApp", 0, DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The previous value is read before the write below replaces it. This leaves
            // config.FechaUltimaUtilizacionApp holding the date of the previous use, while the
            // stored row holds today's date.
            string stemp = RecuperarDatoString("FechaUltimaUtilizacionApp", 0, DateTime.MinValue.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
            stemp = stemp.Replace(".", "/");
            config.FechaUltimaUtilizacionApp = DateTime.ParseExact(stemp, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            ActualizarDatoString("FechaUltimaUtilizacionApp", 0, DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));

			// Default names are "Jugador1" to "Jugador4". The player number goes in IValor, and
			// the name is read back from SValor.
			config.Jugador1.Nombre = RecuperarDatoString("NombreJugador1", 1, "Jugador1");
			config.Jugador2.Nombre = RecuperarDatoString("NombreJugador2", 2, "Jugador2");
			config.Jugador3.Nombre = RecuperarDatoString("NombreJugador3", 3, "Jugador3");
			config.Jugador4.Nombre = RecuperarDatoString("NombreJugador4", 4, "Jugador4");

			// Default colour indexes are 1 to 4, one for each player.
			config.Jugador1.iColor = RecuperarDatoInt("ColorJugador1", 1);
			config.Jugador2.iColor = RecuperarDatoInt("ColorJugador2", 2);
			config.Jugador3.iColor = RecuperarDatoInt("ColorJugador3", 3);
			config.Jugador4.iColor = RecuperarDatoInt("ColorJugador4", 4);

			// Reading these keys with a default of 0 creates the rows that ActualizarRecords later
			// compares against.
			config.Jugador1.RecordSurviveTotal = RecuperarDatoInt("RecordSurviveTotalJugador1", 0);
            config.Jugador2.RecordSurviveTotal = RecuperarDatoInt("RecordSurviveTotalJugador2", 0);
            config.Jugador3.RecordSurviveTotal = RecuperarDatoInt("RecordSurviveTotalJugador3", 0);
            config.Jugador4.RecordSurviveTotal = RecuperarDatoInt("RecordSurviveTotalJugador4", 0);

            config.Jugador1.RecordSurviveEncima = RecuperarDatoInt("RecordSurviveEncimaJugador1", 0);
            config.Jugador2.RecordSurviveEncima = RecuperarDatoInt("RecordSurviveEncimaJugador2", 0);
            config.Jugador3.RecordSurviveEncima = RecuperarDatoInt("RecordSurviveEncimaJugador3", 0);
            config.Jugador4.RecordSurviveEncima = RecuperarDatoInt("RecordSurviveEncimaJugador4", 0);

            config.Jugador1.RecordSurviveDebajo = RecuperarDatoInt("RecordSurviveDebajoJugador1", 0);
            config.Jugador2.RecordSurviveDebajo = RecuperarDatoInt("RecordSurviveDebajoJugador2", 0);
            config.Jugador3.RecordSurviveDebajo = RecuperarDatoInt("RecordSurviveDebajoJugador3", 0);
            config.Jugador4.RecordSurviveDebajo = RecuperarDatoInt("RecordSurviveDebajoJugador4", 0);

            for (int i = 1; i < 5; i++)
            {
                config.JugadorNum(i).RecordSurviveDobleCarta = RecuperarDatoInt("RecordSurviveDobleCarta_J" + i.ToString(), 0);
                config.JugadorNum(i).RecordSurviveIncrementoDebajo = RecuperarDatoInt("RecordSurviveIncrementoDebajo_J" + i.ToString(), 0);
                config.JugadorNum(i).RecordSurviveIncrementoTotal = RecuperarDatoInt("RecordSurviveIncrementoTotal_J" + i.ToString(), 0);
            }

            // Defaults used on first run: one player, sound on, volume 1, game type 1 and 20 duel
            // pairs.
            config.NumJugadores = RecuperarDatoInt("Set_NumJugadores", 1);
            config.SonidoActivado = RecuperarDatoBool("Set_SonidoActivado", true);
			config.SonidoVolumen = RecuperarDatoDouble("Set_SonidoVolumen", 1);
            config.TipoJuego = RecuperarDatoInt("Set_TipoJuego", 1);
            config.NumParejasDuelo = RecuperarDatoInt("Set_NumParejasDuelo", 20);
            config.IdiomaRecursos = RecuperarDatoString("Set_IdiomaRecursos", 0, "");

            // Both calls read the settings list that has just been filled, so they must come after
            // RecuperarSettings has assigned it.
            RecuperarHitos();
            RecuperarTesoro();

			// Runs after SonidoVolumen has been read, so the players pick up the stored level.
			ActualizarVolumenes();

		}

        /// <summary>
        /// Restores each player's achievements from rows named NombreDato + "_J" + player. Unlike
        /// the other readers, it never inserts a missing row: a missing row simply means the
        /// achievement was not earned.
        /// </summary>
        public void RecuperarHitos()
        {
            foreach (var hito in ListaHitos)
            {
                for (int i = 1; i < 5; i++)
                {
                    
                    Settings sett = settings.Where(x => x.Dato == hito.NombreDato + "_J" + i.ToString()).FirstOrDefault();

                    if(sett != null)
                    {
                        // The '.' to '/' conversion changes only the in-memory row object. The
                        // database keeps the stored text until that row is written again.
                        sett.SValor = sett.SValor.Replace(".", "/");
                        // Only the first 10 characters are parsed, so any text after a
                        // "dd/MM/yyyy" date is ignored. A value shorter than 10 characters makes
                        // Substring throw.
                        DateTime fechaConseguido = DateTime.ParseExact(sett.SValor.Substring(0, 10), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        config.JugadorNum(i).AsignarHitoRecuperado(hito.Id, i, fechaConseguido);
                    }

                }
            }
        }

        /// <summary>
        /// Loads each player's six treasure counters. Missing keys are inserted with 0.
        /// </summary>
        public void RecuperarTesoro()
        {
			for (int i = 1; i < 5; i++)
			{
				config.JugadorNum(i).Monedas = RecuperarDatoInt("Monedas_J" + i.ToString(), 0);
				config.JugadorNum(i).Joyas1 = RecuperarDatoInt("Joyas1_J" + i.ToString(), 0);
				config.JugadorNum(i).Joyas2 = RecuperarDatoInt("Joyas2_J" + i.ToString(), 0);
				config.JugadorNum(i).Joyas3 = RecuperarDatoInt("Joyas3_J" + i.ToString(), 0);
				config.JugadorNum(i).Lingotes = RecuperarDatoInt("Lingotes_J" + i.ToString(), 0);
				config.JugadorNum(i).Diamantes = RecuperarDatoInt("Diamantes_J" + i.ToString(), 0);
			}
        }

        /// <summary>
        /// Finds the row by exact name. On a miss it saves a new row built from the default values,
        /// parses that default, and adds the row to the list. On a hit it parses the stored SValor.
        /// </summary>
        private DateTime RecuperarDatoDateTime(string nombreDato, int iValorIni, string sValorIni)
        {
            DateTime ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            // Only the default string gets the '.' to '/' conversion. A stored value with dots
            // reaches ParseExact unchanged.
            sValorIni = sValorIni.Replace(".", "/");

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = iValorIni, SValor = sValorIni };
                App.DAUtil_Settings.SaveSettings(set);
                ret = DateTime.ParseExact(set.SValor, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                settings.Add(set);
            }
            else
            {
                ret = DateTime.ParseExact(set.SValor, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }

            return ret;
        }

        /// <summary>
        /// Upsert for a date kept as "dd/MM/yyyy" text. It edits the existing row or saves a new
        /// one, then returns the parsed date. ActualizarHitos uses it to store achievement dates.
        /// </summary>
        private DateTime ActualizarDatoDateTime(string nombreDato, int iValor, string sValor)
        {
            DateTime ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            sValor = sValor.Replace(".", "/");

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = iValor, SValor = sValor };
                // The row is saved before it is parsed, so text that is not "dd/MM/yyyy" is
                // already stored when ParseExact throws FormatException.
                App.DAUtil_Settings.SaveSettings(set);
                ret = DateTime.ParseExact(set.SValor, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                settings.Add(set);
            }
            else
            {
                set.IValor = iValor;
                set.SValor = sValor;
                App.DAUtil_Settings.EditSettings(set);
                ret = DateTime.ParseExact(set.SValor, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }

            return ret;
        }

        /// <summary>
        /// Returns the stored IValor. If the key is missing, it first saves and caches a row
        /// holding iValorIni, and a later read then returns that value without another insert.
        /// SValor is never consulted when reading.
        /// </summary>
        private int RecuperarDatoInt(string nombreDato, int iValorIni)
        {
            int ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                // SValor mirrors the number as text, so the row also reads sensibly as a string.
                set = new Settings() { Dato = nombreDato, IValor = iValorIni, SValor = iValorIni.ToString() };
                App.DAUtil_Settings.SaveSettings(set);
                ret = set.IValor;
                settings.Add(set);
            }
            else
            {
                ret = set.IValor;
            }

            return ret;
        }

        /// <summary>
        /// Upsert for an integer. It sets both IValor and its text form in SValor, and edits the
        /// existing row rather than adding a second one, so each key stays unique in both the list
        /// and the table.
        /// </summary>
        private int ActualizarDatoInt(string nombreDato, int iValor)
        {
            int ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = iValor, SValor = iValor.ToString() };
                App.DAUtil_Settings.SaveSettings(set);
                ret = set.IValor;
                settings.Add(set);
            }
            else
            {
                set.IValor = iValor;
                set.SValor = iValor.ToString();
                App.DAUtil_Settings.EditSettings(set);
                ret = set.IValor;
            }

            return ret;
        }

        /// <summary>
        /// Booleans live in SValor as "True" or "False", which is what Boolean.ToString writes.
        /// IValor is set to -1 because it is unused for this kind of row.
        /// </summary>
        private Boolean RecuperarDatoBool(string nombreDato, Boolean bValorIni)
        {
            Boolean ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = -1, SValor = bValorIni.ToString() };
                App.DAUtil_Settings.SaveSettings(set);
                // An ordinal, case-sensitive comparison with "True": any other text, including
                // "true", reads as false.
                ret = (Boolean.TrueString == set.SValor);
                settings.Add(set);

            }
            else
            {
                ret = (Boolean.TrueString == set.SValor);
            }

            return ret;
        }

        /// <summary>
        /// Upsert for a boolean. Like the reader, it writes the value's ToString form and -1 in
        /// IValor, and returns the value read back from SValor.
        /// </summary>
        private Boolean ActualizarDatoBool(string nombreDato, Boolean bValor)
        {
            Boolean ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = -1, SValor = bValor.ToString() };
                App.DAUtil_Settings.SaveSettings(set);
                ret = (Boolean.TrueString == set.SValor);
                settings.Add(set);

            }
            else
            {
                set.IValor = -1;
                set.SValor = bValor.ToString();
                App.DAUtil_Settings.EditSettings(set);
                ret = (Boolean.TrueString == set.SValor);
            }

            return ret;
        }

		/// <summary>
		/// The double is written and read with the invariant culture, so the value stays the same
		/// when the culture changes. A comma, as written before under a comma-decimal culture, is
		/// read as the decimal point.
		/// </summary>
		private double RecuperarDatoDouble(string nombreDato, double dValor)
		{
			double ret;
			Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

			if (set == null)
			{
				set = new Settings() { Dato = nombreDato, IValor = -1, SValor = dValor.ToString(System.Globalization.CultureInfo.InvariantCulture) };
				App.DAUtil_Settings.SaveSettings(set);
				ret = dValor;
				settings.Add(set);

			}
			else
			{
                // The comma is replaced before parsing, so both "0,75" and "0.75" read as 0.75.
                ret = Convert.ToDouble(set.SValor.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
			}

			return ret;
		}

		/// <summary>
		/// Upsert for a double. It always writes invariant text such as "0.75" and returns the
		/// value it was given rather than reparsing it.
		/// </summary>
		private double ActualizarDatoDouble(string nombreDato, double dValor)
		{
			double ret;
			Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

			if (set == null)
			{
				set = new Settings() { Dato = nombreDato, IValor = -1, SValor = dValor.ToString(System.Globalization.CultureInfo.InvariantCulture) };
				App.DAUtil_Settings.SaveSettings(set);
				ret = dValor;
				settings.Add(set);

			}
			else
			{
				set.IValor = -1;
				set.SValor = dValor.ToString(System.Globalization.CultureInfo.InvariantCulture);
				App.DAUtil_Settings.EditSettings(set);
				ret = dValor;
			}

			return ret;
		}

		/// <summary>
		/// Returns SValor, inserting sValorIni together with iValorIni when the key is missing.
		/// IValor is not returned, but it is stored with the new row.
		/// </summary>
		private string RecuperarDatoString(string nombreDato, int iValorIni, string sValorIni)
        {
            string ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = iValorIni, SValor = sValorIni };
                App.DAUtil_Settings.SaveSettings(set);
                ret = set.SValor;
                settings.Add(set);
            }
            else
            {
                ret = set.SValor;
            }

            // Applies to any key whose name contains "Fecha", and to the default as well as a
            // stored value. "05.03.2021" becomes "05/03/2021". The conversion is done on the
            // returned copy only; the stored text is not changed.
            if (nombreDato.Contains("Fecha"))
            {
                ret = ret.Replace('.', '/');
            }


            return ret;
        }

        /// <summary>
        /// Upsert for text. It stores sValor exactly as given, with no '.' to '/' conversion; that
        /// conversion happens only when RecuperarDatoString reads the value.
        /// </summary>
        private string ActualizarDatoString(string nombreDato, int iValor, string sValor)
        {
            string ret;
            Settings set = settings.Where(x => x.Dato == nombreDato).FirstOrDefault();

            if (set == null)
            {
                set = new Settings() { Dato = nombreDato, IValor = iValor, SValor = sValor };
                App.DAUtil_Settings.SaveSettings(set);
                ret = set.SValor;
                settings.Add(set);
            }
            else
            {
                set.IValor = iValor;
                set.SValor = sValor;
                App.DAUtil_Settings.EditSettings(set);
                ret = set.SValor;
            }


            return ret;
        }

        /// <summary>
        /// Writes a record only when the in-memory value is higher than the stored IValor, so
        /// stored records never go down through this method. ActualizarConfig, by contrast, writes
        /// them unconditionally.
        /// </summary>
        public void ActualizarRecords()
        {
            // Assumes each record row already exists, as created by ActualizarSettings. If
            // FirstOrDefault returns null, accessing IValor throws NullReferenceException.
            if (config.Jugador1.RecordSurviveTotal > settings.Where(x => x.Dato == "RecordSurviveTotalJugador1").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveTotalJugador1", config.Jugador1.RecordSurviveTotal);}
            if (config.Jugador2.RecordSurviveTotal > settings.Where(x => x.Dato == "RecordSurviveTotalJugador2").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveTotalJugador2", config.Jugador2.RecordSurviveTotal);}
            if (config.Jugador3.RecordSurviveTotal > settings.Where(x => x.Dato == "RecordSurviveTotalJugador3").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveTotalJugador3", config.Jugador3.RecordSurviveTotal);}
            if (config.Jugador4.RecordSurviveTotal > settings.Where(x => x.Dato == "RecordSurviveTotalJugador4").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveTotalJugador4", config.Jugador4.RecordSurviveTotal);}

            if (config.Jugador1.RecordSurviveEncima > settings.Where(x => x.Dato == "RecordSurviveEncimaJugador1").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveEncimaJugador1", config.Jugador1.RecordSurviveEncima);}
            if (config.Jugador2.RecordSurviveEncima > settings.Where(x => x.Dato == "RecordSurviveEncimaJugador2").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveEncimaJugador2", config.Jugador2.RecordSurviveEncima);}
            if (config.Jugador3.RecordSurviveEncima > settings.Where(x => x.Dato == "RecordSurviveEncimaJugador3").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveEncimaJugador3", config.Jugador3.RecordSurviveEncima);}
            if (config.Jugador4.RecordSurviveEncima > settings.Where(x => x.Dato == "RecordSurviveEncimaJugador4").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveEncimaJugador4", config.Jugador4.RecordSurviveEncima);}

            if (config.Jugador1.RecordSurviveDebajo > settings.Where(x => x.Dato == "RecordSurviveDebajoJugador1").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveDebajoJugador1", config.Jugador1.RecordSurviveDebajo);}
            if (config.Jugador2.RecordSurviveDebajo > settings.Where(x => x.Dato == "RecordSurviveDebajoJugador2").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveDebajoJugador2", config.Jugador2.RecordSurviveDebajo);}
            if (config.Jugador3.RecordSurviveDebajo > settings.Where(x => x.Dato == "RecordSurviveDebajoJugador3").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveDebajoJugador3", config.Jugador3.RecordSurviveDebajo);}
            if (config.Jugador4.RecordSurviveDebajo > settings.Where(x => x.Dato == "RecordSurviveDebajoJugador4").FirstOrDefault().IValor)
                {ActualizarDatoInt("RecordSurviveDebajoJugador4", config.Jugador4.RecordSurviveDebajo);}

            // The newer modes use the "_J" key style and are checked in a loop over players 1 to
            // 4, using the same rule.
            for (int i = 1; i < 5; i++)
            {
                if (config.JugadorNum(i).RecordSurviveDobleCarta > settings.Where(x => x.Dato == "RecordSurviveDobleCarta_J" + i.ToString()).FirstOrDefault().IValor)
                    {ActualizarDatoInt("RecordSurviveDobleCarta_J" + i.ToString(), config.JugadorNum(i).RecordSurviveDobleCarta);}
                if (config.JugadorNum(i).RecordSurviveIncrementoDebajo > settings.Where(x => x.Dato == "RecordSurviveIncrementoDebajo_J" + i.ToString()).FirstOrDefault().IValor)
                    {ActualizarDatoInt("RecordSurviveIncrementoDebajo_J" + i.ToString(), config.JugadorNum(i).RecordSurviveIncrementoDebajo);}
                if (config.JugadorNum(i).RecordSurviveIncrementoTotal > settings.Where(x => x.Dato == "RecordSurviveIncrementoTotal_J" + i.ToString()).FirstOrDefault().IValor)
                    {ActualizarDatoInt("RecordSurviveIncrementoTotal_J" + i.ToString(), config.JugadorNum(i).RecordSurviveIncrementoTotal);}
            }
        }

        /// <summary>
        /// Updates the local copies of four tables (Debajo, Total, Encima and Monedas) with the
        /// current player's values, so the display can change without a new download. The
        /// DobleCarta and Incremento tables are not touched here.
        /// </summary>
        public void ActualizarLeaderboardsJugActual()
        {
            EntryPipe entry;

            if (TablaRecordsDebajo != null)
            {
                // Entries are matched by exact, case-sensitive name. A player whose name changed
                // gets a new entry instead of updating the old one.
                entry = TablaRecordsDebajo.lEntryPipe.Where(x => x.name.Equals(config.JugadorActual.Nombre)).FirstOrDefault();
                if (entry != null)
                {
                    entry.score = config.JugadorActual.RecordSurviveDebajo;
                }
                else
                {
                    // The position is computed from the count before the entry is added. For
                    // example, with 9 entries the new one gets position 10. The sort below does
                    // not renumber positions.
                    TablaRecordsDebajo.lEntryPipe.Add(new EntryPipe() { date = DateTime.Now, name = config.JugadorActual.Nombre, score = config.JugadorActual.RecordSurviveDebajo, seconds = 0, position = TablaRecordsDebajo.lEntryPipe.Count + 1, text = "" });
                }
                // Sorts by score, highest first. OrderByDescending is stable, so tied entries keep
                // their previous relative order. The result is a new list assigned back to the
                // table.
                TablaRecordsDebajo.lEntryPipe = TablaRecordsDebajo.lEntryPipe.OrderByDescending(x => x.score).ToList();
            }

            if (TablaRecordsTotal != null)
            {
                entry = TablaRecordsTotal.lEntryPipe.Where(x => x.name.Equals(config.JugadorActual.Nombre)).FirstOrDefault();
                if (entry != null)
                {
                    entry.score = config.JugadorActual.RecordSurviveTotal;
                }
                else
                {
                    TablaRecordsTotal.lEntryPipe.Add(new EntryPipe() { date = DateTime.Now, name = config.JugadorActual.Nombre, score = config.JugadorActual.RecordSurviveTotal, seconds = 0, position = TablaRecordsTotal.lEntryPipe.Count + 1, text = "" });
                }

                TablaRecordsTotal.lEntryPipe = TablaRecordsTotal.lEntryPipe.OrderByDescending(x => x.score).ToList();
            }

            if (TablaRecordsEncima != null)
            {
                entry = TablaRecordsEncima.lEntryPipe.Where(x => x.name.Equals(config.JugadorActual.Nombre)).FirstOrDefault();
                if (entry != null)
                {
                    entry.score = config.JugadorActual.RecordSurviveEncima;
                }
                else
                {
                    TablaRecordsEncima.lEntryPipe.Add(new EntryPipe() { date = DateTime.Now, name = config.JugadorActual.Nombre, score = config.JugadorActual.RecordSurviveEncima, seconds = 0, position = TablaRecordsEncima.lEntryPipe.Count + 1, text = "" });
                }
                TablaRecordsEncima.lEntryPipe = TablaRecordsEncima.lEntryPipe.OrderByDescending(x => x.score).ToList();
            }


            // The coin table uses the player's current Monedas as the score, not a best value.
            if (TablaRecordsMonedas!= null)
            {
                entry = TablaRecordsMonedas.lEntryPipe.Where(x => x.name.Equals(config.JugadorActual.Nombre)).FirstOrDefault();
                if (entry != null)
                {
                    entry.score = config.JugadorActual.Monedas;
                }
                else
                {
                    TablaRecordsMonedas.lEntryPipe.Add(new EntryPipe() { date = DateTime.Now, name = config.JugadorActual.Nombre, score = config.JugadorActual.Monedas, seconds = 0, position = TablaRecordsMonedas.lEntryPipe.Count + 1, text = "" });
                }
                TablaRecordsMonedas.lEntryPipe = TablaRecordsMonedas.lEntryPipe.OrderByDescending(x => x.score).ToList();
            }
        }



        /// <summary>
        /// Chooses the leaderboard from config.TipoJuego: 1 Encima (board 2), 2 Debajo (0), 3 Total
        /// (1), 4 DobleCarta (4), 5 IncrementoTotal (5), 6 IncrementoDebajo (6). Any other value
        /// uploads nothing. For every listed mode the coin total is also uploaded to board 3.
        /// </summary>
        public async Task SubirRecord()
        {
            if (config.TipoJuego == 2)
            {
                Records rec = new Records(0); //Debajo
                // RecordSuperado compares the record against the cached table. Only when it
                // returns true is the record uploaded and then that one table reloaded, so the
                // cache reflects the new entry.
                if (rec.RecordSuperado(TablaRecordsDebajo, config.JugadorActual, config.JugadorActual.RecordSurviveDebajo))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveDebajo, 0, 0);
                    await GetLeaderboardPipe_Debajo();
                }

                // The coin upload is not gated by a comparison, and the cached Monedas table is
                // not reloaded afterwards.
                await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
            }

            if (config.TipoJuego == 3)
            {
                Records rec = new Records(1); // Total

                if (rec.RecordSuperado(TablaRecordsTotal, config.JugadorActual, config.JugadorActual.RecordSurviveTotal))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveTotal, 0, 1);
                    await GetLeaderboardPipe_Total();
                }

                await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
            }

            if (config.TipoJuego == 1)
            {
                Records rec = new Records(2); //Encima

                if (rec.RecordSuperado(TablaRecordsEncima, config.JugadorActual, config.JugadorActual.RecordSurviveEncima))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveEncima, 0, 2);
                    await GetLeaderboardPipe_Encima();
                }

                await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
            }

			if (config.TipoJuego == 4)
			{
				Records rec = new Records(4); //DobleCarta

                if (rec.RecordSuperado(TablaRecordsDobleCarta, config.JugadorActual, config.JugadorActual.RecordSurviveDobleCarta))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveDobleCarta, 0, 4);
                    await GetLeaderboardPipe_DobleCarta();
                }

				await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
			}

			if (config.TipoJuego == 6)
			{
				Records rec = new Records(6); //IncrementoDebajo

                if (rec.RecordSuperado(TablaRecordsIncrementoDebajo, config.JugadorActual, config.JugadorActual.RecordSurviveIncrementoDebajo))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveIncrementoDebajo, 0, 6);
					await GetLeaderboardPipe_IncrementoDebajo();
				}

				await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
			}

			if (config.TipoJuego == 5)
			{
				Records rec = new Records(5); //IncrementoTotal

                if (rec.RecordSuperado(TablaRecordsIncrementoTotal, config.JugadorActual, config.JugadorActual.RecordSurviveIncrementoTotal))
                {
                    await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.RecordSurviveIncrementoTotal, 0, 5);
					await GetLeaderboardPipe_IncrementoTotal();
				}

				await rec.AddRecord(config.JugadorActual.Nombre, config.JugadorActual.Monedas, 0, 3);
			}

		}

		/// <summary>
		/// Passes the current player to AddAllRecords. Its result is not awaited or checked here.
		/// </summary>
		public void SubirTodosLosRecords()
		{
			Records rec = new Records(2); //Encima
			rec.AddAllRecords(config.JugadorActual);
		}

        /// <summary>
        /// Writes each earned achievement's date as "dd/MM/yyyy" under its key. The player suffix
        /// comes from hitoConseguido.numJugador, not from the loop counter. Players whose
        /// HitosConseguidos is null are skipped.
        /// </summary>
        public void ActualizarHitos()
        {
            for (int i = 1; i < 5; i++)
            {
                if (config.JugadorNum(i).HitosConseguidos != null)
                {
                    foreach (HitoConseguido hitoConseguido in config.JugadorNum(i).HitosConseguidos)
                    {
                        // DameHito returns null for an IdHito not in ListaHitos, and then
                        // NombreDato throws. Every IdHito must therefore be one of the ids from 1
                        // to 20.
                        ActualizarDatoDateTime(DameHito(hitoConseguido.IdHito).NombreDato + "_J" + hitoConseguido.numJugador.ToString(), 0, hitoConseguido.Fecha.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the achievement rows from the database and from the in-memory settings list, so
        /// a later Actualizar call inserts the row again.
        /// </summary>
        public void EliminarHitos()
        {
            foreach(Hito hito in ListaHitos)
            {
                for (int numJugador = 1; numJugador < 5; numJugador++)
                {
                    Settings sett = settings.Where(x => x.Dato == hito.NombreDato + "_J" + numJugador.ToString()).FirstOrDefault();

                    if (sett != null)
                    {
                        App.DAUtil_Settings.DeleteSettings(sett);
                        // Removing from settings is allowed here because the loop walks
                        // ListaHitos, not the settings list.
                        settings.Remove(sett);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the version with no arguments, but for one player's suffix only. It finds rows
        /// only for numbers that were actually used in keys.
        /// </summary>
        public void EliminarHitos(int numJugador)
        {
            foreach (Hito hito in ListaHitos)
            {
                Settings sett = settings.Where(x => x.Dato == hito.NombreDato + "_J" + numJugador.ToString()).FirstOrDefault();

                if (sett != null)
                {
                    App.DAUtil_Settings.DeleteSettings(sett);
                    settings.Remove(sett);
                }
            }
        }

        /// <summary>
        /// Writes all six treasure counters for each of the four players, inserting or editing each
        /// row.
        /// </summary>
        public void ActualizarTesoro()
        {
            for (int i = 1; i < 5; i++)
            {
                ActualizarDatoInt("Monedas_J" + i.ToString(), config.JugadorNum(i).Monedas);
                ActualizarDatoInt("Joyas1_J" + i.ToString(), config.JugadorNum(i).Joyas1);
                ActualizarDatoInt("Joyas2_J" + i.ToString(), config.JugadorNum(i).Joyas2);
                ActualizarDatoInt("Joyas3_J" + i.ToString(), config.JugadorNum(i).Joyas3);
                ActualizarDatoInt("Lingotes_J" + i.ToString(), config.JugadorNum(i).Lingotes);
                ActualizarDatoInt("Diamantes_J" + i.ToString(), config.JugadorNum(i).Diamantes);
            }
        }

        /// <summary>
        /// Saves the streak dates in the same invariant "dd/MM/yyyy" format that ActualizarSettings
        /// parses, along with the streak and game counters.
        /// </summary>
        public void ActualizarRachas()
        {
            for (int i = 1; i < 5; i++)
            {
                ActualizarDatoString("FechaIniRacha_J" + i.ToString(), 0, config.JugadorNum(i).FechaIniRacha.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                ActualizarDatoString("FechaFinRacha_J" + i.ToString(), 0, config.JugadorNum(i).FechaFinRacha.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                ActualizarDatoInt("DiasJugadaApp_J" + i.ToString(), config.JugadorNum(i).DiasJugadaApp);
                ActualizarDatoInt("RecordRacha_J" + i.ToString(), config.JugadorNum(i).RecordRacha);
                ActualizarDatoInt("RetosJugados_J" + i.ToString(), config.JugadorNum(i).RetosJugados);
                ActualizarDatoInt("DuelosJugados_J" + i.ToString(), config.JugadorNum(i).DuelosJugados);
                ActualizarDatoInt("DuelosGanados_J" + i.ToString(), config.JugadorNum(i).DuelosGanados);
            }
         }


        /// <summary>
        /// Linear search by Id that returns null when no achievement matches.
        /// </summary>
        private Hito DameHito(int idHito)
        {
            return ListaHitos.Where(x => x.Id.Equals(idHito)).FirstOrDefault();
        }



        /// <summary>
        /// Saves game settings, names, colours, all records and streak data. Unlike
        /// ActualizarRecords, the records are written as they are, so a lower in-memory value
        /// replaces the stored one.
        /// </summary>
        public void ActualizarConfig()
        {
            ActualizarDatoInt("Set_NumJugadores", config.NumJugadores);
            ActualizarDatoBool("Set_SonidoActivado", config.SonidoActivado);
            ActualizarDatoDouble("Set_SonidoVolumen", config.SonidoVolumen);
            ActualizarDatoInt("Set_TipoJuego", config.TipoJuego);
            ActualizarDatoInt("Set_NumParejasDuelo", config.NumParejasDuelo);
            ActualizarDatoString("Set_IdiomaRecursos", 0, config.IdiomaRecursos);

			// Applies the just-saved SonidoVolumen to the players immediately.
			ActualizarVolumenes();

			ActualizarDatoString("NombreJugador1", 1, config.Jugador1.Nombre);
            ActualizarDatoString("NombreJugador2", 2, config.Jugador2.Nombre);
            ActualizarDatoString("NombreJugador3", 3, config.Jugador3.Nombre);
            ActualizarDatoString("NombreJugador4", 4, config.Jugador4.Nombre);
            ActualizarDatoInt("ColorJugador1", config.Jugador1.iColor);
			ActualizarDatoInt("ColorJugador2", config.Jugador2.iColor);
			ActualizarDatoInt("ColorJugador3", config.Jugador3.iColor);
			ActualizarDatoInt("ColorJugador4", config.Jugador4.iColor);


			ActualizarDatoInt("RecordSurviveTotalJugador1", config.Jugador1.RecordSurviveTotal);
            ActualizarDatoInt("RecordSurviveTotalJugador2", config.Jugador2.RecordSurviveTotal);
            ActualizarDatoInt("RecordSurviveTotalJugador3", config.Jugador3.RecordSurviveTotal);
            ActualizarDatoInt("RecordSurviveTotalJugador4", config.Jugador4.RecordSurviveTotal);

            ActualizarDatoInt("RecordSurviveEncimaJugador1", config.Jugador1.RecordSurviveEncima);
            ActualizarDatoInt("RecordSurviveEncimaJugador2", config.Jugador2.RecordSurviveEncima);
            ActualizarDatoInt("RecordSurviveEncimaJugador3", config.Jugador3.RecordSurviveEncima);
            ActualizarDatoInt("RecordSurviveEncimaJugador4", config.Jugador4.RecordSurviveEncima);

            ActualizarDatoInt("RecordSurviveDebajoJugador1", config.Jugador1.RecordSurviveDebajo);
            ActualizarDatoInt("RecordSurviveDebajoJugador2", config.Jugador2.RecordSurviveDebajo);
            ActualizarDatoInt("RecordSurviveDebajoJugador3", config.Jugador3.RecordSurviveDebajo);
            ActualizarDatoInt("RecordSurviveDebajoJugador4", config.Jugador4.RecordSurviveDebajo);

            for (int i = 1; i < 5; i++)
            {
                ActualizarDatoInt("RecordSurviveDobleCarta_J" + i.ToString(), config.JugadorNum(i).RecordSurviveDobleCarta);
                ActualizarDatoInt("RecordSurviveIncrementoDebajo_J" + i.ToString(), config.JugadorNum(i).RecordSurviveIncrementoDebajo);
                ActualizarDatoInt("RecordSurviveIncrementoTotal_J" + i.ToString(), config.JugadorNum(i).RecordSurviveIncrementoTotal);
            }

            // Streak data is written last, through the same path that ActualizarRachas uses on its
            // own.
            ActualizarRachas();
		}
        

        /// <summary>
        /// Each Play method checks config.SonidoActivado first. Volume is controlled separately by
        /// ActualizarVolumenes.
        /// </summary>
        public void playerTirarPiedras_Play()
        {
            if (config.SonidoActivado)
            {
                playerTirarPiedras.Play();
            }
        }

		public void playerResuelto2a_Play()
		{
			if (config.SonidoActivado)
			{
				playerResuelto2a.Play();
			}
		}

		public void playerResuelto1a_Play()
		{
			if (config.SonidoActivado)
			{
				playerResuelto1a.Play();
			}
		}

		/// <summary>
		/// Replaces all seven cached tables, one awaited request after another. If a request
		/// throws, the method stops there, and the tables that follow keep their previous values.
		/// </summary>
		public async Task GetLeaderboardPipe()
        {

            Records rec = new Records(0);

            TablaRecordsDebajo = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(0));
            TablaRecordsTotal = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(1));
            TablaRecordsEncima = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(2));
            TablaRecordsMonedas = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(3));
            TablaRecordsDobleCarta = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(4));
            // Board 6 feeds IncrementoDebajo and board 5 feeds IncrementoTotal, the same pairing
            // that SubirRecord uses.
            TablaRecordsIncrementoDebajo = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(6));
            TablaRecordsIncrementoTotal = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(5));
        }

        /// <summary>
        /// Each of these methods reloads one table, using the same board ids as GetLeaderboardPipe.
        /// SubirRecord calls the matching one after uploading a beaten record.
        /// </summary>
        public async Task GetLeaderboardPipe_Debajo()
        {
            Records rec = new Records(0);
            TablaRecordsDebajo = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(0));
        }

        public async Task GetLeaderboardPipe_Total()
        {
            Records rec = new Records(0);
            TablaRecordsTotal = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(1));
        }

        public async Task GetLeaderboardPipe_Encima()
        {
            Records rec = new Records(0);
            TablaRecordsEncima = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(2));
        }

        public async Task GetLeaderboardPipe_Monedas()
        {
            Records rec = new Records(0);
            TablaRecordsMonedas = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(3));
        }

        public async Task GetLeaderboardPipe_DobleCarta()
        {
            Records rec = new Records(0);
            TablaRecordsDobleCarta = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(4));
        }

        public async Task GetLeaderboardPipe_IncrementoDebajo()
        {
            Records rec = new Records(0);
            TablaRecordsIncrementoDebajo = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(6));
        }

        public async Task GetLeaderboardPipe_IncrementoTotal()
        {
            Records rec = new Records(0);
            TablaRecordsIncrementoTotal = rec.LeaderboardToLeaderboardPipe(await rec.GetLeaderboard(5));
        }


    }
}
