/*
 * Checks two game rules: a Mazo of order 7 must give 57 cards of 8 distinct symbols from 0 to 56,
 * where any two cards share exactly one symbol, and the prizes of achievements 1 to 20, paid to a
 * new Jugador, must add up to fixed totals per treasure.
 */
using System.Linq;
using generica.Clases;
using Xunit;

namespace generica.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the deck and the prizes of the achievements.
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
                // Starting j at i + 1 checks each pair of cards once, which is 57 * 56 / 2 = 1596
                // pairs.
                for (int j = i + 1; j < 57; j++)
                {
                    Assert.Single(mazo.Cartas[i].Simbolos.Intersect(mazo.Cartas[j].Simbolos));
                }
            }
            Carta carta = mazo.Cartas[10];
            Assert.True(carta.Contiene(carta.Simbolos[3]));
            // The image name is X plus the symbol plus one, in three digits, so symbol 4 gives
            // X005.png.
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

            // 1-3, 13-16, 18-19: coins; 4, 5, 10: Joyas3; 6, 7, 11: Joyas1; 8, 9, 12: Joyas2; 17, 20: ingots.
            Assert.Equal(5 + 5 + 5 + 5 + 50 + 5 + 50 + 5 + 50, jugador.Monedas);
            Assert.Equal(5 + 15 + 1, jugador.Joyas1);
            Assert.Equal(5 + 15 + 1, jugador.Joyas2);
            Assert.Equal(5 + 15 + 1, jugador.Joyas3);
            Assert.Equal(2, jugador.Lingotes);
            // No achievement from 1 to 20 pays diamonds.
            Assert.Equal(0, jugador.Diamantes);
        }
    }
}
