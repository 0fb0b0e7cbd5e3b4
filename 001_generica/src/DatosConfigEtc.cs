/*
 * Static helpers that block repeated taps, either by disabling a button or by hiding it with its
 * images, and then restore it after a short timer.
 */
using System;
using Xamarin.Forms;

namespace generica
{
    public class DatosConfigEtc
    {
        private const int SEGUNDOSDOBLECLICK = 3;
        private const int SEGUNDOSPOSPOSICION = 2;

        public static void EvitarDobleClick(Object sender)
        {
            ((Button)sender).IsEnabled = false;
            // The span is 3 seconds plus 100 ms, so 3.1 s; returning false from the callback makes
            // Device.StartTimer run it only once.
            Device.StartTimer(new TimeSpan(0, 0, 0, SEGUNDOSDOBLECLICK, 100), () =>
            {
                ((Button)sender).IsEnabled = true;
                return false;
            });
        }

        public static void PosponerBoton(Button boton, Image imagen, Image imagenVideo = null)
        {
            imagen.IsVisible = false;
            boton.IsVisible = false;
            boton.IsEnabled = false;

            if(imagenVideo != null)
            {
                imagenVideo.IsVisible = false;
            }

            // Restores the button and images after 2.1 s; the optional video image is shown again
            // only when it was passed in.
            Device.StartTimer(new TimeSpan(0, 0, 0, SEGUNDOSPOSPOSICION, 100), () =>
            {
                boton.IsEnabled = true;
                boton.IsVisible = true;
                imagen.IsVisible = true;
                if (imagenVideo != null)
                {
                    imagenVideo.IsVisible = true;
                }
                return false;
            });
        }
    }
}
