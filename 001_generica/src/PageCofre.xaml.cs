/*
 * Shows the current player's coins, jewels, ingots and diamonds, plus a two-week calendar of their
 * daily streak and the coins it earns. The constructor labels the four player buttons, highlights
 * the active one and fills the data. Each player button sets config.JugadorActual, then calls
 * ActualizarDatos and ActualizarAspectoBotones, so every view reads the same shared player object.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static generica.Utils.Funciones;

using generica.Idiomas;

namespace generica
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageCofre : ContentPage
    {
        public DatosGlobales datosGlobales;
        /// <summary>
        /// Player buttons in order: index i is player i+1. Both the labelling loop and the
        /// highlight loop depend on this order.
        /// </summary>
        List<Button> BotonesJugs;

        public PageCofre(DatosGlobales datosGlobales)
        {
            // Stored before any refresh runs, because every refresh method reads the players from
            // this shared config.
            this.datosGlobales = datosGlobales;
            InitializeComponent();


            BotonesJugs = new List<Button>();
            BotonesJugs.Add(bJugador01);
            BotonesJugs.Add(bJugador02);
            BotonesJugs.Add(bJugador03);
            BotonesJugs.Add(bJugador04);

            for (int i = 0; i < 4; i++)
            {
                // JugadorNum is 1-based, hence i+1. "Jugador" and "Player" become "Jug" before
                // Left(…, 4) is applied, so the label fits on the button.
                BotonesJugs[i].Text = Left(datosGlobales.config.JugadorNum(i+1).Nombre.Replace("Jugador","Jug").Replace("Player", "Jug"),4);
            }
            
            ActualizarAspectoBotones();

            ActualizarDatos();

        }


        /// <summary>
        /// Called on first load and after every player switch. It rewrites all the labels from
        /// JugadorActual and adds the calendar cells to GridDias.
        /// </summary>
        private void ActualizarDatos()
        {
            lblMonedas.Text = "x " + datosGlobales.config.JugadorActual.Monedas.ToString();
            lblJoyas1.Text = "x " + datosGlobales.config.JugadorActual.Joyas1.ToString();
            lblJoyas2.Text = "x " + datosGlobales.config.JugadorActual.Joyas2.ToString();
            lblJoyas3.Text = "x " + datosGlobales.config.JugadorActual.Joyas3.ToString();
            lblLingotes.Text = "x " + datosGlobales.config.JugadorActual.Lingotes.ToString();
            lblDiamantes.Text = "x " + datosGlobales.config.JugadorActual.Diamantes.ToString();

            int racha;
            bool hoy=false;
            
            // Days since the streak's last recorded day. 1 means it ended yesterday and can still
            // continue. More than 1 means it is broken. 0 or less means today already counts.
            int ultimadiaracha = (DateTime.Today - datosGlobales.config.JugadorActual.FechaFinRacha).Days;
            if (ultimadiaracha == 1)
            {
                // Example: the streak started 3 days ago and ended yesterday, so racha = 3+1 = 4.
                // Today is counted ahead of time, but hoy stays false.
                racha = (DateTime.Today - datosGlobales.config.JugadorActual.FechaIniRacha).Days+1;
            }else if (ultimadiaracha > 1)
            {
                // After a gap, only today is shown as a possible streak.
                racha = 1;
            }
            else
            {
                racha = (DateTime.Today - datosGlobales.config.JugadorActual.FechaIniRacha).Days+1;
                // hoy marks that today is already in the streak. It shows the check image and
                // stops today's cell from being drawn as pending.
                hoy = true;
            }


            int hoy1;
            {
                DateTime now = DateTime.Today;
                //Se la manera. 0 es lunes hasta 6 que es domingo
                hoy1 = (int)now.DayOfWeek - 1;
                // DayOfWeek numbers Sunday as 0. The subtraction gives -1 for Sunday, so it is
                // moved to 6 to make the week run Monday to Sunday.
                if (hoy1 == -1) { hoy1 = 6; }


                // Columns x are weekdays. Row y=0 is the previous week and y=1 is the current
                // week.
                for (int x = 0; x < 7; x++)
                {
                    for (int y = 0; y < 2; y++)
                    {
                        string imagen = "dia_ok.png";
                        if (y == 1 && x > hoy1)
                        {
                            imagen = "dia_ko"; //Futuro
                        }
                        // Example: Wednesday (hoy1=2) with racha=4. In row 1 no cell is at or
                        // before -2, so none is cut here, and x>2 are future days. In row 0, x<=5
                        // is marked ko, which leaves only Sunday (x=6). That gives the 4 days
                        // Sunday through Wednesday.
                        if (y == 1 && x <= hoy1 - racha)
                        {
                            imagen = "dia_ko"; //Racha terminada
                        }
                        if (y == 0 && x <= ((hoy1 + 7) - racha)) //La semana anterior
                        {
                            imagen = "dia_ko"; //Racha terminada
                        }
                        // When today is not yet claimed, its cell is shown as pending.
                        if (!hoy && y == 1 && x == hoy1)
                        {
                            imagen = "dia_no";
                        }


                        Image imgdia = new Image
                        {
                            Source = imagen,
                            Margin = 1
                        };
                        GridDias.Children.Add(imgdia, x, y);

                        Label lblDia2 = new Label();
                        now = DateTime.Today;
                        // The offset is 0 for today's cell (y=1, x=hoy1). For Monday of the
                        // previous week (y=0, x=0) it is -7-hoy1.
                        now = now.AddDays((y * 7) + x - 7 - hoy1);
                        lblDia2.Text = now.Day.ToString();
                        lblDia2.VerticalOptions = LayoutOptions.Center;
                        lblDia2.HorizontalOptions = LayoutOptions.Center;
                        lblDia2.FontSize = 18;
                        lblDia2.TextColor = Color.Black;
                        lblDia2.TranslationY = 4;


                        if (!hoy && y == 1 && x == hoy1)
                        {
                            lblDia2.Text = "¿?";
                        }
                        GridDias.Children.Add(lblDia2, x, y);


                    }

                }

                // Coins earned are the streak length times MonedasPorDiaConsecutivo. With 5 coins
                // per day, a 4-day streak shows "x 20".
                lblRacha1.Text = "  " + racha.ToString() + " " + Textos.Cofre_DiasX + " " + Utils.Configuracion.MonedasPorDiaConsecutivo.ToString() + " = ";
                lblRacha2.Text = " x " + (racha * Utils.Configuracion.MonedasPorDiaConsecutivo).ToString() + "  ";
                imgCheckRacha.IsVisible = hoy;

            }


        }

        private void ActualizarAspectoBotones()
        {
            for (int i = 0; i < 4; i++)
            {
                // Player Ids are assumed to be 1 to 4, matching button index i+1. The button of
                // the active player is yellow and all the others are gray.
                if (datosGlobales.config.JugadorActual.Id == (i + 1))
                {
                    BotonesJugs[i].BackgroundColor = Color.FromHex("#D6D600");
                }
                else 
                {
                    BotonesJugs[i].BackgroundColor = Color.Gray;
                }
            }
        }

        /// <summary>
        /// //Salimos
        /// </summary>
        void OnButtonClickedSalir(System.Object sender, System.EventArgs args)
        {
            // Closes this page, which is assumed to have been pushed modally.
            Navigation.PopModalAsync();
        }


        void OnButtonClickedJug1(System.Object sender, System.EventArgs args)
        {
            // The shared current player changes first, so both refresh calls below read the player
            // just chosen.
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador1;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        void OnButtonClickedJug2(System.Object sender, System.EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador2;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        void OnButtonClickedJug3(System.Object sender, System.EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador3;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

        void OnButtonClickedJug4(System.Object sender, System.EventArgs args)
        {
            datosGlobales.config.JugadorActual = datosGlobales.config.Jugador4;
            ActualizarDatos();
            ActualizarAspectoBotones();
        }

    }
}
