/*
 * Base for the app's view models, built on Prism's BindableBase. It keeps the navigation and
 * dialog services passed to its constructor and offers Title and IsBusy as notifying properties.
 * The navigation and destruction hooks are empty virtual methods that subclasses override as
 * needed.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace RalraVia.ViewModels
{
    // Taking a classic Views/ViewsModel approach but adding a Base class to encapsulate some (minimal) functionality
    // that is common across all ViewModels
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        #region NavigationService
        /// <summary>
        /// Set only in the constructor; subclasses read it but cannot replace it.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }
        #endregion

        #region DialogService
        protected IPageDialogService DialogService { get; private set; }
        #endregion

        #region Title
        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        #endregion

        #region IsBusy

        bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {

                // SetProperty raises PropertyChanged only when the value actually changes, so
                // repeated equal assignments are silent.
                SetProperty(ref _isBusy, value);

            }
        }
        #endregion
        public ViewModelBase(INavigationService navigationService, IPageDialogService _dialogService)
        {
            NavigationService = navigationService;
            DialogService = _dialogService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {

        }
        public virtual void Destroy()
        {

        }
    }
}
