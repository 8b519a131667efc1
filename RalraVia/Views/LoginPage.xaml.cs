/*
 * Login page that only builds its layout from the paired XAML.
 */
using RalraVia.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Named XAML controls stay unset until this runs.
            this.InitializeComponent();
        }
    }
}
