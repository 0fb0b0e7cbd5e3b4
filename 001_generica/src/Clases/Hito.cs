/*
 * Describes the game's achievements and decides, for each of twenty numbered ones, whether a
 * player has reached it and what reward it grants. Alcanzado and Premio branch only on Id, so an
 * achievement's behaviour is fixed by its number, whatever its name, text, image or colour say.
 * Premio packs a reward as a PremioHito holding a reward id, a quantity and the achievement's own
 * Id. HitoConseguido pairs an achievement id with a date.
 */
using System;
using Xamarin.Forms;

namespace generica.Clases
{
    public class Hito
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string NombreDato { get; set; }
        public string Descripcion { get; set; }
        public string Imagen { get; set; }
        public Color ColorFondo { get; set; }


        /// <summary>
        /// Compares one Jugador counter with a fixed threshold chosen by Id: 1 to 3 use
        /// RecordRacha, 4, 5 and 10 RecordSurviveTotal, 6, 7 and 11 RecordSurviveEncima, 8, 9 and
        /// 12 RecordSurviveDebajo, 13 and 14 DuelosGanados, 15 to 17 RetosJugados, and 18 to 20
        /// DuelosJugados. Thresholds are inclusive, so Id 2 is reached at a RecordRacha of 30 but
        /// not at 29.
        /// </summary>
        public bool Alcanzado(Jugador jugador)
        {
            if (jugador == null)
                return false;

            if (Id == 1 && jugador.RecordRacha >= 5)
                return true;

            if (Id == 2 && jugador.RecordRacha >= 30)
                return true;

            if (Id == 3 && jugador.RecordRacha >= 90)
                return true;

            if (Id == 4 && jugador.RecordSurviveTotal >= 25)
                return true;

            if (Id == 5 && jugador.RecordSurviveTotal >= 30)
                return true;

            if (Id == 6 && jugador.RecordSurviveEncima >= 25)
                return true;

            if (Id == 7 && jugador.RecordSurviveEncima >= 30)
                return true;

            if (Id == 8 && jugador.RecordSurviveDebajo >= 30)
                return true;

            if (Id == 9 && jugador.RecordSurviveDebajo >= 40)
                return true;

            if (Id == 10 && jugador.RecordSurviveTotal >= 20)
                return true;

            if (Id == 11 && jugador.RecordSurviveEncima >= 20)
                return true;

            if (Id == 12 && jugador.RecordSurviveDebajo >= 20)
                return true;

            if (Id == 13 && jugador.DuelosGanados >= 1)
                return true;

            if (Id == 14 && jugador.DuelosGanados >= 100)
                return true;

            if (Id == 15 && jugador.RetosJugados >= 50)
                return true;

            if (Id == 16 && jugador.RetosJugados >= 100)
                return true;

            if (Id == 17 && jugador.RetosJugados >= 300)
                return true;

            if (Id == 18 && jugador.DuelosJugados >= 50)
                return true;

            if (Id == 19 && jugador.DuelosJugados >= 300)
                return true;

            if (Id == 20 && jugador.DuelosJugados >= 2000)
                return true;

            // An Id outside 1 to 20 is never reached, and neither is any Id for a null player.
            return false;
        }
        /// <summary>
        /// Obtiene el premio asociado al hito
        /// </summary>
        /// <returns></returns>
        public PremioHito Premio()
        {

            // Builds a new PremioHito on each call as (reward id, quantity, this Id). The survive
            // achievements grant the reward id matching their counter: 4 for RecordSurviveTotal
            // (Ids 4, 5, 10), 2 for RecordSurviveEncima (6, 7, 11) and 3 for RecordSurviveDebajo
            // (8, 9, 12). Within each group the quantities are 5, 15 and 1. For example, Id 5
            // gives reward 4 with quantity 15.
            if (Id == 1)
                return new PremioHito(1, 5, this.Id);
            if (Id == 2)
                return new PremioHito(1, 5, this.Id);
            if (Id == 3)
                return new PremioHito(1, 5, this.Id);
            if (Id == 4)
                return new PremioHito(4, 5, this.Id);
            if (Id == 5)
                return new PremioHito(4, 15, this.Id);
            if (Id == 6)
                return new PremioHito(2, 5, this.Id);
            if (Id == 7)
                return new PremioHito(2, 15, this.Id);
            if (Id == 8)
                return new PremioHito(3, 5, this.Id);
            if (Id == 9)
                return new PremioHito(3, 15, this.Id);


            if (Id == 10)
                return new PremioHito(4, 1, this.Id);
            if (Id == 11)
                return new PremioHito(2, 1, this.Id);
            if (Id == 12)
                return new PremioHito(3, 1, this.Id);

            if (Id == 13)
                return new PremioHito(1, 5, this.Id);
            if (Id == 14)
                return new PremioHito(1, 50, this.Id);


            if (Id == 15)
                return new PremioHito(1, 5, this.Id);
            if (Id == 16)
                return new PremioHito(1, 50, this.Id);
            // Ids 17 and 20 end their series with one unit of reward 5 rather than a quantity of
            // reward 1.
            if (Id == 17)
                return new PremioHito(5, 1, this.Id);

            if (Id == 18)
                return new PremioHito(1, 5, this.Id);
            if (Id == 19)
                return new PremioHito(1, 50, this.Id);
            if (Id == 20)
                return new PremioHito(5, 1, this.Id);
            // No reward exists for an Id outside 1 to 20, so callers must handle null.
            return null;
        }



    }

    public class HitoConseguido
    {
        public int IdHito { get; set; }
        public DateTime Fecha { get; set; }
        public int numJugador  { get; set; }

    }

    /// <summary>
    /// Reward produced by Hito.Premio; IdHito carries the granting achievement's Id back to the
    /// caller.
    /// </summary>
    public class PremioHito
    {
        public int IdPremio { get; set; }
        public int Cantidad { get; set; }
        public int IdHito { get; set; }
        public PremioHito(int idPremio, int cantidad, int idHito)
        {

            IdPremio = idPremio;
            Cantidad = cantidad;
            IdHito = idHito;
        }
    }



}
