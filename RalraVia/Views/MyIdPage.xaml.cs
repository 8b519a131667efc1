/*
 * Page whose hamburger button toggles a navigation drawer declared in its XAML.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;

namespace RalraVia.Views
{
       
    public partial class MyIdPage : ContentPage
    {
        public MyIdPage()
        {
            // Must run first, since it creates navigationDrawer, which the click handler uses.
            InitializeComponent();
            

        }

        private void hamburgerButton_Clicked(object sender, System.EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }
    }
}
