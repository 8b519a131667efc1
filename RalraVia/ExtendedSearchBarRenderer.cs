using Xamarin.Forms;

namespace RalraVia
{
    /// <summary>
    /// The search bar of the marshals list; each platform may draw it its own way.
    /// </summary>
    public class ExtendedSearchBarRenderer : SearchBar
    {
    }
}
