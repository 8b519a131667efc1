/*
 * Popup page whose constructor only loads its XAML-declared layout.
 */
using Rg.Plugins.Popup.Pages;

namespace RalraVia.Views
{
    public partial class SelectTimeModalPage : PopupPage
    {
        public SelectTimeModalPage()
        {
            // Must run before any named XAML element is used.
            InitializeComponent();
        }
    }
}
