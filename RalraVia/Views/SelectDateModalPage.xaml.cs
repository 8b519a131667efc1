/*
 * Defines a popup page whose content and behavior come entirely from its XAML markup.
 */
using Rg.Plugins.Popup.Pages;

namespace RalraVia.Views
{
    public partial class SelectDateModalPage : PopupPage
    {
        public SelectDateModalPage()
        {
            InitializeComponent();
        }
    }
}
