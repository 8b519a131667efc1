/*
 * Loads the logged-in marshal's profile and senior status from the REST service, keyed by the CPR
 * value held in Application.Current.Properties, and exposes them with the shared App.SelectedEvent
 * as bindable properties. OnNavigatedTo refills this state each time the page is shown. The
 * sign-in and sign-out commands pass the selected event on to their pages. Logout clears CPR and
 * the local logged-in flag before returning to the login page. Each handler catches its own
 * exceptions and reports them to App Center, and only OnNavigatedTo also shows an alert from its
 * catch.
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
    /// <summary>
    /// Shows the marshal's ID card, senior status and current event, and leads to sign-in, sign-out
    /// and logout.
    /// </summary>
    public class MyIdPageViewModel : WithMenuViewModelBase
    {
        /// <summary>
        /// Backing field for the photo URL, which is only replaced when a loaded profile carries a
        /// non-null PhotoUrl.
        /// </summary>
        public string _profileImage;

        public ClsMarshalProfile _profile;

        public bool _isSenior;

        /// <summary>
        /// Copied from App.SelectedEvent on navigation, and later read by the sign-in and sign-out
        /// commands.
        /// </summary>
        public ClsEvents _selectedEvent;

        /// <summary>
        /// This flag and the next start as false together and only become opposites once
        /// OnNavigatedTo reaches the event check, so neither section shows before a profile loads.
        /// </summary>
        public bool _isEventSelected;

        public bool _noEventSelected;

        private readonly IRestService _restService;
        private readonly ILocalService _localService;


        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        public ClsMarshalProfile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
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


        /// <summary>
        /// Created on the first read of CommandLogout and reused after that.
        /// </summary>
        Prism.Commands.DelegateCommand _commandLogout;

        public Prism.Commands.DelegateCommand CommandLogout =>
            _commandLogout ?? (_commandLogout = new Prism.Commands.DelegateCommand(ExecuteLogout));

        public Prism.Commands.DelegateCommand NavigateToSignInCommand { get; set; }
        public Prism.Commands.DelegateCommand NavigateToSignOutCommand { get; set; }

        public MyIdPageViewModel(
           INavigationService navigationService,
           IPageDialogService dialogService,
           IRestService restService,
           ILocalService localService
        ) : base(navigationService, dialogService)
        {
            // Any exception here is only reported, so the page would still be built with whatever
            // assignments ran before it.
            try
            {
                _restService = restService;
                _localService = localService;

                // Both commands are set once here and never replaced, so the view can bind them
                // before any data loads.
                NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
                NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);


                Title = "My ID";
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MyIdPageViewModel", "ProfilePageViewModel" } };
                // The properties dictionary tags the App Center report with a class and method
                // label.
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// This method is async void, so the navigation call does not wait for it, and the page
        /// appears before the REST results arrive. Bindings update as each property is set.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Reading Properties["CPR"] throws if the key was never stored, and the catch then
            // shows "Error Loading Data.".
            try
            {
                // With no CPR, IsBusy is never set and the page stays empty without an alert.
                if (Xamarin.Forms.Application.Current.Properties["CPR"] != null)
                {
                    // This is set only inside the CPR branch, so the busy indicator never shows
                    // for a signed-out state.
                    IsBusy = true;

                    // An empty profile is bound first so the card has an object while the request
                    // is in flight.
                    Profile = new ClsMarshalProfile();
                    //Marshal Profile data
                    var profileData = await _restService.GetMarshalProfile(Application.Current.Properties["CPR"].ToString());
                    // Senior status and event state are only refreshed when the profile request
                    // returns data.
                    if (profileData != null)
                    {
                        // The placeholder is replaced by the returned object, and the view rebinds
                        // through SetProperty.
                        Profile = profileData;

                        // If PhotoUrl is null, ProfileImage keeps any earlier value.
                        if (profileData.PhotoUrl != null)
                        {
                            ProfileImage = profileData.PhotoUrl;
                        }

                        // This is a second request with the same CPR. A null result makes the
                        // Status read throw into the catch, leaving Profile already filled but the
                        // senior and event state unchanged.
                        var checkingIfSenior = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                        // Only the exact text "Is Senior" sets the flag; any other status,
                        // including a different casing, clears it.
                        if (checkingIfSenior.Status == "Is Senior")
                        {
                            IsSenior = true;
                        }
                        else
                        {
                            IsSenior = false;
                        }

                        // The two flags are written as opposites here, so the view can bind each
                        // one to a separate section.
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

                    // This is also reached when profileData is null, so the indicator clears
                    // without an alert.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // IsBusy is cleared before the alert is awaited, so the indicator stops while the
                // dialog is open.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                var properties = new Dictionary<string, string> { { "MyIdPageViewModel", "OnNavigatedTo" } };
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Passes the current SelectedEvent to SignInPage under the key "SelectedEvent".
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                // Sign-in needs a selected event, which is only taken from App.SelectedEvent after
                // a profile loads.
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
                var properties = new Dictionary<string, string> { { "MainPageViewModel", "NavigateToSignIn" } };
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Same guard and parameter key as NavigateToSignIn, but the target is SignOutPage.
        /// </summary>
        private async void NavigateToSignOut()
        {
            try
            {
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
                var properties = new Dictionary<string, string> { { "MainPageViewModel", "NavigateToSignOut" } };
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
                // DisplayAlert returns true for "OK" and false for "Cancel", so only the first
                // choice continues.
                bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");

                if (answer == true)
                {
                    TblUsersAccount user;

                    // Get Marshal LoggedIn = true
                    var allUsers = await App.Database.GetItemsAsync<TblUsersAccount>();
                    // SingleOrDefault throws if more than one local account is marked logged in,
                    // and the catch then skips logout.
                    user = allUsers.Where(account => account.LoggedIn == true).SingleOrDefault();

                    // With no account marked logged in, nothing changes, and CPR stays stored.
                    if (user != null)
                    {
                        // Delete CPR on Application.Properties
                        Application.Current.Properties["CPR"] = null;

                        // Set LoggedIn = False
                        user.LoggedIn = false;

                        // Update Local user object SaveItem = Update row
                        var userRes = await App.Database.SaveItemAsync(user);

                        // Navigation happens only if the save reports exactly one row changed;
                        // otherwise CPR is already cleared while the user stays on this page.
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
                // Any failure in the query or save lands here silently, and the user gets no
                // message.
                var properties = new Dictionary<string, string> { { "MyIdPageViewModel", "ExecuteLogout" } };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
