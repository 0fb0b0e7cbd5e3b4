using System;
using System.Linq;
using generica.Clases;
using Xunit;

namespace generica.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the deck, the prizes and the achievements.
    /// </summary>
    public class Reglas
    {
        [Fact]
        public void ElMazoDeOrden7TieneCartasQueCompartenUnSoloSimbolo()
        {
            Mazo mazo = new Mazo(7);

            Assert.Equal(57, mazo.Cartas.Count);
            Assert.All(mazo.Cartas, c => Assert.Equal(8, c.Simbolos.Distinct().Count()));
            Assert.All(mazo.Cartas, c => Assert.All(c.Simbolos, s => Assert.InRange(s, 0, 56)));
            for (int i = 0; i < 57; i++)
            {
                for (int j = i + 1; j < 57; j++)
                {
                    Assert.Single(mazo.Cartas[i].Simbolos.Intersect(mazo.Cartas[j].Simbolos));
                }
            }
            Carta carta = mazo.Cartas[10];
            Assert.True(carta.Contiene(carta.Simbolos[3]));
            Assert.Equal("X" + (carta.Simbolos[0] + 1).ToString("000") + ".png", ((Xamarin.Forms.FileImageSource)carta.Imagen(0).Source).File);
        }

        [Fact]
        public void CadaPremioVaAlTesoroQueNombra()
        {
            Jugador jugador = new Jugador();
            foreach (Hito hito in Enumerable.Range(1, 20).Select(id => new Hito() { Id = id }))
            {
                jugador.Premiar(hito.Premio());
            }

            // 1-3, 13-16, 18-19: coins; 4, 5, 10: Jojas3; 6, 7, 11: Jojas1; 8, 9, 12: Jojas2; 17, 20: ingots.
            Assert.Equal(5 + 5 + 5 + 5 + 50 + 5 + 50 + 5 + 50, jugador.Monedas);
            Assert.Equal(5 + 15 + 1, jugador.Joyas1);
            Assert.Equal(5 + 15 + 1, jugador.Joyas2);
            Assert.Equal(5 + 15 + 1, jugador.Joyas3);
            Assert.Equal(2, jugador.Lingotes);
            Assert.Equal(0, jugador.Diamantes);
        }

        [Fact]
        public void LosHitosSeAnadenConSuFecha()
        {
            Jugador jugador = new Jugador();
            Assert.Null(jugador.HitosConseguidos);

            jugador.AsignarHitoRecuperado(13, 2, new DateTime(2026, 1, 5));
            jugador.AsignarHito(4, 2);

            Assert.Equal(new[] { 13, 4 }, jugador.HitosConseguidos.Select(h => h.IdHito));
            Assert.Equal(new DateTime(2026, 1, 5), jugador.HitosConseguidos[0].Fecha);
            Assert.Equal(DateTime.Today, jugador.HitosConseguidos[1].Fecha);
            Assert.All(jugador.HitosConseguidos, h => Assert.Equal(2, h.numJugador));
        }
    }
}
