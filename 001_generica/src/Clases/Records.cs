/*
 * Reads and writes seven score tables, numbered 0 to 6, on a leaderboard web service using plain
 * HTTP GET requests. Each table has a private key for writes and deletes and a public key for
 * reads. The instance holds one current table, set by the constructor and by CambiaATabla, which
 * AddRecord also calls. Parameterless reads, GetPipeUsuario and DeleteUsuario(string) use the
 * current table, while overloads taking idTabla look up keys through ClavePrivadaDe or
 * ClavePublicaDe without changing it. JSON replies become Leaderboard objects and then
 * LeaderboardPipe lists of typed EntryPipe items; AddUsuario combines lookups, deletes and writes
 * to register a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Globalization;

namespace generica.Clases
{
    public class Records
    {

        /// <summary>
        /// Key pairs per table: 0 uses DEBAJO, 1 TOTAL, 2 ENCIMA, 3 MONEDAS, 4 DOBLECARTA, 5
        /// INCREMENTO_TOTAL and 6 INCREMENTO_DEBAJO, in the constructor, ClavePrivadaDe,
        /// ClavePublicaDe and CambiaATabla alike.
        /// </summary>
        const string CLAVE_DREAMLO_PRIVADA_DEBAJO = "DREAMLO_PRIVATE_KEY_DEBAJO";
        const string CLAVE_DREAMLO_PUBLICA_DEBAJO = "DREAMLO_PUBLIC_KEY_DEBAJO";


        const string CLAVE_DREAMLO_PRIVADA_TOTAL = "DREAMLO_PRIVATE_KEY_TOTAL";
        const string CLAVE_DREAMLO_PUBLICA_TOTAL = "DREAMLO_PUBLIC_KEY_TOTAL";



        const string CLAVE_DREAMLO_PRIVADA_ENCIMA = "DREAMLO_PRIVATE_KEY_ENCIMA";
        const string CLAVE_DREAMLO_PUBLICA_ENCIMA = "DREAMLO_PUBLIC_KEY_ENCIMA";


        const string CLAVE_DREAMLO_PRIVADA_MONEDAS = "DREAMLO_PRIVATE_KEY_MONEDAS";
        const string CLAVE_DREAMLO_PUBLICA_MONEDAS = "DREAMLO_PUBLIC_KEY_MONEDAS";


        const string CLAVE_DREAMLO_PRIVADA_DOBLECARTA = "DREAMLO_PRIVATE_KEY_DOBLECARTA";
        const string CLAVE_DREAMLO_PUBLICA_DOBLECARTA = "DREAMLO_PUBLIC_KEY_DOBLECARTA";


        const string CLAVE_DREAMLO_PRIVADA_INCREMENTO_TOTAL = "DREAMLO_PRIVATE_KEY_INCREMENTO_TOTAL";
        const string CLAVE_DREAMLO_PUBLICA_INCREMENTO_TOTAL = "DREAMLO_PUBLIC_KEY_INCREMENTO_TOTAL";


        const string CLAVE_DREAMLO_PRIVADA_INCREMENTO_DEBAJO = "DREAMLO_PRIVATE_KEY_INCREMENTO_DEBAJO";
        const string CLAVE_DREAMLO_PUBLICA_INCREMENTO_DEBAJO = "DREAMLO_PUBLIC_KEY_INCREMENTO_DEBAJO";




        /// <summary>
        /// Keys of the current table, read by every method that builds a URL without an idTabla
        /// argument.
        /// </summary>
        string ClavePrivada = CLAVE_DREAMLO_PRIVADA_DEBAJO;
        string ClavePublica = CLAVE_DREAMLO_PUBLICA_DEBAJO;

        /// <summary>
        /// Current table number. It is stored even when it matches no table, and in that case the
        /// keys keep their earlier values.
        /// </summary>
        int IdTabla;




        /// <summary>
        /// Starts on table 0 unless told otherwise. An idTabla outside 0 to 6 is stored as given
        /// but leaves the table 0 keys in place, so Records(9) reads and writes table 0.
        /// </summary>
        public Records( int idTabla=0)
        {

            IdTabla = idTabla;
            ClavePrivada = CLAVE_DREAMLO_PRIVADA_DEBAJO;
            ClavePublica = CLAVE_DREAMLO_PUBLICA_DEBAJO;
            if (IdTabla == 1)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_TOTAL;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_TOTAL;
            }
            if (IdTabla == 2)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_ENCIMA;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_ENCIMA;
            }
            if (IdTabla == 3)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_MONEDAS;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_MONEDAS;
            }
            if (IdTabla == 4)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_DOBLECARTA;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_DOBLECARTA;
            }

            if (IdTabla == 6)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_INCREMENTO_DEBAJO;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_INCREMENTO_DEBAJO;
            }
            if (IdTabla == 5)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_INCREMENTO_TOTAL;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_INCREMENTO_TOTAL;
            }

        }

        /// <summary>
        /// Returns the private key for idTabla without changing any state. A number outside 0 to 6
        /// falls back to the current table's key, so on an instance set to table 2,
        /// ClavePrivadaDe(9) gives the ENCIMA key.
        /// </summary>
        public string ClavePrivadaDe(int idTabla)
        {
            if (idTabla == 0)
            {
                return CLAVE_DREAMLO_PRIVADA_DEBAJO;
            }
            if (idTabla == 1)
            {
                return CLAVE_DREAMLO_PRIVADA_TOTAL;
            }
            if (idTabla == 2)
            {
                return CLAVE_DREAMLO_PRIVADA_ENCIMA;
            }
            if (idTabla == 3)
            {
                return CLAVE_DREAMLO_PRIVADA_MONEDAS;
            }
            if (idTabla == 4)
            {
                return CLAVE_DREAMLO_PRIVADA_DOBLECARTA;
            }
            if (idTabla == 6)
            {
                return CLAVE_DREAMLO_PRIVADA_INCREMENTO_DEBAJO;
            }
            if (idTabla == 5)
            {
                return CLAVE_DREAMLO_PRIVADA_INCREMENTO_TOTAL;
            }
            return ClavePrivada;
        }

        /// <summary>
        /// Same mapping and fallback as ClavePrivadaDe, for public keys.
        /// </summary>
        public string ClavePublicaDe(int idTabla)
        {
            if (idTabla == 0)
            {
                return CLAVE_DREAMLO_PUBLICA_DEBAJO;
            }
            if (idTabla == 1)
            {
                return CLAVE_DREAMLO_PUBLICA_TOTAL;
            }
            if (idTabla == 2)
            {
                return CLAVE_DREAMLO_PUBLICA_ENCIMA;
            }
            if (idTabla == 3)
            {
                return CLAVE_DREAMLO_PUBLICA_MONEDAS;
            }
            if (idTabla == 4)
            {
                return CLAVE_DREAMLO_PUBLICA_DOBLECARTA;
            }
            if (idTabla == 6)
            {
                return CLAVE_DREAMLO_PUBLICA_INCREMENTO_DEBAJO;
            }
            if (idTabla == 5)
            {
                return CLAVE_DREAMLO_PUBLICA_INCREMENTO_TOTAL;
            }
            return ClavePublica;
        }

        /// <summary>
        /// Unlike the constructor, this does not reset the keys first. An unknown number updates
        /// IdTabla but keeps the keys of the previous table. Because AddRecord calls this, each
        /// AddRecord leaves the instance on the table it wrote to.
        /// </summary>
        public void CambiaATabla(int idTabla)
        {
            IdTabla = idTabla;
            if (IdTabla == 0)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_DEBAJO;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_DEBAJO;

            }

            if (IdTabla == 1)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_TOTAL;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_TOTAL;

            }

            if (IdTabla == 2)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_ENCIMA;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_ENCIMA;

            }
            if (IdTabla == 3)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_MONEDAS;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_MONEDAS;

            }

            if (idTabla == 4) // Doble Carta
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_DOBLECARTA;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_DOBLECARTA;

            }
            
            if (idTabla == 6)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_INCREMENTO_DEBAJO;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_INCREMENTO_DEBAJO;
            }
            if (idTabla == 5)
            {
                ClavePrivada = CLAVE_DREAMLO_PRIVADA_INCREMENTO_TOTAL;
                ClavePublica = CLAVE_DREAMLO_PUBLICA_INCREMENTO_TOTAL;
            }

        }

       
        /// <summary>
        /// Returns the raw JSON of the current table and echoes it to the console; request errors
        /// are not caught.
        /// </summary>
        public async Task<string> GetRecordsString()
        {

            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePublica + "/json";
            string response = await httpClient.GetStringAsync(uri);
            Console.WriteLine(response);
            return response;
        }


        /// <summary>
        /// If the reply text contains a '[' anywhere, it is read as a list of entries. Otherwise it
        /// is read through TablaUnicoRecord, whose entry is a single Entry, and wrapped into a
        /// one-item list so callers get the list shape either way.
        /// </summary>
        public async Task<TablaRecords> GetRecords()
        {

            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePublica + "/json";
            string response = await httpClient.GetStringAsync(uri);
            Console.WriteLine(response);

            if (response.Contains("["))
            {
                return JsonConvert.DeserializeObject<TablaRecords>(response);
            }
            else
            {
                TablaUnicoRecord tabla2 = JsonConvert.DeserializeObject<TablaUnicoRecord>(response);

                TablaRecords tabla = new TablaRecords();
                tabla.dreamlo = new Dreamlo();
                tabla.dreamlo.leaderboard = new Leaderboard();
                tabla.dreamlo.leaderboard.entry = new List<Entry>();
                tabla.dreamlo.leaderboard.entry.Add(tabla2.dreamlo.leaderboard.entry);
                return tabla;
            }
        }


        /// <summary>
        /// Same two-way parsing on the current table, returning only the Leaderboard part; request
        /// and parsing errors both reach the caller.
        /// </summary>
        public async Task<Leaderboard> GetLeaderboard()
        {

            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePublica + "/json";
            string response = await httpClient.GetStringAsync(uri);
            Console.WriteLine(response);

            
            if (response.Contains("["))
            {
                TablaRecords tabla = JsonConvert.DeserializeObject<TablaRecords>(response);

                return tabla.dreamlo.leaderboard;
            }
            else
            {
                TablaUnicoRecord tabla = JsonConvert.DeserializeObject<TablaUnicoRecord>(response);

                Leaderboard leaderboard = new Leaderboard();
                leaderboard.entry = new List<Entry>();
                leaderboard.entry.Add( tabla.dreamlo.leaderboard.entry);
                return leaderboard;
            }
            
        }

        /// <summary>
        /// Reads table idTabla without switching the current table. Only the parsing sits inside
        /// the try, so an unexpected body gives null while a failing request still throws.
        /// </summary>
        public async Task<Leaderboard> GetLeaderboard(int idTabla)
        {

            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePublicaDe(idTabla) + "/json";
            string response = await httpClient.GetStringAsync(uri);
            Console.WriteLine(response);
            try
            {


                if (response.Contains("["))
                {
                    TablaRecords tabla = JsonConvert.DeserializeObject<TablaRecords>(response);

                    return tabla.dreamlo.leaderboard;
                }
                else
                {
                    TablaUnicoRecord tabla = JsonConvert.DeserializeObject<TablaUnicoRecord>(response);

                    Leaderboard leaderboard = new Leaderboard();
                    leaderboard.entry = new List<Entry>();
                    leaderboard.entry.Add(tabla.dreamlo.leaderboard.entry);
                    return leaderboard;
                }

            }
            catch (Exception)
            {

                return null;
            }

        }



        /// <summary>
        /// Converts the entries in order and gives each its index as position, so the first is 0
        /// and the second 1. A null leaderboard gives null. An entry whose fields fail to parse is
        /// added as a null item, because EntryToEntryPipe returns null for it.
        /// </summary>
        public LeaderboardPipe LeaderboardToLeaderboardPipe( Leaderboard leaderboard)
        {

            LeaderboardPipe leaderboardPipe = new LeaderboardPipe();
            leaderboardPipe.lEntryPipe = new List<EntryPipe>();
            if (leaderboard == null)
                return null;
            
            int i = 0;
            foreach (var itemE in leaderboard.entry)
            {
                leaderboardPipe.lEntryPipe.Add(EntryToEntryPipe(itemE, i));
                i++;
            }
            return leaderboardPipe;
        }




        /// <summary>
        /// Checks that a name is absent, comparing case-insensitively through ToUpper, so "ana"
        /// clashes with "Ana". A null leaderboard, a null entry list or an empty list all count as
        /// not free.
        /// </summary>
        public static bool UsuarioLibre(string usuario, Leaderboard leaderboard)
        {
            if (leaderboard == null)
                return false;

            if (leaderboard.entry == null)
                return false;

            if (leaderboard.entry.Count()==0)
                return false;

            foreach (var itemE in leaderboard.entry)
            {
                if (itemE.name.ToUpper() == usuario.ToUpper() )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same rule as the Leaderboard overload, applied to a LeaderboardPipe.
        /// </summary>
        public static bool UsuarioLibre(string usuario, LeaderboardPipe leaderboardPipe)
        {
            if (leaderboardPipe == null)
                return false;

            if (leaderboardPipe.lEntryPipe == null)
                return false;

            if (leaderboardPipe.lEntryPipe.Count() == 0)
                return false;

            foreach (var itemE in leaderboardPipe.lEntryPipe)
            {
                if (itemE.name.ToUpper() == usuario.ToUpper())
                    return false;
            }
            return true;
        }



        /// <summary>
        /// Writes one score to table idTabla. Default player names are refused with false before
        /// any request: JUGADOR1 to 4, PLAYER1 to 4, or the localized Idiomas.Textos.Jugador text
        /// followed by 1 to 4, in any letter case. Otherwise it returns true once the request
        /// completes; a failing request throws rather than returning false.
        /// </summary>
        public async Task<bool> AddRecord( string usuario, int iRecord, int segundos, int idTabla)
        {
            if (usuario.ToUpper()=="JUGADOR1" || usuario.ToUpper()=="PLAYER1" || usuario.ToUpper()== Idiomas.Textos.Jugador.ToUpper() + "1")
                return false;
            if (usuario.ToUpper() == "JUGADOR2" || usuario.ToUpper() == "PLAYER2" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "2")
                return false;
            if (usuario.ToUpper() == "JUGADOR3" || usuario.ToUpper() == "PLAYER3" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "3")
                return false;
            if (usuario.ToUpper() == "JUGADOR4" || usuario.ToUpper() == "PLAYER4" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "4")
                return false;

            // Side effect: the instance stays on idTabla for later parameterless reads and
            // DeleteUsuario(string).
            CambiaATabla(idTabla);
            var httpClient = new HttpClient();
            // The name is escaped because it becomes a path segment, with score and seconds
            // following as further segments.
            var uri = "http://dreamlo.com/lb/" + ClavePrivada + "/add/" + Uri.EscapeDataString(usuario) + "/" + iRecord.ToString()+ "/" + segundos.ToString();
            await httpClient.GetStringAsync(uri);
            return true;
        }


        /// <summary>
        /// Writes RecordSurviveDebajo, RecordSurviveTotal, RecordSurviveEncima and Monedas to
        /// tables 0 to 3 in turn, with no seconds segment and no default-name check. Keys come from
        /// ClavePrivadaDe, so the current table is unchanged. Each request is awaited before the
        /// next, so a throw leaves the later tables unwritten.
        /// </summary>
        public async Task<bool> AddAllRecords(Clases.Jugador jugador)
        {
          
           
                var httpClient = new HttpClient();
                var uri1 = "http://dreamlo.com/lb/" + ClavePrivadaDe(0) + "/add/" + Uri.EscapeDataString(jugador.Nombre) + "/" + jugador.RecordSurviveDebajo.ToString();
                await httpClient.GetStringAsync(uri1);
                var uri2 = "http://dreamlo.com/lb/" + ClavePrivadaDe(1) + "/add/" + Uri.EscapeDataString(jugador.Nombre) + "/" + jugador.RecordSurviveTotal.ToString() ;
                await httpClient.GetStringAsync(uri2);

                var uri3 = "http://dreamlo.com/lb/" + ClavePrivadaDe(2) + "/add/" + Uri.EscapeDataString(jugador.Nombre) + "/" + jugador.RecordSurviveEncima.ToString();
                await httpClient.GetStringAsync(uri3);
                var uri4 = "http://dreamlo.com/lb/" + ClavePrivadaDe(3) + "/add/" + Uri.EscapeDataString(jugador.Nombre) + "/" + jugador.Monedas.ToString() ;
                await httpClient.GetStringAsync(uri4);


               
                return true;
            
        }

        /// <summary>
        /// Deletes the name from the current table only.
        /// </summary>
        public async Task<bool> DeleteUsuario(string usuario)
        {
            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePrivada + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);
            return true;
        }

        /// <summary>
        /// Deletes the name from table idTabla, leaving the current table unchanged.
        /// </summary>
        public async Task<bool> DeleteUsuario(string usuario, int idTabla)
        {
            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(idTabla) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);
            return true;
        }

        /// <summary>
        /// Deletes the name from tables 0 to 6 in order. A request that throws stops the sequence,
        /// so later tables keep the name. The method either finishes with true or throws.
        /// </summary>
        public async Task<bool> DeleteUsuarioTodasTablas(string usuario)
        {
            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(0) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(1) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(2) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(3) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(4) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(5) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            uri = "http://dreamlo.com/lb/" + ClavePrivadaDe(6) + "/delete/" + Uri.EscapeDataString(usuario);
            await httpClient.GetStringAsync(uri);

            return true;
        }

        /// <summary>
        /// Fetches one user's line from the current table in the pipe-separated form that
        /// PipeToEntryPipe reads as name|score|seconds|text|date|position.
        /// </summary>
        public async Task<string> GetPipeUsuario(string usuario)
        {
            var httpClient = new HttpClient();
            var uri = "http://dreamlo.com/lb/" + ClavePublica + "/pipe-get/" + Uri.EscapeDataString(usuario);
            return await httpClient.GetStringAsync(uri);
        }

        /// <summary>
        /// Field 1 is the score. Fewer than six fields gives -1, and a non-numeric field 1 throws
        /// from int.Parse.
        /// </summary>
        public async Task<int> GetRecordUsuario(string usuario)
        {
            string response = await GetPipeUsuario(usuario);
            string[] datos = response.Split('|');
            if (datos.Count() < 6)
                return -1;
            else
                return int.Parse(datos[1]);
        }

        /// <summary>
        /// Field 5 is the position. Fewer than six fields gives -1, which AddUsuario reads as the
        /// name being absent from the current table.
        /// </summary>
        public async Task<int> GetPosicionUsuario(string usuario)
        {
            string response = await GetPipeUsuario(usuario);
            string[] datos = response.Split('|');
            if (datos.Count() < 6)
                return -1;
            else
                return int.Parse(datos[5]);
        }
        public async Task<EntryPipe> GetEntryPipeUsuario(string usuario)
        {
            string response = await GetPipeUsuario(usuario);
            return PipeToEntryPipe(response);
            
        }

        /// <summary>
        /// Turns a JSON entry, whose numbers and date arrive as text, into typed fields. The date
        /// uses en-US rules, month before day, whatever the device's culture. Any parse failure is
        /// swallowed and gives null, as does a null entry. posicion is stored as given and defaults
        /// to -1.
        /// </summary>
        public EntryPipe EntryToEntryPipe(Entry entry, int posicion = -1)
        {
            if (entry == null)
                return null;
            EntryPipe entryPipe = new EntryPipe();
            CultureInfo culture = new CultureInfo("en-US");
            try
            {
                entryPipe.name = entry.name;
                entryPipe.score = int.Parse(entry.score);
                entryPipe.seconds = int.Parse(entry.seconds);
                entryPipe.text = entry.text;
                entryPipe.date = Convert.ToDateTime(entry.date, culture);
                entryPipe.position = posicion;
            }
            catch (Exception)
            {

                return null;
            }
            return entryPipe;
        }

        /// <summary>
        /// Splits one pipe line into name, score, seconds, text, date and position. Fewer than six
        /// fields gives null, but unlike EntryToEntryPipe, a field that fails to parse throws.
        /// </summary>
        public EntryPipe PipeToEntryPipe(string pipe)
        {
            string[] datos = pipe.Split('|');
            if (datos.Count() < 6)
                return null;
            EntryPipe entryPipe = new EntryPipe();
            CultureInfo culture = new CultureInfo("en-US");
            entryPipe.name = datos[0];
            entryPipe.score = int.Parse(datos[1]);
            entryPipe.seconds = int.Parse(datos[2]);
            entryPipe.text = datos[3];
            entryPipe.date = Convert.ToDateTime(datos[4], culture);
            entryPipe.position = int.Parse(datos[5]);
            return entryPipe;
        }

        /// <summary>
        /// Registers a name by writing a zero score to tables 0, 2, 1 and 3 in that order. Return
        /// codes: -1 if the name is in leaderboardPipe or that list is null or empty; -2 if the
        /// current table already has a position for it; -5 for a default player name; -4 if
        /// deleting usuarioEliminar reports failure; -3 if a write is refused; 1 on success.
        /// Request exceptions are not caught.
        /// </summary>
        public async Task<int> AddUsuario(string usuario, LeaderboardPipe leaderboardPipe, string usuarioEliminar = "")
        {
            if (!UsuarioLibre(usuario, leaderboardPipe))
                return -1;                                         // Usuario no libre

            // This lookup reads the current table, so the caller's table choice decides where this
            // duplicate check runs.
            int posUsuario = await GetPosicionUsuario(usuario);
            if (posUsuario >= 0)
                return -2;                                         // Usuario Usado

            if (usuario.ToUpper() == "JUGADOR1" || usuario.ToUpper() == "PLAYER1" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "1")
                return -5;
            if (usuario.ToUpper() == "JUGADOR2" || usuario.ToUpper() == "PLAYER2" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "2")
                return -5;
            if (usuario.ToUpper() == "JUGADOR3" || usuario.ToUpper() == "PLAYER3" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "3")
                return -5;
            if (usuario.ToUpper() == "JUGADOR4" || usuario.ToUpper() == "PLAYER4" || usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + "4")
                return -5;


            bool bResultado = true;


            // When usuarioEliminar is given, that name is removed from all seven tables before the
            // new one is written.
            if (!string.IsNullOrEmpty(usuarioEliminar))
                 bResultado = await DeleteUsuarioTodasTablas(usuarioEliminar);
            if (!bResultado)
                return -4;  // Error Borrando Usuario


            bResultado = await AddRecord(usuario, 0, 0, 0);
            if (!bResultado)
                return -3; // Error al crear el record
           
            bResultado = await AddRecord(usuario, 0, 0, 2);
            if (!bResultado)
                return -3;

            bResultado = await AddRecord(usuario, 0, 0, 1);
            if (!bResultado)
                return -3;

            // After this last write, the instance's current table is 3, because AddRecord calls
            // CambiaATabla.
            bResultado = await AddRecord(usuario, 0, 0, 3);
            if (!bResultado)
                return -3;

            return 1; // Usuario creado correctamente
        }

        



        /// <summary>
        /// Returns true if record beats the player's stored score: when lbPipe is null, when no
        /// entry has exactly the player's Nombre (case-sensitive, unlike UsuarioLibre), or when the
        /// first such entry scores lower. For example, a stored 40 with record 41 gives true, and
        /// record 40 gives false.
        /// </summary>
        public bool RecordSuperado( LeaderboardPipe lbPipe,  Jugador jugador, int record)
        {
            if (lbPipe == null)
                return true;

            if (lbPipe.lEntryPipe.Where(x => x.name == jugador.Nombre).Count() == 0)
                return true;

            if (lbPipe.lEntryPipe.Where(x => x.name == jugador.Nombre).FirstOrDefault().score < record)
                return true;

            return false;

        }

    }
}
