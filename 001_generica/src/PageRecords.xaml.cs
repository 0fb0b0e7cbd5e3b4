/*
 * Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace generica
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRecords : ContentPage
    {
        public PageRecords()
        {
            // Named XAML elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
