/*
 * Xamarin.Forms page that builds its XAML layout on construction and toggles its navigation drawer
 * when the hamburger button is clicked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        public CalendarPage()
        {
            // Loads the compiled XAML, which must happen before the handler below can use
            // navigationDrawer.
            InitializeComponent();
        }

        void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }
    }
}
