/*
 * Code-behind for a XAML page whose one behaviour is a hamburger button that opens or closes a
 * navigation drawer declared in the markup.
 */
using Plugin.ImageEdit;
using ZXing.Net.Mobile.Forms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using FFImageLoading.Forms;
using ZXing;
using Plugin.ImageEdit.Abstractions;
using Syncfusion.SfImageEditor.XForms;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogisticCallsPage : ContentPage
    {
        public LogisticCallsPage()
        {
            // Builds navigationDrawer and other named elements from the XAML, so it must run
            // before any handler uses them.
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            // Each tap flips the drawer's state, so taps alternate between open and closed.
            navigationDrawer.ToggleDrawer();

        }
    }
}
