/*
 * Backs the signed-in marshal's events page, keyed by the "CPR" entry in
 * Application.Current.Properties. On navigation it loads the profile photo URL and asks the REST
 * service whether the marshal is senior. It copies App.SelectedEvent into SelectedEvent and sets
 * two opposite flags, then loads the sign-in history. The sign-in and sign-out commands pass
 * SelectedEvent to their pages, and tapping a history entry opens its detail page. Logout clears
 * CPR, marks the local account row as logged out and resets navigation to the login page. Each
 * handler catches its own errors and tags them with the class and method name.
 */
using System;
using System.Collections.Generic;
using RalraVia.Models;
using static RalraVia.Models.MarshalAppTables;
using RalraVia.Services;
using Prism.Navigation;
using Prism.Services;
using System.Linq;
using System.Data;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.ImageEdit;
using Prism.Commands;
using Prism.Plugin.Popups;
using MvvmHelpers;

namespace RalraVia.ViewModels
{
    public class MyEventsPageViewModel : WithMenuViewModelBase
    {
        /// <summary>
        /// Public backing fields; writes through the properties below are needed to raise change
        /// notifications.
        /// </summary>
        public string _profileImage;

        /// <summary>
        /// Stays null until a non-empty history list has been loaded.
        /// </summary>
        ObservableRangeCollection<ClsSignInHistory> _signInHistoryList;

        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public bool _isSenior;

        public ClsEvents _selectedEvent;

        public bool _isEventSelected;

        public bool _noEventSelected;

        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        public ObservableRangeCollection<ClsSignInHistory> SignInHistoryList
        {
            get => _signInHistoryList;
            set => SetProperty(ref _signInHistoryList, value);
        }

        public bool IsSenior
        {
            get => _isSenior;
            set => SetProperty(ref _isSenior, value);
        }

        public ClsEvents SelectedEvent
        {
            get => _selectedEvent;
            set => SetProperty(ref _selectedEvent, value);
        }

        public bool IsEventSelected
        {
            get => _isEventSelected;
            set => SetProperty(ref _isEventSelected, value);
        }

        public bool NoEventSelected
        {
            get => _noEventSelected;
            set => SetProperty(ref _noEventSelected, value);
        }

        DelegateCommand<ClsSignInHistory> _categoryTappedCommand;

        /// <summary>
        /// Created lazily on first access and then cached, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand<ClsSignInHistory> CategoryTappedCommand =>
            _categoryTappedCommand ?? (_categoryTappedCommand = new DelegateCommand<ClsSignInHistory>(ExecuteCategoryTappedCommand));

        Prism.Commands.DelegateCommand _commandLogout;

        public Prism.Commands.DelegateCommand CommandLogout =>
            _commandLogout ?? (_commandLogout = new Prism.Commands.DelegateCommand(ExecuteLogout));

        /// <summary>
        /// Both commands are created in the constructor and refuse to navigate while SelectedEvent
        /// is null.
        /// </summary>
        public Prism.Commands.DelegateCommand NavigateToSignInCommand { get; set; }
        public Prism.Commands.DelegateCommand NavigateToSignOutCommand { get; set; }

        /// <summary>
        /// The tapped history entry goes to SignInHistoryPage under the key "category".
        /// </summary>
        private async void ExecuteCategoryTappedCommand(ClsSignInHistory obj)
        {
            try
            {
                NavigationParameters navigationParameters = new NavigationParameters
                {
                    { "category", obj }
                };

                await NavigationService.NavigateAsync("SignInHistoryPage", navigationParameters);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "ExecuteCategoryTappedCommand" } };
                Crashes.TrackError(ex, properties);
            }
        }

        public MyEventsPageViewModel(
           INavigationService navigationService,
           IPageDialogService dialogService,
           IRestService restService,
           ILocalService localService
        ) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;

                Title = "My Events";

                NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
                NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);

            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "MyEventsPageViewModel" } };
                Crashes.TrackError(ex, properties);
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {

                // Properties is a dictionary, so a missing "CPR" key throws and lands in the
                // catch. After logout the key still exists with a null value, so this block is
                // skipped.
                if (Application.Current.Properties["CPR"] != null)
                {
                    ProfileImage = App.MarshalPhotoUrl;

                    var checkingIfSenior = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    // This is an exact string match; any other status, including different casing,
                    // makes IsSenior false.
                    if (checkingIfSenior.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }

                    // IsEventSelected and NoEventSelected are always set as opposites, so the view
                    // can bind each to a separate section.
                    if (App.SelectedEvent != null)
                    {
                        SelectedEvent = App.SelectedEvent;
                        IsEventSelected = true;
                        NoEventSelected = false;
                    }
                    else
                    {
                        App.SelectedEvent = null;
                        IsEventSelected = false;
                        NoEventSelected = true;
                    }
                }

                // The history call below reads CPR again without a null check. A null CPR makes it
                // throw, and the catch then shows the error alert.
                IsBusy = true;

                //Load Marshal sign in history
                var signinHistory = await _restService.GetMarshalsSignInList(Application.Current.Properties["CPR"].ToString());
                // An empty result leaves the previous list, or null on a first visit, in place
                // rather than clearing it.
                if (signinHistory.Count > 0)
                {
                    SignInHistoryList = new ObservableRangeCollection<ClsSignInHistory>(signinHistory);
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "OnNavigatedTo" } };
                Crashes.TrackError(ex, properties);
            }
        }

        private async void NavigateToSignIn()
        {
            try
            {
                // This guard stops SignInPage from receiving a null event.
                if (SelectedEvent is null)
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                    return;
                }

                NavigationParameters navigationParameters = new NavigationParameters
                {
                    { "SelectedEvent", SelectedEvent }
                };

                await NavigationService.NavigateAsync("SignInPage", navigationParameters);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "NavigateToSignIn" } };
                Crashes.TrackError(ex, properties);
            }
        }

        private async void NavigateToSignOut()
        {
            try
            {
                // This guard mirrors NavigateToSignIn for SignOutPage.
                if (SelectedEvent is null)
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                    return;
                }

                NavigationParameters navigationParameters = new NavigationParameters
                {
                    { "SelectedEvent", SelectedEvent }
                };

                await NavigationService.NavigateAsync("SignOutPage", navigationParameters);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "NavigateToSignOut" } };
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Execute Logout
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                // DisplayAlert returns true only for "OK"; Cancel leaves everything untouched.
                bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");

                if (answer == true)
                {
                    TblUsersAccount user;

                    // Get Marshal LoggedIn = true
                    var allUsers = await App.Database.GetItemsAsync<TblUsersAccount>();
                    // SingleOrDefault yields null when no row is logged in, so nothing happens. It
                    // throws when several rows are, which is caught and logged without logging
                    // out.
                    user = allUsers.Where(account => account.LoggedIn == true).SingleOrDefault();

                    // CPR is cleared before the save, so it is already null even if the save below
                    // fails.
                    if (user != null)
                    {
                        // Delete CPR on Application.Properties
                        Application.Current.Properties["CPR"] = null;

                        // Set LoggedIn = False
                        user.LoggedIn = false;

                        // Update Local user object SaveItem = Update row
                        var userRes = await App.Database.SaveItemAsync(user);

                        // Navigation happens only when the save returns 1. The leading "/" in the
                        // target makes it an absolute Prism navigation that replaces the page
                        // stack with LoginPage.
                        if (userRes == 1)
                        {
                            // Navigate to LoginPage
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyEventsPageViewModel", "ExecuteLogout" } };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
