using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The same date popup over the incident-report date picker.
    /// </summary>
    public class SelectDate2ModalPageViewModel : SelectDateModalPageViewModel
    {
        public SelectDate2ModalPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IEventAggregator aggregator) : base(navigationService, dialogService, aggregator)
        {
        }
    }
}
