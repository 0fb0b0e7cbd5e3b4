using System;
using System.Collections.Generic;
using generica.Clases;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpPageLogro : PopupPage
    {
        List<Hito> ListaHitos = new List<Hito>();
        public PopUpPageLogro(List<Hito> listaHitos)
        {
            // The page keeps the caller's list itself, so each removal below also shrinks the list
            // the caller passed in.
            ListaHitos = listaHitos;
            InitializeComponent();

            // An empty list throws here; the first item is shown and removed.
            Hito hito = ListaHitos[0];
            ListaHitos.Remove(hito);
            Console.WriteLine("#### " + hito.Nombre);
            lblTituloLogro.Text = hito.Nombre;
            lblDescripcionLogro.Text = hito.Descripcion;
            imgLogro.Source = hito.Imagen;
        }

        void OkClicked(object sender, EventArgs args)
        {
            PopupNavigation.PopAsync(true);
            // The current popup closes, then a new one opens with the rest, so three items give
            // three popups, one per OK press.
            if (ListaHitos.Count > 0)
            {
                PopupNavigation.Instance.PushAsync(new PopUpPageLogro(ListaHitos), true);
            }
        }
    }
}
