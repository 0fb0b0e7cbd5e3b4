/*
 * Code-behind for a modal page that shows leaderboards as fixed-width text. The constructor stores
 * the shared DatosGlobales, renders TablaRecordsDebajo, marks bTipo2 as selected and shows the
 * second button row only in advanced-games mode. Each OnButtonClickedTipo handler resets all
 * button colors through DesenfocarTodos, highlights the pressed button and passes a different
 * DatosGlobales leaderboard to MostrarTabla.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml.Internals;

namespace generica
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageTablaRecords : ContentPage
	{
		public DatosGlobales datosGlobales;

		private int IdTabla = 2;

		public PageTablaRecords(DatosGlobales datosGlobales)
		{
			InitializeComponent();

			this.datosGlobales = datosGlobales;

			MostrarTabla(datosGlobales.TablaRecordsDebajo);
			// Passing bTipo2 as sender gives it the selected style, and the handler renders
			// TablaRecordsDebajo again. The handler casts sender to Button, so sender must be a
			// Button.
			OnButtonClickedTipo2(bTipo2, null);

			gridBotonera2.IsVisible = datosGlobales.ModoJuegosAvanzados;

			datosGlobales.GetLeaderboardPipe();
		}

		public void MostrarTabla(Clases.LeaderboardPipe leaderboardPipe)
		{
			string datos = "";
			// This width is used only when there are no entries, and in that case the label is set
			// to an empty string.
			int l = 3;
			if (datosGlobales != null &&
				leaderboardPipe != null && leaderboardPipe.lEntryPipe != null && leaderboardPipe.lEntryPipe.Count > 0)
			{
				// The digit count of the first entry's score sets the score column width, and the
				// name column gets 17 minus that. For example, a first score of 12345 gives l = 5,
				// so names get width 12 and scores get width 5.
				l = leaderboardPipe.lEntryPipe[0].score.ToString().Length;

				foreach (Clases.EntryPipe entryPipe in leaderboardPipe.lEntryPipe)
				{
					// Position is zero-based, so it is shown plus one, with width 3 and '0' as the
					// fill character.
					datos += generica.Utils.Funciones.MinLen((entryPipe.position + 1).ToString(), 3, '0');
					datos += " " + generica.Utils.Funciones.MinLen(entryPipe.name.ToUpper(), 17 - l, ' ');
					datos += " " + generica.Utils.Funciones.MinLen(entryPipe.score.ToString(), l, '0');
					datos += "\n";
					// Stops after the entry whose position reaches 49, so positions running from 0
					// give at most 50 rows.
					if (entryPipe.position >= 49)
						break;
				}
			}

			lTablaRecords.Text = datos;
		}

		void OnButtonClickedSalir(object sender, EventArgs args)
		{
			// Closes this page, which must have been pushed modally. The returned task is not
			// awaited.
			Navigation.PopModalAsync();
		}

		void OnButtonClickedTipo1(object sender, EventArgs args)
		{
			IdTabla = 2;
			// Resets all seven buttons first, so only the pressed one keeps the blue border and
			// transparent fill.
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsEncima);
		}

		void OnButtonClickedTipo2(object sender, EventArgs args)
		{
			IdTabla = 0;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsDebajo);
		}

		void OnButtonClickedTipo3(object sender, EventArgs args)
		{
			IdTabla = 1;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsTotal);
		}

		void OnButtonClickedTipo4(object sender, EventArgs args)
		{
			IdTabla = 1;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsMonedas);
		}

		void OnButtonClickedTipo5(object sender, EventArgs args)
		{
			IdTabla = 1;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsDobleCarta);
		}

		void OnButtonClickedTipo6(object sender, EventArgs args)
		{
			IdTabla = 1;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsIncrementoDebajo);
		}

		void OnButtonClickedTipo7(object sender, EventArgs args)
		{
			IdTabla = 1;
			DesenfocarTodos();
			((Button)sender).BorderColor = Color.FromHex("#005BBB");
			((Button)sender).BackgroundColor = Color.Transparent;
			MostrarTabla(datosGlobales.TablaRecordsIncrementoTotal);
		}

		void DesenfocarTodos()
		{
			// In Xamarin.Forms an eight-digit hex color is alpha then RGB, so every unselected
			// button gets the same tint, with a more opaque border than fill.
			bTipo1.BorderColor = Color.FromHex("#bb3CB371");
			bTipo1.BackgroundColor = Color.FromHex("#333CB371");
			bTipo2.BorderColor = Color.FromHex("#bb3CB371");
			bTipo2.BackgroundColor = Color.FromHex("#333CB371");
			bTipo3.BorderColor = Color.FromHex("#bb3CB371");
			bTipo3.BackgroundColor = Color.FromHex("#333CB371");
			bTipo4.BorderColor = Color.FromHex("#bb3CB371");
			bTipo4.BackgroundColor = Color.FromHex("#333CB371");

			bTipo5.BorderColor = Color.FromHex("#bb3CB371");
			bTipo5.BackgroundColor = Color.FromHex("#333CB371");
			bTipo6.BorderColor = Color.FromHex("#bb3CB371");
			bTipo6.BackgroundColor = Color.FromHex("#333CB371");
			bTipo7.BorderColor = Color.FromHex("#bb3CB371");
			bTipo7.BackgroundColor = Color.FromHex("#333CB371");
		}
	}
}
