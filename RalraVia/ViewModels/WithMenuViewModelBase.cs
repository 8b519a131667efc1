/*
 * Base for view models whose pages show the main menu: each instance builds its own
 * MainMenuViewModel, which shares the page's navigation and dialog services.
 */
using Prism.Services;
using Prism.Navigation;
using Prism.Mvvm;
using RalraVia.ViewModels;

namespace RalraVia.ViewModels
{
    public class WithMenuViewModelBase : ViewModelBase
    {
        MainMenuViewModel _menuVM;

        public MainMenuViewModel MenuVM
        {
            get { return _menuVM; }
            set { SetProperty(ref _menuVM, value); }
        }

        public WithMenuViewModelBase(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {

            MenuVM = new MainMenuViewModel(navigationService, dialogService);
        }
    }
}
