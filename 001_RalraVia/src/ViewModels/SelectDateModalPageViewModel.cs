using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Events;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The date popup: the picker's month, day and year columns; Select hands the date on.
    /// </summary>
    public class SelectDateModalPageViewModel : ViewModelBase
    {
        private readonly IEventAggregator _aggregator;
        private ObservableCollection<object> _selectedDate;

        public ObservableCollection<object> SelectedDate { get => _selectedDate; set => SetProperty(ref _selectedDate, value); }
        public DelegateCommand SelectCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public SelectDateModalPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IEventAggregator aggregator) : base(navigationService, dialogService)
        {
            _aggregator = aggregator;
            SelectCommand = new DelegateCommand(Select);
            CancelCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }

        private async void Select()
        {
            if (SelectedDate != null)
            {
                var date = DateTime.ParseExact(string.Join(" ", SelectedDate), "MMM dd yyyy", CultureInfo.CurrentCulture);
                _aggregator.GetEvent<DateSelectedEvent>().Publish(date);
            }
            await NavigationService.GoBackAsync();
        }
    }
}
