/*
 * Code-behind for a Xamarin.Forms page whose click handler toggles the page's navigation drawer.
 */
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class IncidentReports : ContentPage
    {
        public IncidentReports()
        {
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, System.EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }
    }
}
