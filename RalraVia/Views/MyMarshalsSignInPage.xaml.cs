/*
 * Declares a Xamarin.Forms content page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalraVia.ViewModels;
using RalraVia.Models;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMarshalsSignInPage : ContentPage
    {
        public MyMarshalsSignInPage()
        {
           // Builds the XAML-declared elements; named elements stay unset until this call runs.
           InitializeComponent();
        }
    }
}
