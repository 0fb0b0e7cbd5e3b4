/*
 * Shows the score and record text in a popup; pressing OK closes it and opens the streak popup
 * when the day count is positive, otherwise the achievement popup if milestones exist.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using generica.Clases;
using generica.Idiomas;

namespace generica
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PopUpPageResultado : PopupPage
	{
		int NumDias = 0;
		List<Hito> ListaHitos = new List<Hito>();
		public PopUpPageResultado(string puntuacion, string record, int numDias = 0, List<Hito> listaHitos = null)
		{
			this.NumDias = numDias;
			// Stays null when the caller omits it, which is why OkClicked tests it before opening
			// the achievement popup.
			this.ListaHitos = listaHitos;

			InitializeComponent();
			
			lblMensajeEmergente.Text = puntuacion;
			lblMensajeRecord.Text = record;
		}
		
		void OkClicked(object sender, EventArgs args)
		{
			Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
			// A positive day count wins: with 3 days and two milestones the streak popup opens and
			// receives the milestones.
			if (this.NumDias > 0)
			{
				Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopUpPageRacha(this.NumDias, this.ListaHitos));
			}
			else
			{
				if (this.ListaHitos != null && this.ListaHitos.Count > 0)
				{
					Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopUpPageLogro(this.ListaHitos));
				}
			}
		}
	}
}
