// Small working replacement of the Rg.Plugins.Popup package (not served here): the stack of popups shown.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Keeps the popups shown, the last one on top, as children of the application. A push sends
    /// the page Appearing, a pop sends the top one Disappearing.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> pila = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => pila;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            pila.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            List<PopupPage> pila = Instance.pila;
            if (pila.Count > 0)
            {
                PopupPage page = pila[pila.Count - 1];
                pila.RemoveAt(pila.Count - 1);
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}
