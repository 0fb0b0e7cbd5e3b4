using System;
using generica.Clases;

namespace generica
{
    /// <summary>
    /// The four players and the settings loaded from the Settings rows.
    /// </summary>
    public class Config
    {
        public Jugador Jugador1 { get; set; } = new Jugador() { Id = 1 };
        public Jugador Jugador2 { get; set; } = new Jugador() { Id = 2 };
        public Jugador Jugador3 { get; set; } = new Jugador() { Id = 3 };
        public Jugador Jugador4 { get; set; } = new Jugador() { Id = 4 };

        /// <summary>
        /// Jugador1 until another player is chosen.
        /// </summary>
        public Jugador JugadorActual { get; set; }

        /// <summary>
        /// The ticked players, packed to the front; unused slots are null.
        /// </summary>
        public Jugador[] JugadorSeleccionado { get; set; } = new Jugador[4];

        public int NumJugadores { get; set; }
        public int TipoJuego { get; set; }
        public int NumParejasDuelo { get; set; }
        public bool SonidoActivado { get; set; }
        public double SonidoVolumen { get; set; }
        public string IdiomaRecursos { get; set; }

        public int VecesIniciadaApp { get; set; }
        public DateTime FechaInstalacionApp { get; set; }
        public DateTime FechaUltimaUtilizacionApp { get; set; }
        public DateTime FechaUltimaPeticionValoracion { get; set; }

        public Config()
        {
            JugadorActual = Jugador1;
        }

        /// <summary>
        /// Players are numbered 1 to 4.
        /// </summary>
        public Jugador JugadorNum(int numJugador)
        {
            if (numJugador == 1) { return Jugador1; }
            if (numJugador == 2) { return Jugador2; }
            if (numJugador == 3) { return Jugador3; }
            return Jugador4;
        }
    }
}
