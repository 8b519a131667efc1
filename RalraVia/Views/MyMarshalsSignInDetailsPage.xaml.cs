/*
 * Xamarin.Forms page whose content is defined entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMarshalsSignInDetailsPage : ContentPage
    {
        public MyMarshalsSignInDetailsPage()
        {
			// Builds the controls declared in XAML; named elements stay null until this runs.
			InitializeComponent ();
        }
	}
}
