/*
 * Shows a streak popup: a two-week calendar grid marks which days fall inside the streak, the
 * labels show the coins earned, and the OK button closes the popup and then opens a milestone
 * popup if milestones were passed in.
 */
using generica.Clases;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpPageRacha : Rg.Plugins.Popup.Pages.PopupPage
    {
        List<Hito> ListaHitos = new List<Hito>();
        public PopUpPageRacha(int numDias, List<Hito> listaHitos = null)
        {
            
            // May be null, so OkClicked checks it before opening the milestone popup.
            ListaHitos = listaHitos;
            InitializeComponent();
            // Rellenar el calendario
            int diaSemana = (int)DateTime.Today.DayOfWeek -1; 
            // DayOfWeek counts Sunday as 0, so subtracting one and wrapping Sunday to 6 makes
            // Monday column 0.
            if(diaSemana == -1)
            {
                diaSemana = 6;
            }
            // Columns run Monday to Sunday; row 1 is the current week and row 0 the previous week.
            for (int i = 0; i <= 6; i++)
            {
                for (int j = 0; j <=1; j++)
                {
                    // Determinar la imagen de cada día en función de los días pasados y de los días de la racha
                    string imgDia = "dia_ok.png";
                    if(j == 1 && i>diaSemana)
                        imgDia = "dia_ko";
                    // Only the numDias days ending today stay ok; e.g. Tuesday (diaSemana 1) with
                    // numDias 5 keeps this week's Monday and Tuesday plus last week's Friday to
                    // Sunday.
                    if (j == 1 && i <= (diaSemana - numDias) )
                        imgDia = "dia_ko";
                    if (j == 0 && i <= (diaSemana+7-numDias))
                        imgDia = "dia_ko";
                    Image cuadrat = new Image { Source = imgDia, Margin=1 };
                    GridDias.Children.Add(cuadrat, i, j);
                    Label diaCalendario1 = new Label();
                    // Offset from today: j=1, i=diaSemana gives 0 (today); j=0, i=0 gives last
                    // week's Monday.
                    diaCalendario1.Text = (DateTime.Today.AddDays((j*7)+i-7-diaSemana)).Day.ToString();
                    diaCalendario1.VerticalOptions = LayoutOptions.Center;
                    diaCalendario1.HorizontalOptions = LayoutOptions.Center;
                    diaCalendario1.FontSize = 18;
                    diaCalendario1.TextColor = Color.Black;
                    diaCalendario1.TranslationY = 4;

                    GridDias.Children.Add(diaCalendario1, i, j);
                }                
            }
            lblMonedas1.Text = "  "+ numDias.ToString() + " " + Idiomas.Textos.Mensaje_DiasX + " " + Utils.Configuracion.MonedasPorDiaConsecutivo.ToString() + " = ";
            // Coins are days times the per-day amount, e.g. 3 days at 10 gives 30.
            lblMonedas2.Text = " x " + (numDias * Utils.Configuracion.MonedasPorDiaConsecutivo).ToString() + "  "; ;
            lblTituloRacha.Text = "¡" + numDias.ToString() + " "+ Idiomas.Textos.Mensaje_DiasConsecutivos +"!";
        }

        void OkClicked(System.Object sender, System.EventArgs args)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            if (ListaHitos != null && ListaHitos.Count>0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopUpPageLogro(ListaHitos), true);
            }
            
        }
    }
}
