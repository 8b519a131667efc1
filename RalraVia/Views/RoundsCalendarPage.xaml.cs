/*
 * Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace RalraVia.Views
{
    public partial class RoundsCalendarPage : ContentPage
    {
		public RoundsCalendarPage()
		{
			// Must run before any control named in the XAML is used.
			InitializeComponent ();
		}
	}
}
