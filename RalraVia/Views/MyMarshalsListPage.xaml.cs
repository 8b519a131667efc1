/*
 * Code-behind for a Xamarin.Forms page whose button handler opens or closes the XAML-declared
 * navigation drawer.
 */
using System;
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class MyMarshalsListPage : ContentPage
    {
        public MyMarshalsListPage()
        {
            // Builds the XAML layout and assigns navigationDrawer, which the click handler needs.
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }
    }
}
