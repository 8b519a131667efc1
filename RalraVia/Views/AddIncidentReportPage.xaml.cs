/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace RalraVia.Views {
    public partial class AddIncidentReportPage : ContentPage {
        public AddIncidentReportPage() {
            InitializeComponent();
        }
    }
}
