using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace generica
{
    /// <summary>
    /// The deck of a projective plane of order n (n prime): n*n+n+1 cards of n+1 symbols, and any
    /// two cards share exactly one symbol. With n = 7 there are 57 cards of 8 symbols.
    /// </summary>
    public class Mazo
    {
        public List<Carta> Cartas;

        public Mazo(int n)
        {
            Cartas = new List<Carta>();

            // Symbol x*n+y is the point (x,y); symbol n*n+m is the point at infinity of slope m,
            // and n*n+n the one of the vertical lines.
            for (int m = 0; m < n; m++)
            {
                for (int b = 0; b < n; b++)
                {
                    List<int> simbolos = new List<int>() { n * n + m };
                    for (int x = 0; x < n; x++)
                    {
                        simbolos.Add(x * n + (m * x + b) % n);
                    }
                    Cartas.Add(new Carta(simbolos));
                }
            }
            for (int x = 0; x < n; x++)
            {
                List<int> simbolos = new List<int>() { n * n + n };
                for (int y = 0; y < n; y++)
                {
                    simbolos.Add(x * n + y);
                }
                Cartas.Add(new Carta(simbolos));
            }
            Cartas.Add(new Carta(Enumerable.Range(n * n, n + 1).ToList()));
        }
    }

    public class Carta
    {
        /// <summary>
        /// Slot 0 is the centre of the card, slots 1 to n go around it.
        /// </summary>
        public int[] Simbolos;

        public Carta(List<int> simbolos)
        {
            Simbolos = simbolos.ToArray();
        }

        public bool Contiene(int simbolo)
        {
            return Simbolos.Contains(simbolo);
        }

        /// <summary>
        /// Symbol 0 is drawn by X001.png, symbol 56 by X057.png.
        /// </summary>
        public ImageSource Fuente(int j)
        {
            return ImageSource.FromFile("X" + Utils.Funciones.MinLen((Simbolos[j] + 1).ToString(), 3, '0') + ".png");
        }

        public Image Imagen(int j)
        {
            return new Image() { Source = Fuente(j) };
        }
    }
}
