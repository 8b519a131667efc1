/*
 * Xamarin.Forms page with no logic of its own; its layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMarshalsSignInRoundsPage : ContentPage
    {
        public MyMarshalsSignInRoundsPage()
        {
            // Builds the XAML-defined elements, which must not be used before this call.
            InitializeComponent();
        }
    }
}
