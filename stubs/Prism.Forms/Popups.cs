// Stand-in for Prism.Plugin.Popups: navigation that puts Rg.Plugins.Popup pages on the popup stack.
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    public static class PopupRegistrationExtensions
    {
        public static void RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            PrismApplicationBase.TopPopup = () => PopupNavigation.Instance.PopupStack.LastOrDefault();
            ((Container)containerRegistry).RegisterNavigation(page => new PopupPageNavigationService(page));
        }
    }

    public class PopupPageNavigationService : PageNavigationService
    {
        public PopupPageNavigationService(Page page) : base(page) { }

        protected override async Task<bool> PushPopup(Page page)
        {
            if (!(page is PopupPage popup)) return false;
            await PopupNavigation.Instance.PushAsync(popup);
            return true;
        }

        protected override async Task<bool> PopPopup(Page page)
        {
            if (!PopupNavigation.Instance.PopupStack.Contains(page)) return false;
            await PopupNavigation.Instance.RemovePageAsync((PopupPage)page);
            return true;
        }
    }
}
