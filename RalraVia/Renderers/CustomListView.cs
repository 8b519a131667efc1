/*
 * Empty SfListView subtype that serves as the registration target for the Android renderer.
 */
using Syncfusion.ListView.XForms;

namespace RalraVia.Renderers
{
    public class CustomListView:SfListView
    {
    }
}
