/*
 * Gathers the game's fixed values and two small string helpers in nested types of Utils. These
 * cover tuning numbers for the survive modes and other settings, string constants for saved data
 * and milestones, player colour codes, language codes, and enums for prizes, player count, game
 * type and record tables. Nothing here holds state or runs on its own; other code reads these
 * constants and calls the two static helpers directly.
 */
using System;

namespace generica
{
    public class Utils
    {
        public class Configuracion
        {   public const int MonedasPorDiaConsecutivo = 10;
            /// <summary>
            /// Written as a product, so the value is 5 × 30 = 150; a change to either factor
            /// changes the threshold.
            /// </summary>
            public const int MinSegundosCambiarAnuncios = 5*30;

            public const int TiempoReto = 60;

            //--------------- SURVIVE -------------
            public const int DecimasIncrementoDebajo = 17; // Tipo = 6 Se irá incrementando con las decimas de sigundo hasta llegar a un valor MIN
            /// <summary>
            /// Paired with DecimasIncrementoDebajo above: 22 is the starting value for Tipo 5,
            /// while 17 is the one for Tipo 6.
            /// </summary>
            public const int DecimasIncrementoTotal = 22; // Tipo = 5

            public const int SegsIncrementoDebajo = 6; // Tipo = 6 Se irá incrementando con los segundos hasta llegar a un valor MIN
            public const int SegsIncrementoTotal = 6; // Tipo = 5


            /// <summary>
            /// The four _min constants are the lower counterparts of the four starting values
            /// above: 17 pairs with 10, 22 with 14, and both 6s with 4. Each floor stays below its
            /// start, and that order should hold if either is tuned.
            /// </summary>
            public const int DecimasIncrementoDebajo_min = 10; // Tipo = 6
            public const int DecimasIncrementoTotal_min = 14; // Tipo = 5
            public const int SegsIncrementoDebajo_min = 4; // Tipo = 6
            public const int SegsIncrementoTotal_min = 4; // Tipo = 5

            /// <summary>
            /// A streak is only updated when a game scores more than this many points.
            /// </summary>
            public const int MinimoPuntosActualizarRacha = 5;

            public const int NUM_PARTIDAS_VIDEO = 4;
            public const int NUM_PARTIDAS_VIDEO_PRINCIPIO = 10;


            
        }



        /// <summary>
        /// Each constant's value is the same text as its identifier. Renaming an identifier leaves
        /// the stored key alone, but editing a string value gives a different key from any written
        /// before.
        /// </summary>
        public class Datos
        {
            public const string VecesIniciadaApp = "VecesIniciadaApp";
            public const string FechaUltimaUtilizacionApp = "FechaUltimaUtilizacionApp";
            public const string FechaInstalacionApp = "FechaInstalacionApp";
            public const string FechaIniRacha = "FechaIniRacha";
            public const string FechaFinRacha = "FechaFinRacha";
            public const string DiasJugadaApp = "DiasJugadaApp";
            public const string RecordRacha = "RecordRacha";
            public const string RetosJugados = "RetosJugados";
            

            public const string DuelosJugados = "DuelosJugados";
            public const string DuelosGanados = "DuelosGanados";

            public const string FechaUltimaPeticionValoracion = "FechaUltimaPeticionValoracion";
            public const string PeticionesValoracion = "PeticionesValoracion";
            public const string PulsadoValorar = "PulsadoValorar";


            public const string Monedas = "Monedas";
            public const string Joyas1 = "Joyas1";
            public const string Joyas2 = "Joyas2";
            public const string Joyas3 = "Joyas3";
            public const string Lingotes = "Lingotes";
            public const string Diamantes = "Diamantes";

            public const string NombreJugador1 = "NombreJugador1";
            public const string NombreJugador2 = "NombreJugador2";
            public const string NombreJugador3 = "NombreJugador3";
            public const string NombreJugador4 = "NombreJugador4";

            public const string ColorJugador1 = "ColorJugador1";
            public const string ColorJugador2 = "ColorJugador2";
            public const string ColorJugador3 = "ColorJugador3";
            public const string ColorJugador4 = "ColorJugador4";

            /// <summary>
            /// Records for the Total, Debajo and Encima modes each have one key per player slot, 1
            /// through 4. This matches the four members of NumeroJugadores.
            /// </summary>
            public const string RecordSurviveTotalJugador1 = "RecordSurviveTotalJugador1";
            public const string RecordSurviveTotalJugador2 = "RecordSurviveTotalJugador2";
            public const string RecordSurviveTotalJugador3 = "RecordSurviveTotalJugador3";
            public const string RecordSurviveTotalJugador4 = "RecordSurviveTotalJugador4";


