/*
 * A page whose layout comes wholly from its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarshalDetailsPage : ContentPage
    {
        public MarshalDetailsPage()
        {
            // Builds the XAML-declared controls; named ones are null before this.
            InitializeComponent();
        }
    }
}
