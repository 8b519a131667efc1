using System;
namespace RalraVia.Views {
    public partial class MyEventsPage {
        public MyEventsPage() {
            // Creates the XAML-declared controls, including navigationDrawer, which the click
            // handler uses.
            InitializeComponent();
        }

        /// <summary>
        /// Each click flips the drawer between open and closed.
        /// </summary>
        private void hamburgerButton_Clicked(object sender, EventArgs e) {
            navigationDrawer.ToggleDrawer();
        }
    }
}
