/*
 * Code-behind for a Xamarin.Forms page whose hamburger button toggles a navigation drawer declared
 * in XAML.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using System;
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class MinByMinPage : ContentPage
    {
        public MinByMinPage()
        {
            // Must run before any handler fires, since it assigns the navigationDrawer field from
            // the XAML.
            InitializeComponent();
        }

        private void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }
    }
}
