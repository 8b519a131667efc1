/*
 * Builds the page by loading its XAML layout, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectDate2ModalPage
	{
		public SelectDate2ModalPage()
		{
			InitializeComponent();
		}
	}
}