            public const string RecordSurviveDebajoJugador1 = "RecordSurviveDebajoJugador1";
            public const string RecordSurviveDebajoJugador2 = "RecordSurviveDebajoJugador2";
            public const string RecordSurviveDebajoJugador3 = "RecordSurviveDebajoJugador3";
            public const string RecordSurviveDebajoJugador4 = "RecordSurviveDebajoJugador4";

            public const string RecordSurviveEncimaJugador1 = "RecordSurviveEncimaJugador1";
            public const string RecordSurviveEncimaJugador2 = "RecordSurviveEncimaJugador2";
            public const string RecordSurviveEncimaJugador3 = "RecordSurviveEncimaJugador3";
            public const string RecordSurviveEncimaJugador4 = "RecordSurviveEncimaJugador4";

            
            

            
            /// <summary>
            /// Unlike the per-player record keys above, the incremento and doble carta records each
            /// have a single key with no player number.
            /// </summary>
            public const string RecordSurviveIncrementoDebajo = "RecordSurviveIncrementoDebajo";
            public const string RecordSurviveIncrementoTotal = "RecordSurviveIncrementoTotal";

            public const string RecordSurviveDobleCarta = "RecordSurviveDobleCarta";
            
            

            public const string Set_NumJugadores = "Set_NumJugadores";
            public const string Set_SonidoActivado = "Set_SonidoActivado";
            public const string Set_SonidoVolumen = "Set_SonidoVolumen";
            public const string Set_TipoJuego = "Set_TipoJuego";
            public const string Set_NumParejasDuelo = "Set_NumParejasDuelo";
            public const string Set_IdiomaRecursos = "Set_IdiomaRecursos";



            //******* CLAVES ESTADOS GUARADOS EN LA SUSPENSION PARA LA CLASE EN LA QUE ESTÉ *******
            public const string _J1 = "_J1";
            public const string _J2 = "_J2";
            public const string _J3 = "_J3";
            public const string _J4 = "_J4";


        }


        /// <summary>
        /// H01 to H05 have string values without the Hnn_ prefix that H06 onward carry, so any
        /// lookup must use the exact value rather than rebuild it from the constant's name.
        /// </summary>
        public class NombresHitos
        {
            //-------------- HITOS --------------

            public const string H01_DIAS_CONSECUTIVOS_5 = "DIAS_CONSECUTIVOS_5";
            public const string H02_DIAS_CONSECUTIVOS_30 = "DIAS_CONSECUTIVOS_30";
            public const string H03_DIAS_CONSECUTIVOS_90 = "DIAS_CONSECUTIVOS_90";

            public const string H04_RETO_TOTAL_25 = "RETO_TOTAL_25";
            public const string H05_RETO_TOTAL_30 = "RETO_TOTAL_30";

            public const string H06_RETO_ENCIMA_25 = "H06_RETO_ENCIMA_25";
            public const string H07_RETO_ENCIMA_30 = "H07_RETO_ENCIMA_30";

            public const string H08_RETO_DEBAJO_30 = "H08_RETO_DEBAJO_30";
            public const string H09_RETO_DEBAJO_40 = "H09_RETO_DEBAJO_40";

            public const string H10_RETO_TOTAL_20 = "H10_RETO_TOTAL_20";
            public const string H11_RETO_ENCIMA_20 = "H11_RETO_ENCIMA_20";
            public const string H12_RETO_DEBAJO_20 = "H12_RETO_DEBAJO_20";


            public const string H13_GANAR_1_DUELO = "H13_GANAR_1_DUELO";
            public const string H14_GANAR_100_DUELOS = "H14_GANAR_100_DUELOS";
            public const string H15_JUGAR_100_RETOS = "H15_JUGAR_100_RETOS";
            public const string H16_JUGAR_1000_RETOS = "H16_JUGAR_1000_RETOS";
            public const string H17_JUGAR_10000_RETOS = "H17_JUGAR_10000_RETOS";

            public const string H18_JUGAR_50_DUELOS = "H18_JUGAR_50_DUELOS";
            public const string H19_JUGAR_300_DUELOS = "H19_JUGAR_300_DUELOS";
            public const string H20_JUGAR_2000_DUELOS = "H20_JUGAR_2000_DUELOS";



        }

        /// <summary>
        /// Ids are set explicitly from 1 to 20, so a default of 0 matches no milestone.
        /// </summary>
        public enum ID_Hitos
        {
            H01_DIAS_CONSECUTIVOS_5 = 1,
            H02_DIAS_CONSECUTIVOS_30=2,
            H03_DIAS_CONSECUTIVOS_90=3,

            H04_RETO_TOTAL_25=4,
            H05_RETO_TOTAL_30=5,


            H06_RETO_ENCIMA_25=6,
            H07_RETO_ENCIMA_30=7,

            H08_RETO_DEBAJO_30=8,
            H09_RETO_DEBAJO_40=9,

            H10_RETO_TOTAL_20=10,
            H11_RETO_ENCIMA_20=11,
            H12_RETO_DEBAJO_20=12,


