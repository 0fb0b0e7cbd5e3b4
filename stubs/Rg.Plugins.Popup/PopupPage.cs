// Small working replacement of the Rg.Plugins.Popup package (not served here): a popup is a page.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown above the others by PopupNavigation.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}
