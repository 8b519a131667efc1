/*
 * Xamarin.Forms page code-behind whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    public partial class SignUpPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent comes from the paired XAML markup and creates its controls.
        /// </summary>
        public SignUpPage() => InitializeComponent();
    }
}