            H13_GANAR_1_DUELO=13,
            H14_GANAR_100_DUELOS=14,
            H15_JUGAR_50_RETOS = 15,
            H16_JUGAR_100_RETOS=16,
            H17_JUGAR_300_RETOS = 17,

            H18_JUGAR_50_DUELOS = 18,
            H19_JUGAR_300_DUELOS = 19,
            H20_JUGAR_2000_DUELOS = 20,
        }




        /// <summary>
        /// Each colour is a #RRGGBB hex string with two hex digits per channel. There are nine
        /// entries, more than the four player slots, so players can pick from a larger palette.
        /// </summary>
        public class ColoresJugador
        {
            public const string Color01Rojo = "#FF0000";
            public const string Color02Azul = "#005BBB";
            public const string Color03Naranja = "#FF8400";
            public const string Color04Verde = "#00C900";
            public const string Color05Amarillo = "#FFFF00";
            public const string Color06Rosa = "#FF6FFF";
            public const string Color07Siena = "#A0522D";
            public const string Color08Blanco = "#FFFFFF";
            public const string Color09Negro = "#000000";

        }
        /// <summary>
        /// The codes are two-letter ISO 639-1 language codes. "uk" stands for Ukrainian here, not a
        /// country.
        /// </summary>
        public class CodigosIdiomas
        {
            public const string en_ingles = "en";
            public const string es_espanol = "es";
            public const string zh_chino = "zh";
            public const string fr_frances = "fr";
            public const string uk_ucraniano = "uk";
            public const string ru_ruso = "ru";
            public const string NO_DEFINIDO = "";
           
        }


        

         

        public static class Funciones
        {
            /// <summary>
            /// Returns the input unchanged when it is null, empty or shorter than len. Otherwise it
            /// returns the first len characters: Left("abcdef", 3) gives "abc", and Left("abc", 3)
            /// gives all of "abc". A negative len with a non-empty string fails the length test,
            /// and Substring then throws ArgumentOutOfRangeException.
            /// </summary>
            public static string Left(string cadena , int len)
            {
                if (string.IsNullOrEmpty(cadena) || cadena.Length < len)
                    return cadena;

                return cadena.Substring(0, len);
            }

            /// <summary>
            /// Pads the string up to len characters and never shortens it. A '0' pad character goes
            /// on the left, as for numbers, so MinLen("7", 3, '0') gives "007". Any other character
            /// goes on the right, so MinLen("ab", 4, '-') gives "ab--". A null input throws when
            /// Length is read. A string already at least len long comes back as is.
            /// </summary>
            public static string MinLen(string cadena, int len, char ch)
            {
                String cad_tmp = cadena;
                while (cad_tmp.Length < len)
                {
                    if (ch == '0')
                        cad_tmp = ch + cad_tmp;
                    else
                        cad_tmp = cad_tmp + ch;

                }

                return cad_tmp;
            }
        }

        /// <summary>
        /// Starts at 1, so a default of 0 is not a valid prize.
        /// </summary>
        public enum Premio
        {
            /// <summary>
            /// Member names match the currency keys in Datos (Monedas, Joyas1 to 3, Lingotes,
            /// Diamantes), but the numbers have no link to those strings.
            /// </summary>
            Monedas=1,
            Joyas1=2,
            Joyas2=3,
            Joyas3=4,
            Lingotes=5,
            Diamantes=6

        }

        /// <summary>
        /// Each value equals the number of players it names, so casting to int gives the count
        /// directly.
        /// </summary>
        public enum NumeroJugadores
        {
            UNO = 1,
            DOS = 2,
            TRES = 3,
            CUATRO = 4


        }

        /// <summary>
        /// INCREMENTO_TOTAL (5) and INCREMENTO_DEBAJO (6) are the "Tipo = 5" and "Tipo = 6" cited
        /// beside the survive constants in Configuracion.
        /// </summary>
        public enum TipoJuego
        {
            ENCIMA = 1,
            DEBAJO = 2,
            TOTAL = 3,

            DOBLECARTA=4,

            INCREMENTO_TOTAL=5,
            INCREMENTO_DEBAJO=6


        }

        /// <summary>
        /// Starts at 0 and orders DEBAJO, TOTAL and ENCIMA differently from TipoJuego. A cast by
        /// number between the two enums only lines up for DOBLECARTA, INCREMENTO_TOTAL and
        /// INCREMENTO_DEBAJO (4 to 6); for example, TipoJuego.ENCIMA (1) cast gives
        /// TablaRecords.TOTAL. MONEDAS (3) has no game type counterpart.
        /// </summary>
        public enum TablaRecords
        {
            DEBAJO = 0,
            TOTAL = 1,
            ENCIMA = 2,
            MONEDAS = 3,
            DOBLECARTA=4,

            INCREMENTO_TOTAL=5,
            INCREMENTO_DEBAJO=6
        }





    }
}
