/*
 * Loads, by event category, the marshals' sign-in history for the logged-in CPR each time the page
 * appears. A tapped category opens its rounds, with the category object itself passed as the
 * "category" parameter.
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
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The senior's marshals' sign-ins per event category; a category opens its rounds.
    /// </summary>
    public class MyMarshalsSignInPageViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        private DelegateCommand<ClsMyMarshalsSignInHistory> _categoryTappedCommand;

        public ObservableRangeCollection<ClsMyMarshalsSignInHistory> SignInHistoryList { get; } = new ObservableRangeCollection<ClsMyMarshalsSignInHistory>();
        public DelegateCommand<ClsMyMarshalsSignInHistory> CategoryTappedCommand => _categoryTappedCommand ?? (_categoryTappedCommand = new DelegateCommand<ClsMyMarshalsSignInHistory>(ExecuteCategoryTapped));

        public MyMarshalsSignInPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "My Marshals Sign-In";
        }

        private async void ExecuteCategoryTapped(ClsMyMarshalsSignInHistory category)
        {
            // Passes the tapped item itself, not an id, so the next page works on the data already
            // loaded here.
            await NavigationService.NavigateAsync("MyMarshalsSignInRoundsPage", new NavigationParameters { { "category", category } });
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;
                // The CPR comes from App's Properties, set from the logged-in account.
                // ReplaceRange swaps the list contents in one change, so a revisit shows fresh
                // data.
                SignInHistoryList.ReplaceRange(await _restService.GetMyMarshalsCategorySignInList(Application.Current.Properties["CPR"].ToString()));
            }
            catch (Exception ex)
            {
                // Load failures are only logged, and the finally block still clears the busy flag.
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(MyMarshalsSignInPageViewModel), nameof(OnNavigatedTo) } });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
