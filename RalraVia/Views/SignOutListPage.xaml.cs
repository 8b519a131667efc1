/*
 * Xamarin.Forms page code-behind whose click handler opens or closes the page's navigation drawer.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignOutListPage : ContentPage
    {
        public SignOutListPage()
        {
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, System.EventArgs e)
        {
            // Toggling flips the drawer between open and closed, so one button serves both.
            navigationDrawer.ToggleDrawer();
        }

    }
}
