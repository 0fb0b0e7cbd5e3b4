using Xamarin.Forms;

namespace generica
{
  public partial class PageJugar : ContentPage
  {
  }
}
