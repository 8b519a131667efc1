// Stand-in for Prism.Forms (Prism.Navigation): navigation by registered page name, with
// parameters and the INavigationAware / IDestructible calls on the pages' view models; an
// absolute path ("/...") replaces the main page and destroys the pages it held.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        object this[string key] { get; }
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
        object INavigationParameters.this[string key] => TryGetValue(key, out var value) ? value : null;
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
        void OnNavigatingTo(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task GoBackAsync(INavigationParameters parameters = null);
    }

    /// <summary>Navigates from the page it is bound to (none: the application's root).</summary>
    public class PageNavigationService : INavigationService
    {
        protected readonly Page Page;

        public PageNavigationService(Page page) { Page = page; }

        /// <summary>
        /// An unknown page name throws KeyNotFoundException here and the Task fails, while Prism
        /// catches navigation errors and returns them in an INavigationResult.
        /// </summary>
        public async Task NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var segments = name.Trim('/').Split('/');
            var page = CreatePage(segments[0], parameters);
            var target = page;
            foreach (var segment in segments.Skip(1))
            {
                target = CreatePage(segment, parameters);
                await ((NavigationPage)page).PushAsync(target, false);
            }
            var app = Application.Current;
            var from = CurrentPage(app);
            var old = app.MainPage;
            if (Page == null || name.StartsWith("/"))
                app.MainPage = page;
            else if (!await PushPopup(page))
            {
                var navigationPage = Page.Parent as NavigationPage;
                if (useModalNavigation == true || navigationPage == null)
                    await app.MainPage.Navigation.PushModalAsync(page, animated);
                else
                    await navigationPage.PushAsync(page, animated);
            }
            Aware(from)?.OnNavigatedFrom(parameters);
            Aware(target)?.OnNavigatedTo(parameters);
            if (old != null && app.MainPage != old)
                foreach (var gone in old is NavigationPage stack ? stack.Navigation.NavigationStack.ToList() : new List<Page> { old })
                    (gone.BindingContext as IDestructible)?.Destroy();
        }

        /// <summary>
        /// With nothing to pop this returns silently, while Prism reports an unsuccessful
        /// INavigationResult.
        /// </summary>
        public async Task GoBackAsync(INavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            var app = Application.Current;
            var navigationPage = Page.Parent as NavigationPage;
            if (await PopPopup(Page)) { }
            else if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                await navigationPage.PopAsync();
            else if (app.MainPage.Navigation.ModalStack.Count > 0)
                await app.MainPage.Navigation.PopModalAsync();
            else
                return;
            Aware(Page)?.OnNavigatedFrom(parameters);
            Aware(CurrentPage(app))?.OnNavigatedTo(parameters);
            (Page.BindingContext as IDestructible)?.Destroy();
        }

        protected virtual Task<bool> PushPopup(Page page) => Task.FromResult(false);

        protected virtual Task<bool> PopPopup(Page page) => Task.FromResult(false);

        /// <summary>The page on top: a popup, else a modal page, else the root (inside its navigation page).</summary>
        public static Page CurrentPage(Application app)
        {
            var page = PrismApplicationBase.TopPopup?.Invoke() ?? app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        static Page CreatePage(string name, INavigationParameters parameters)
        {
            var container = PrismApplicationBase.Instance.Container;
            var page = (Page)container.Resolve(container.Pages[name]);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);
            Aware(page)?.OnNavigatingTo(parameters);
            return page;
        }

        static INavigationAware Aware(Page page) => page?.BindingContext as INavigationAware;
    }
}
