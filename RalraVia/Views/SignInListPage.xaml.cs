/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using RalraVia.ViewModels;
using RalraVia.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class SignInListPage : ContentPage
    {
        public SignInListPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
