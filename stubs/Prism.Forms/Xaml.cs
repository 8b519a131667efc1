// Stand-in for Prism.Forms (Prism.Navigation.Xaml, Prism.Behaviors): the NavigateTo markup
// extension and EventToCommandBehavior.
using System;
using System.Reflection;
using System.Windows.Input;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation.Xaml
{
    [ContentProperty(nameof(Name))]
    public class NavigateToExtension : IMarkupExtension<ICommand>, ICommand
    {
        Element _target;

        public string Name { get; set; }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true here, while Prism returns false while a navigation started by this extension
        /// is still running.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// The command parameter is ignored here, while Prism turns it into navigation parameters.
        /// </summary>
        public async void Execute(object parameter)
        {
            var page = _target;
            while (page != null && !(page is Page)) page = page.Parent;
            var navigation = (INavigationService)PrismApplicationBase.Instance.Container.Resolve(typeof(INavigationService), (Page)page);
            await navigation.NavigateAsync(Name);
        }

        public ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            _target = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Prism.Behaviors
{
    /// <summary>Runs Command when the named event of the element fires, with the event args (or the
    /// value at EventArgsParameterPath in them) as the parameter.</summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        VisualElement _element;
        EventInfo _event;
        Delegate _handler;

        public string EventName { get; set; }

        public string EventArgsParameterPath { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _element = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            // An event name the element lacks gives a NullReferenceException on the next line
            // here, while Prism throws an ArgumentException that names the event.
            _event = bindable.GetType().GetRuntimeEvent(EventName);
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _event.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnElementBindingContextChanged(object sender, EventArgs e) => BindingContext = _element.BindingContext;

        void OnEventRaised(object sender, EventArgs eventArgs)
        {
            object parameter = eventArgs;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
                foreach (var name in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(name).GetValue(parameter);
            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }
    }
}
