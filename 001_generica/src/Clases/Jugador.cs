/*
 * Holds one player's profile: name, colour choice, record scores, play counters, treasure counts
 * and the achievements reached. SuColor turns the 1-based iColor into one of the nine hex strings
 * of Utils.ColoresJugador, and SuBrush wraps that colour. AsignarHito stamps today's date and
 * hands over to AsignarHitoRecuperado, which also takes achievements read back with their stored
 * date and creates the list on first use. Premiar adds a prize's quantity to the one treasure
 * counter that its IdPremio selects.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace generica.Clases
{
    public class Jugador
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// 1 to 9, in the order of Utils.ColoresJugador.
        /// </summary>
        public int iColor { get; set; }

        public Color SuColor
        {
            get
            {
                string[] colores = { Utils.ColoresJugador.Color01Rojo, Utils.ColoresJugador.Color02Azul, Utils.ColoresJugador.Color03Naranja,
                    Utils.ColoresJugador.Color04Verde, Utils.ColoresJugador.Color05Amarillo, Utils.ColoresJugador.Color06Rosa,
                    Utils.ColoresJugador.Color07Siena, Utils.ColoresJugador.Color08Blanco, Utils.ColoresJugador.Color09Negro };
                // The array is 0-based while iColor starts at 1, so iColor 1 gives Color01Rojo at
                // index 0 and iColor 9 gives Color09Negro at index 8. A value of 0, as on a player
                // whose colour was never set, or above 9 throws IndexOutOfRangeException.
                return Color.FromHex(colores[iColor - 1]);
            }
        }

        /// <summary>
        /// Each read builds a new SolidColorBrush from the current iColor, so a later colour change
        /// shows up on the next read.
        /// </summary>
        public Brush SuBrush { get { return new SolidColorBrush(SuColor); } }

        public int RecordSurviveTotal { get; set; }
        public int RecordSurviveEncima { get; set; }
        public int RecordSurviveDebajo { get; set; }
        public int RecordSurviveDobleCarta { get; set; }
        public int RecordSurviveIncrementoDebajo { get; set; }
        public int RecordSurviveIncrementoTotal { get; set; }
        public int RecordRacha { get; set; }

        public int RetosJugados { get; set; }
        public int DuelosJugados { get; set; }
        public int DuelosGanados { get; set; }
        public int DiasJugadaApp { get; set; }
        public DateTime FechaIniRacha { get; set; }
        public DateTime FechaFinRacha { get; set; }

        //Tesoro
        public int Monedas { get; set; }
        public int Joyas1 { get; set; }
        public int Joyas2 { get; set; }
        public int Joyas3 { get; set; }
        public int Lingotes { get; set; }
        public int Diamantes { get; set; }

        /// <summary>
        /// Null until the first achievement.
        /// </summary>
        public List<HitoConseguido> HitosConseguidos { get; set; }

        public void AsignarHito(int idHito, int numJugador)
        {
            // DateTime.Today carries no time of day, so achievements of the same day share one
            // date.
            AsignarHitoRecuperado(idHito, numJugador, DateTime.Today);
        }

        /// <summary>
        /// Adds an achievement with the date it was reached, as read back from the settings.
        /// </summary>
        public void AsignarHitoRecuperado(int idHito, int numJugador, DateTime fecha)
        {
            // The list stays null on a player who has no achievement, so callers that read
            // HitosConseguidos must allow for null.
            if (HitosConseguidos == null)
            {
                HitosConseguidos = new List<HitoConseguido>();
            }
            // Nothing checks for an earlier entry, so assigning the same idHito twice stores two
            // entries.
            HitosConseguidos.Add(new HitoConseguido() { IdHito = idHito, numJugador = numJugador, Fecha = fecha });
        }

        /// <summary>
        /// Adds the prize to the treasure that IdPremio names, numbered as Utils.Premio.
        /// </summary>
        public void Premiar(PremioHito premio)
        {
            // An IdPremio that matches none of the six cases leaves every counter unchanged.
            switch ((Utils.Premio)premio.IdPremio)
            {
                case Utils.Premio.Monedas:
                    Monedas += premio.Cantidad;
                    break;
                case Utils.Premio.Joyas1:
                    Joyas1 += premio.Cantidad;
                    break;
                case Utils.Premio.Joyas2:
                    Joyas2 += premio.Cantidad;
                    break;
                case Utils.Premio.Joyas3:
                    Joyas3 += premio.Cantidad;
                    break;
                case Utils.Premio.Lingotes:
                    Lingotes += premio.Cantidad;
                    break;
                case Utils.Premio.Diamantes:
                    Diamantes += premio.Cantidad;
                    break;
            }
        }
    }
}
