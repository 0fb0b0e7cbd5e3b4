/*
 * Shows a popup asking the user to rate the app; one handler only closes it, the other opens the
 * store's review page and then closes the popup with animation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Plugin.SimpleAudioPlayer;

using Plugin.StoreReview;

using generica.Idiomas;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpPageReviewApp : PopupPage
    {

        public PopUpPageReviewApp()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();

        }

        private async void NoGraciasClicked(object sender, EventArgs args)
        {
            // cerrarla
            await PopupNavigation.PopAsync(true);

        }

        /// <summary>
        /// Opens the store review page first, then removes this popup from the popup stack.
        /// </summary>
        private void CincoEstrellasClicked(object sender, EventArgs args)
        {
            // lanzar la tienda para que me valoren
            CrossStoreReview.Current.OpenStoreReviewPage("YOUR_STORE_APP_ID");

            // cerrarla
            PopupNavigation.PopAsync(true);

        }


    }
}
