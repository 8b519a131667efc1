/*
 * Code-behind for a XAML-compiled page; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveTimingPage : ContentPage
    {
        public LiveTimingPage()
        {
            InitializeComponent();
        }
    }
}
