/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MinByMinPDFPage : ContentPage
	{
		public MinByMinPDFPage()
		{
			// Builds the XAML-declared elements, so it must run first.
			InitializeComponent();
		}
	}
}
