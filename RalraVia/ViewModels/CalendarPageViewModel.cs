/*
 * Loads the event calendar from the server each time the page appears, and opens a category's
 * rounds when one is tapped. The tapped category object itself is passed as the "category"
 * parameter, which RoundsCalendarPageViewModel reads to show its RoundsList.
 */
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using RalraVia.Services;
using System;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The event categories with their next round; a category opens its rounds.
    /// </summary>
    public class CalendarPageViewModel : WithMenuViewModelBase
    {
        private readonly IRestService _restService;
        private DelegateCommand<ClsEventCategory> _categoryTappedCommand;

        public ObservableRangeCollection<ClsEventCategory> CategoriesList { get; } = new ObservableRangeCollection<ClsEventCategory>();
        public DelegateCommand<ClsEventCategory> CategoryTappedCommand => _categoryTappedCommand ?? (_categoryTappedCommand = new DelegateCommand<ClsEventCategory>(ExecuteCategoryTapped));

        public CalendarPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Calendar";
        }

        private async void ExecuteCategoryTapped(ClsEventCategory category)
        {
            // The whole category is passed, so the rounds page needs no further server call.
            await NavigationService.NavigateAsync("RoundsCalendarPage", new NavigationParameters { { "category", category } });
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;
                // ReplaceRange swaps the whole list in one step, so revisiting the page refreshes
                // the list instead of adding duplicates.
                CategoriesList.ReplaceRange(await _restService.GetEventsCalendarList());
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the list keeps whatever it held before.
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(CalendarPageViewModel), nameof(OnNavigatedTo) } });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
