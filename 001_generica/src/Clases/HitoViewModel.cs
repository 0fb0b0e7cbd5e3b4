/*
 * Display form of an achievement, adding its obtained date as text and a title colour derived from
 * the background.
 */
using System;
using Xamarin.Forms;

namespace generica.Clases
{
    public class HitoViewModel
    {
        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        
        public string Nombre { get; set; }
        
        public string Descripcion { get; set; }
        
        public string Imagen { get; set; }
        
        public Color ColorFondo { get; set; }

        public string StrFecha { get { return Fecha.ToString("d"); } set { } }

        public Color ColorFondoTitulo { get {
                // The title is the background darkened by 0.1 luminosity, or lightened by 0.1
                // instead when darkening would fall below 0.2. For example, 0.5 gives 0.4, and
                // 0.25 gives 0.35. The setter ignores assignments.
                double luminosidadFondo = ColorFondo.Luminosity - 0.1;
                if (luminosidadFondo<0.2)
                    luminosidadFondo = ColorFondo.Luminosity + 0.1;
                return ColorFondo.WithLuminosity(luminosidadFondo); } set { } }
    }
}
