/*
 * A time picker popup: Select publishes the picked hour and minute as TimeSelectedEvent and
 * closes, while Cancel closes without publishing.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Events;
using System;
using System.Collections.ObjectModel;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The time popup: the picker's hour and minute columns; Select hands the time of today on.
    /// </summary>
    public class SelectTimeModalPageViewModel : ViewModelBase
    {
        private readonly IEventAggregator _aggregator;
        private ObservableCollection<object> _selectedTime;

        /// <summary>
        /// Bound to the picker's selection: item 0 is the hour and item 1 the minute, each turned
        /// into text and parsed as an integer.
        /// </summary>
        public ObservableCollection<object> SelectedTime { get => _selectedTime; set => SetProperty(ref _selectedTime, value); }
        public DelegateCommand SelectCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public SelectTimeModalPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IEventAggregator aggregator) : base(navigationService, dialogService)
        {
            _aggregator = aggregator;
            SelectCommand = new DelegateCommand(Select);
            CancelCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }

        private async void Select()
        {
            // Builds the time on today's date, so the picks "7" and "45" give today at 07:45. With
            // no selection nothing is published, but the popup still closes.
            if (SelectedTime != null)
                _aggregator.GetEvent<TimeSelectedEvent>().Publish(DateTime.Today.AddHours(int.Parse(SelectedTime[0].ToString())).AddMinutes(int.Parse(SelectedTime[1].ToString())));
            await NavigationService.GoBackAsync();
        }
    }
}
