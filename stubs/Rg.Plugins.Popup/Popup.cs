// Stand-in for Rg.Plugins.Popup: popup pages, their (unplayed) animation and the popup stack.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public Animations.ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>The popups shown over the application's pages, the last one on top.</summary>
    public class PopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        /// <summary>
        /// Only records the page, sets its Parent and completes at once; Rg.Plugins.Popup also
        /// shows the page and by default plays its Animation, which nothing here does.
        /// </summary>
        public Task PushAsync(PopupPage page)
        {
            page.Parent = Application.Current;
            _stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync() => RemovePageAsync(_stack[_stack.Count - 1]);

        public Task RemovePageAsync(PopupPage page)
        {
            _stack.Remove(page);
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PopPopupAsync(this INavigation sender) => PopupNavigation.Instance.PopAsync();
    }
}
