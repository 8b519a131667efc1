/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ViewIncidentReportPage : ContentPage
  {
    public ViewIncidentReportPage()
    {
      InitializeComponent();
    }
  }
}
