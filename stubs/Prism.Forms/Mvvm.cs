// Stand-in for Prism.Forms (Prism.Mvvm): BindableBase and the view-model locator that wires
// Views.XPage to ViewModels.XPageViewModel, built by the application's container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation.Xaml")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            // This stub raises PropertyChanged directly. In Prism's BindableBase,
            // RaisePropertyChanged goes through a virtual OnPropertyChanged that a derived class
            // can override, and a view model here cannot hook in that way.
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue as bool? != true) return;
            var view = bindable.GetType();
            var name = view.FullName.Replace(".Views.", ".ViewModels.");
            var viewModel = view.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
            if (viewModel != null)
                bindable.BindingContext = PrismApplicationBase.Instance.Container.Resolve(viewModel, bindable as Page);
        }
    }
}
