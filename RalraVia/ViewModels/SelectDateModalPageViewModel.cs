/*
 * Turns the date popup's three picker columns into a DateTime and publishes it as a
 * DateSelectedEvent through the event aggregator, so the date reaches subscribers elsewhere
 * without being passed back through navigation. Select and Cancel both close the popup, but only
 * Select with a selection publishes. SelectDate2ModalPageViewModel inherits all of this unchanged.
 */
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
        /// <summary>
        /// Picker selection in column order: index 0 is the month text, 1 the day and 2 the year.
        /// </summary>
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
            // With nothing picked, the popup still closes but no date is published.
            if (SelectedDate != null)
            {
                // The month column shows the first three letters of the month's name in the phone's language.
                var month = Array.FindIndex(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames, name => name.StartsWith(SelectedDate[0].ToString(), StringComparison.Ordinal)) + 1;
                // For month text Mar, FindIndex finds index 2 in MonthNames, so month is 3; the
                // day and year are parsed from columns 1 and 2.
                var date = new DateTime(int.Parse(SelectedDate[2].ToString()), month, int.Parse(SelectedDate[1].ToString()));
                _aggregator.GetEvent<DateSelectedEvent>().Publish(date);
            }
            await NavigationService.GoBackAsync();
        }
    }
}
