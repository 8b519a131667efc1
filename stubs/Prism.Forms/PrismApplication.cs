// Stand-in for Prism.Forms (Prism.PrismApplication): builds the container, lets the platform and
// the app register their types, then hands over to OnInitialized.
using System;
using System.Collections.Generic;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        internal static PrismApplicationBase Instance;

        /// <summary>The popup on top, when a popup navigation service is registered.</summary>
        internal static Func<Page> TopPopup;

        public Container Container { get; } = new Container();

        protected INavigationService NavigationService { get; }

        protected PrismApplicationBase(IPlatformInitializer initializer)
        {
            Instance = this;
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            Container.RegisterInstance<IPageDialogService>(new PageDialogService());
            initializer?.RegisterTypes(Container);
            RegisterTypes(Container);
            NavigationService = (INavigationService)Container.Resolve(typeof(INavigationService));
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }

    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }
    }
}
