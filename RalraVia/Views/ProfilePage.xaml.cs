/*
 * Builds the page from its XAML and opens or closes a navigation drawer on a button click.
 */
using System;
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            // Creates the XAML-named elements, so navigationDrawer exists before any click
            // arrives.
            InitializeComponent();
        }

        void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }
    }
}
