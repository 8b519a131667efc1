using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The QR popup of the home page; it only closes.
    /// </summary>
    public class SelectEventModalPageViewModel : ViewModelBase
    {
        public DelegateCommand CloseCommand { get; }

        public SelectEventModalPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            CloseCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }
    }
}
