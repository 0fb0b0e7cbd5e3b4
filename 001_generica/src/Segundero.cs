/*
 * Counts down a given number of seconds on two device timers, one ticking each second and one each
 * 100 ms. Each second it advances the progress bar and moves and shrinks a rectangle. When the
 * time runs out, or terminar is called, it stops both timers, calls the delegate given to the
 * constructor and hides the rectangle. Callers can read elapsed seconds and tenths, give time back
 * with IncrementarSegundos, or stop the timers with Stop, which does not call the delegate.
 */
using System;
using Xamarin.Forms;

namespace generica
{
    public class Segundero
    {
        public delegate void Delegado();
        public delegate void DelegadoAviso(int s);

        private DeviceTimer devTimSegunderoRes;
        private DeviceTimer devTimDecimeroRes;

        private int SegsTranscurridos;
        private int DecsTranscurridas;
        private Segundero.Delegado FuncionAInvocar;
        private Segundero.DelegadoAviso Aviso;

        private int Segundos = 30;
        private Xamarin.Forms.ProgressBar BarraProgreso;
        private Xamarin.Forms.Shapes.Rectangle RecBarra;
        private double Alto;
        private double Ancho;

        public Segundero(Segundero.Delegado delegado, Segundero.DelegadoAviso delegadoAv,
            Xamarin.Forms.ProgressBar progressBar, Xamarin.Forms.Shapes.Rectangle recBarra, 
            Xamarin.Forms.Label prgBar2Label,
            int segs, double alto, double ancho)
        {
            BarraProgreso = progressBar;

            FuncionAInvocar += delegado;
            Aviso += delegadoAv;

            Segundos = segs;
            SegsTranscurridos = 0;
            DecsTranscurridas = 0;

            RecBarra = recBarra;
            RecBarra.IsVisible = true;

            Alto = alto;
            Ancho = ancho;

            devTimSegunderoRes = new DeviceTimer(
                unSegundo,
                new TimeSpan(0, 0, 1), true, true);

            devTimDecimeroRes = new DeviceTimer(
                unaDecima,
                new TimeSpan(0, 0, 0, 0, 100), true, true);
        }

        private void unaDecima()
        {
            DecsTranscurridas++; // cada 100 ms
        }

        private void unSegundo()
        {
            SegsTranscurridos++;

            int aux = Segundos - SegsTranscurridos;

            if (BarraProgreso != null)
            {
                // Fraction of time used: 6 of 30 seconds gives 0.2; the cast to double avoids
                // integer division.
                BarraProgreso.Progress = (double)SegsTranscurridos / Segundos;
            }

            if (SegsTranscurridos >= Segundos)
            {
                devTimSegunderoRes.Stop();
                devTimDecimeroRes.Stop();

                FuncionAInvocar();

                RecBarra.ScaleYTo(0.0, 250);
                RecBarra.IsVisible = false;
            }

            if (aux > 0)
            {
                // With 30 seconds and 6 elapsed, aux is 24, so the rectangle moves to x = Ancho -
                // 50, y = 0.2 * Alto and shrinks to 0.8 of its height. It drops and shortens as
                // time passes.
                RecBarra.TranslateTo(Ancho - 50, Alto * (Segundos - aux) / Segundos, 250);
                RecBarra.ScaleYTo(1.0 * aux / Segundos, 250);
            }
            else
            {
                RecBarra.ScaleYTo(0.0, 250);
                RecBarra.IsVisible = false;
            }
        }

        public int getSegsTranscurridos()
        {
            return SegsTranscurridos;
        }

        public int getDecsTranscurridas()
        {
            return DecsTranscurridas;
        }

        public void Stop()
        {
            devTimSegunderoRes.Stop();
            devTimDecimeroRes.Stop();
        }

        /*
         * Termina el segundero antes de agotar el tiempo.
         * Se ejecutará la función que se le fue pasada al constructor.
         */
        public bool terminar()
        {
            // Returns false once the countdown is over. Setting SegsTranscurridos to Segundos
            // below makes any later call return false too, so the delegate runs only once.
            if (SegsTranscurridos >= Segundos)
            {
                return false;
            }

            devTimSegunderoRes.Stop();
            devTimDecimeroRes.Stop();

            FuncionAInvocar();

            SegsTranscurridos = Segundos;

            RecBarra.ScaleYTo(0.0, 250);
            RecBarra.IsVisible = false;

            return true;
        }

        public void IncrementarSegundos(int incremento)
        {
            // Lowering the elapsed count gives time back: with 30 seconds, 25 elapsed and an
            // increment of 10, elapsed becomes 15, leaving 15 seconds; it is held at zero or
            // above.
            SegsTranscurridos -= incremento;

            if (SegsTranscurridos < 0)
            {
                SegsTranscurridos = 0;
            }
        }

        public void ReiniciarDecimas()
        {
            DecsTranscurridas = 0;
        }
    }
}
