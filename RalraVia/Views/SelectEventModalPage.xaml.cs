/*
 * Code-behind for a popup page from the Rg.Plugins.Popup library; its layout comes from XAML
 * compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectEventModalPage : PopupPage
    {
        public SelectEventModalPage()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
