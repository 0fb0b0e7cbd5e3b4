using System;
using Xamarin.Forms;

namespace generica
{
    /// <summary>
    /// Calls the callback every interval through Device.StartTimer until Stop; with continuo
    /// false it calls it once.
    /// </summary>
    public class DeviceTimer
    {
        private readonly Action Callback;
        private readonly bool Continuo;
        private bool Activo;

        public DeviceTimer(Action callback, TimeSpan intervalo, bool continuo, bool iniciar)
        {
            Callback = callback;
            Continuo = continuo;
            Activo = iniciar;

            if (Activo)
            {
                Device.StartTimer(intervalo, () =>
                {
                    // A stopped timer gives no further tick.
                    if (!Activo)
                    {
                        return false;
                    }
                    Callback();
                    return Activo && Continuo;
                });
            }
        }

        public void Stop()
        {
            Activo = false;
        }
    }
}
