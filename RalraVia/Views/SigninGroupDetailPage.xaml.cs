/*
 * Backs a Xamarin.Forms page, building its content from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    public partial class SigninGroupDetailPage : ContentPage
    {
        public SigninGroupDetailPage()
        {
            InitializeComponent();
        }
    }
}
