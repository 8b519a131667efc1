// Stand-in for Prism.Forms (Prism.Ioc): a small constructor-injection container.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterInstance<TFrom>(TFrom instance);
        void RegisterForNavigation<TView>() where TView : Page;
    }

    public class Container : IContainerRegistry
    {
        readonly Dictionary<Type, Func<Page, object>> _factories = new Dictionary<Type, Func<Page, object>>();

        public Dictionary<string, Type> Pages { get; } = new Dictionary<string, Type>();

        public void Register<TFrom, TTo>() where TTo : TFrom => _factories[typeof(TFrom)] = page => Resolve(typeof(TTo), page);

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            var instance = new Lazy<object>(() => Resolve(typeof(TTo)));
            _factories[typeof(TFrom)] = page => instance.Value;
        }

        public void RegisterInstance<TFrom>(TFrom instance) => _factories[typeof(TFrom)] = page => instance;

        internal void RegisterNavigation(Func<Page, INavigationService> factory) => _factories[typeof(INavigationService)] = factory;

        /// <summary>
        /// Only records the view type under its class name. Prism's RegisterForNavigation also
        /// takes an optional name to navigate by, and it registers the view with the container;
        /// this stub does neither.
        /// </summary>
        public void RegisterForNavigation<TView>() where TView : Page => Pages[typeof(TView).Name] = typeof(TView);

        /// <summary>Builds the type; an INavigationService it asks for is bound to the given page.</summary>
        public object Resolve(Type type, Page page = null)
        {
            if (type == typeof(INavigationService))
                return _factories.TryGetValue(type, out var navigation) ? navigation(page) : new PageNavigationService(page);
            if (_factories.TryGetValue(type, out var factory))
                return factory(page);
            // A page is never injected: a NavigationPage is made empty, as Prism makes it.
            var constructor = type.GetConstructors().Where(c => !c.GetParameters().Any(p => typeof(Page).IsAssignableFrom(p.ParameterType))).OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType, page)).ToArray());
        }
    }
}
