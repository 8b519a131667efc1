/*
 * Xamarin.Forms page with no code of its own; its XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
