/*
 * Code-behind for a Xamarin.Forms page whose hamburger button opens and closes a Syncfusion
 * navigation drawer declared in XAML.
 */
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddLogisticCallPage : ContentPage
    {
        public AddLogisticCallPage()
        {
            // This builds the XAML content and sets the navigationDrawer field, which must be set
            // before the click handler runs.
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, System.EventArgs e)
        {
            // Toggling flips the drawer's current state, so repeated clicks alternate between open
            // and closed.
            navigationDrawer.ToggleDrawer();
        }
    }
}
