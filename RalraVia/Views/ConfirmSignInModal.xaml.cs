/*
 * A popup page whose content comes entirely from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmSignInModal : PopupPage
    {
        public ConfirmSignInModal()
        {
            // Loads the XAML-declared layout; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
