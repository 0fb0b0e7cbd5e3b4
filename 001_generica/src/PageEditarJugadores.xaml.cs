/*
 * Shows a modal page for editing one player's name and color, with an ad banner at the top. Color
 * taps change the player's color in the shared configuration right away, so Cancel and Exit
 * restore the color read when the page opened. The name is checked on every keystroke, but only
 * for on-screen feedback. Save checks it again, registers a new name in the records, writes the
 * configuration, closes the page and refreshes the pages that opened it.
 */
using MarcTron.Plugin;
using MarcTron.Plugin.Controls;
using MarcTron.Plugin.Extra;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using generica.Clases;
using System.Resources;
using Xamarin.Essentials;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageEditarJugadores : ContentPage
    {
        /// <summary>
        /// Banner created and placed in code rather than in XAML.
        /// </summary>
        MTAdView anuncio;
        public DatosGlobales datosGlobales;
        /// <summary>
        /// Player numbers run from 1 to 4, as the loops over JugadorNum below show.
        /// </summary>
        public int NumJugador;
        /// <summary>
        /// Both parent pages are optional, and either may be null; after a save, each one that is
        /// present is told to refresh its names and colors.
        /// </summary>
        PageJugar PJugar;
        PageEditarAllJugadores PEditarAll;
        /// <summary>
        /// The color index read when the page opened, used by Cancel and Exit to undo color taps.
        /// </summary>
        private int iColorOriginal;

        public PageEditarJugadores(DatosGlobales datosGlobales, int numJugador, PageJugar pjugar = null, PageEditarAllJugadores pEditarAll = null)
        {
            NumJugador = numJugador;
            PJugar = pjugar;
            PEditarAll = pEditarAll;
            this.datosGlobales = datosGlobales;
            // InitializeComponent has to run before the next lines, because it creates eNombre,
            // lTitulo, butColor and gridBanner.
            InitializeComponent();
            eNombre.Text = datosGlobales.config.JugadorNum(NumJugador).Nombre;
            lTitulo.Text = Idiomas.Textos.Titulo_EditarJugador + " " + NumJugador.ToString();
            butColor.BackgroundColor = datosGlobales.config.JugadorNum(NumJugador).SuColor;
            iColorOriginal = datosGlobales.config.JugadorNum(NumJugador).iColor;

            anuncio = new MTAdView();
            anuncio.AdsId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
            anuncio.AdSize = BannerSize.SmartBanner;
            anuncio.BackgroundColor = Color.Yellow;
            // Placed at column 0, row 0 of gridBanner.
            gridBanner.Children.Add(anuncio, 0, 0);

            // For these two languages the title gets a fixed font size of 28.
            if (Idiomas.Textos.Idioma == "Ruso" || Idiomas.Textos.Idioma == "Ucraniano")
            {
                lTitulo.FontSize = 28;
            }
        }

        /// <summary>
        /// If the name is unchanged, validation and registration are skipped, but the name, records
        /// and configuration are still written. A changed name must be well formed, free in all
        /// four record tables and not reserved. It is then passed to AddUsuario along with the old
        /// name, and a negative result stops everything before anything is saved.
        /// </summary>
        private async Task Guardar()
        {
            // Si no se ha modificado, sale
            if (datosGlobales.config.JugadorNum(NumJugador).Nombre != eNombre.Text)
            {
                if (NombreCorrecto(eNombre.Text) && UsuarioLibreTodas(eNombre.Text) && !NombreNoPermitido(eNombre.Text))
                {
                    var rec = new Records(0);
                    if (await rec.AddUsuario(eNombre.Text, datosGlobales.TablaRecordsDebajo, datosGlobales.config.JugadorNum(NumJugador).Nombre) < 0)
                    {
                        // No graba nada
                        return;
                    }
                }
                else
                {
                    await DisplayAlert("Error", Idiomas.Textos.RegistroUsuarioError_UsuarioNoPermitido, "OK");
                    return;
                }
            }

            // This only runs once any registration has succeeded, so the stored name never gets
            // ahead of the records.
            datosGlobales.config.JugadorNum(NumJugador).Nombre = eNombre.Text;
            datosGlobales.SubirTodosLosRecords();
            datosGlobales.ActualizarConfig();

            // Lo guarda y sale
            Navigation.PopModalAsync();

            // Runs after PopModalAsync has been called without being awaited, so the parent pages
            // refresh while the page is closing.
            if (PJugar != null)
                PJugar.ActualizarNombresYColores();
            if (PEditarAll != null)
                PEditarAll.ActualizarNombresYColores();
        }

        private async void OnButtonClickedGuardar(object sender, EventArgs args)
        {
            // The button stays off while the name is registered, so a second tap saves nothing twice.
            ((Button)sender).IsEnabled = false;
            // The button is enabled again even when Guardar returns early, so the user can correct
            // the name and retry.
            await Guardar();
            ((Button)sender).IsEnabled = true;
        }

        private void OnButtonClickedCancelar(object sender, EventArgs args)
        {
            // Vuelve a poner el color inicial
            if (iColorOriginal > 0)
                DefinirColor(iColorOriginal);
            // No lo guarda y sale
            Navigation.PopModalAsync();
            
        }

        void OnButtonClickedColor1(object sender, EventArgs args)
        {
            DefinirColor(1);
        }
        void OnButtonClickedColor2(object sender, EventArgs args)
        {
            DefinirColor(2);
        }
        void OnButtonClickedColor3(object sender, EventArgs args)
        {
            DefinirColor(3);
        }
        void OnButtonClickedColor4(object sender, EventArgs args)
        {
            DefinirColor(4);
        }
        void OnButtonClickedColor5(object sender, EventArgs args)
        {
            DefinirColor(5);
        }
        void OnButtonClickedColor6(object sender, EventArgs args)
        {
            DefinirColor(6);
        }
        void OnButtonClickedColor7(object sender, EventArgs args)
        {
            DefinirColor(7);
        }
        void OnButtonClickedColor8(object sender, EventArgs args)
        {
            DefinirColor(8);
        }

        /// <summary>
        /// Refuses a color that any of the other three players already holds. For example, if
        /// player 1 has iColor 3 and player 2 taps color 3, nothing changes.
        /// </summary>
        private void DefinirColor(int i)
        {
            for (int j = 1; j < 5; j++)
            {
                if (j != NumJugador && i == datosGlobales.config.JugadorNum(j).iColor)
                    return;
            }
            datosGlobales.config.JugadorNum(NumJugador).iColor = i;
            // The button shows SuColor, which is read back after setting iColor, so the preview
            // matches what is stored.
            butColor.BackgroundColor = datosGlobales.config.JugadorNum(NumJugador).SuColor;
        }

        private void OnButtonClickedSalir(object sender, EventArgs args)
        {
            // Vuelve a poner el color inicial, como Cancelar
            if (iColorOriginal > 0)
                DefinirColor(iColorOriginal);
            // No lo guarda y sale
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Checks run in order, and the first failure sets the message. The format is checked even
        /// for the unchanged current name. The other checks only apply when the text differs from
        /// the stored name. DarkRed marks invalid, reserved or locally duplicated names, and
        /// OrangeRed marks names already taken in the records.
        /// </summary>
        private void OnTextChangedENombre(object sender, EventArgs args)
        {
            // Si lo que ha metido no tiene un formato correcto, pone mensaje explicandolo
            if (!NombreCorrecto(eNombre.Text))
            {
                lMensaje.Text = Idiomas.Textos.RegistroUsuarioError_LetrasyNumeros;
                eNombre.TextColor = Color.DarkRed;
                return;
            }
            // Si el nombre de usuario está prohibido, pone mensaje al respecto
            else if (datosGlobales.config.JugadorNum(NumJugador).Nombre != eNombre.Text && NombreNoPermitido(eNombre.Text))
            {
                lMensaje.Text = "Nombre de usuario no permitido";
                eNombre.TextColor = Color.DarkRed;
                return;
            }
            // Si es un nombre de usuario usado en otro de los jugadores, pone mensaje al respecto
            else if (datosGlobales.config.JugadorNum(NumJugador).Nombre != eNombre.Text &&
                (datosGlobales.config.JugadorNum(1).Nombre == eNombre.Text || datosGlobales.config.JugadorNum(2).Nombre == eNombre.Text ||
                datosGlobales.config.JugadorNum(3).Nombre == eNombre.Text || datosGlobales.config.JugadorNum(4).Nombre == eNombre.Text))
            {
                lMensaje.Text = Idiomas.Textos.RegistroUsuarioError_UsuarioYaRegistradoDispositivo;
                eNombre.TextColor = Color.DarkRed;
                return;
            }
            // Sino, si el nombre de usuario no esta libre lo indica
            else if (datosGlobales.config.JugadorNum(NumJugador).Nombre != eNombre.Text && !UsuarioLibreTodas(eNombre.Text))
            {
                lMensaje.Text = Idiomas.Textos.RegistroUsuarioError_UsuarioNoDisponible;
                eNombre.TextColor = Color.OrangeRed;
                return;
            }
            else
            {
                lMensaje.Text = "";
                eNombre.TextColor = Color.Black;
            }
        }

        /// <summary>
        /// Accepts 4 to 10 ASCII letters or digits. For example, "Ana1" passes, while "Ana" (too
        /// short) and "ab_12" (underscore) fail.
        /// </summary>
        private bool NombreCorrecto(string nombre)
        {
            // Usuario (minusculas, mayúsculas y números)
            if (!System.Text.RegularExpressions.Regex.IsMatch(nombre, "^[a-zA-Z0-9]*$"))
                        return false;

            // Entre 4 y 10 caracteres
            if (nombre.Length < 4)
                return false;
            if (nombre.Length > 10)
                return false;

            return true;
        }

        /// <summary>
        /// A name counts as free only if it is free in all four record tables.
        /// </summary>
        private bool UsuarioLibreTodas(string nombre)
        {
            return Records.UsuarioLibre(nombre, datosGlobales.TablaRecordsDebajo)
                && Records.UsuarioLibre(nombre, datosGlobales.TablaRecordsEncima)
                && Records.UsuarioLibre(nombre, datosGlobales.TablaRecordsTotal)
                && Records.UsuarioLibre(nombre, datosGlobales.TablaRecordsMonedas);
        }

        /// <summary>
        /// Rejects, ignoring case, the default-style names for players 1 to 4. For example,
        /// "player2" becomes "PLAYER2" and is rejected, while "Player5" is allowed.
        /// </summary>
        private bool NombreNoPermitido(string usuario)
        {
            for (int i=1; i < 5; i++)
            {
                if ((usuario.ToUpper() == "JUGADOR" + i.ToString()) || (usuario.ToUpper() == "PLAYER" + i.ToString()) 
                    || (usuario.ToUpper() == Idiomas.Textos.Jugador.ToUpper() + i.ToString()))
                    return true;
            }
            return false;
        }
    }

}
