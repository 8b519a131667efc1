/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInHistoryPage : ContentPage
    {
        public SignInHistoryPage()
        {
            // Builds the XAML-declared elements, so named elements are unusable before this call.
            InitializeComponent();
        }
    }
}
