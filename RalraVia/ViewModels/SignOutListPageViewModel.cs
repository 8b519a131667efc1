/*
 * Shows the marshals signed out for one event on the current day. The list loads only after the
 * page is navigated to with a "SelectedEvent" parameter: OnNavigatedTo stores the event, then runs
 * GetMarshalsListCommand, which asks the REST service for that event, the stored "CPR" value and
 * today's date. The result fills MarshalsList and sets IsSignInAdmin. The other commands go to
 * other pages, passing the stored event along, or log the user out. Each handler catches its own
 * exceptions and reports them to App Center Crashes, so none of them escapes to the caller.
 */
namespace RalraVia.ViewModels
{
    using RalraVia.Models;
    using static RalraVia.Models.MarshalAppTables;
    using RalraVia.Services;
    using Microsoft.AppCenter.Crashes;
    using MvvmHelpers;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;

    /// <summary>
    /// NavigationService, DialogService, Title and IsBusy are not declared here, so they come from
    /// the base class; IsBusy is the guard that stops two loads from overlapping.
    /// </summary>
    public class SignOutListPageViewModel : WithMenuViewModelBase
    {
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        public ClsEvents _selectedEvent;
        public bool _isSignInAdmin;
        /// <summary>
        /// Created once in the constructor and then refilled in place by ReplaceRange, so anything
        /// bound to it keeps the same collection instance.
        /// </summary>
        private ObservableRangeCollection<ClsMarshalsSignOutInfo> _marshalsList;
        public string _profileImage;
        private DelegateCommand _getMarshalsListCommand, _commandLogout;
        private DelegateCommand<ClsMarshalsSignOutInfo> _marshalTappedCommand;

        public ClsEvents SelectedEvent
        {
            get { return _selectedEvent; }
            set { SetProperty(ref _selectedEvent, value); }
        }
        public bool IsSignInAdmin
        {
            get { return _isSignInAdmin; }
            set { SetProperty(ref _isSignInAdmin, value); }
        }
        public ObservableRangeCollection<ClsMarshalsSignOutInfo> MarshalsList
        {
            get { return _marshalsList; }
            set { SetProperty(ref _marshalsList, value); }
        }
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }
        public DelegateCommand NavigateToSignInCommand { get; set; }
        public DelegateCommand NavigateToSignOutCommand { get; set; }
        public DelegateCommand NavigateToNotificationsCommand { get; set; }
        /// <summary>
        /// Created on first access and cached in the backing field, so every read returns the same
        /// command instance.
        /// </summary>
        public DelegateCommand GetMarshalsListCommand =>
            _getMarshalsListCommand ?? (_getMarshalsListCommand = new DelegateCommand(ExecuteGetMarshalsList));
        public DelegateCommand<ClsMarshalsSignOutInfo> MarshalTappedCommand =>
            _marshalTappedCommand ?? (_marshalTappedCommand = new DelegateCommand<ClsMarshalsSignOutInfo>(ExecuteMarshalTappedCommand));
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));

        /// <summary>
        /// Passes the tapped marshal to the details page under the key "marshal". A navigation
        /// failure is only logged, and the user sees no message.
        /// </summary>
        private async void ExecuteMarshalTappedCommand(ClsMarshalsSignOutInfo obj)
        {
            try
            {
                NavigationParameters navParms = new NavigationParameters
                {
                    { "marshal", obj }
                };
                await NavigationService.NavigateAsync("MarshalDetailsPage", navParms);
            }
            catch (Exception ex)
            {
                // The single attribute entry tags the crash report with the class and method names
                // so errors from different handlers can be told apart.
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignOutListPageViewModel", "ExecuteMarshalTappedCommand" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Keeps the injected services and builds the three navigation commands. An exception here
        /// is logged rather than rethrown, so the view model is still constructed, possibly only
        /// partly set up.
        /// </summary>
        public SignOutListPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                // The title for the page
                Title = "Sign-out List";
                // Initialize the marshals list
                MarshalsList = new ObservableRangeCollection<ClsMarshalsSignOutInfo>();
                // Setup the navigation commands
                NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
                NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);
                NavigateToNotificationsCommand = new DelegateCommand(NavigateToNotifications);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignOutListPageViewModel", "SignOutListPageViewModel" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Runs as async void, so callers such as OnNavigatedTo cannot await it and only see its
        /// effects through IsBusy, MarshalsList and IsSignInAdmin.
        /// </summary>
        private async void ExecuteGetMarshalsList()
        {
            // check if queryInProgress and exits if true
            if (IsBusy)
            {
                // Ignoring a second request while one is in flight keeps two responses from racing
                // to fill MarshalsList.
                return;
            }
            // set busy with activity indicator
            IsBusy = true;
            try
            {
                // Items are gathered in a separate collection and swapped in with a single
                // ReplaceRange, so bound views get one reset notification instead of one per
                // marshal.
                var _marshals = new ObservableRangeCollection<ClsMarshalsSignOutInfo>();
                // Requires SelectedEvent and Application.Current.Properties["CPR"] to be set; if
                // either is missing the exception is caught below. The date is sent as text in the
                // "dd-MMM-yyyy" form from the device clock and the invariant culture, so 5 March
                // 2024 becomes "05-Mar-2024" in any language.
                MarshalSignOutVM signOutVM = await _restService.GetMarshalsSignOutList(SelectedEvent.Id, Application.Current.Properties["CPR"].ToString(), DateTime.Now.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture));
                // IsSignInAdmin simply mirrors the server flag. When the response is null, the
                // previous value is kept.
                if (signOutVM != null)
                {
                    if (signOutVM.IsSignInAdmin)
                    {
                        IsSignInAdmin = true;
                    }
                    else
                    {
                        IsSignInAdmin = false;
                    }
                }
                // Only these ten fields are copied into each new item. Any other members of the
                // item type keep their default values.
                foreach (var a in signOutVM.marshalsSignOut)
                {
                    _marshals.Add(new ClsMarshalsSignOutInfo
                    {
                        CPR = a.CPR,
                        EventId = a.EventId,
                        FullName = a.FullName,
                        Gender = a.Gender,
                        GroupName = a.GroupName,
                        LicenseNumber = a.LicenseNumber,
                        PhotoUrl = a.PhotoUrl,
                        RoleName = a.RoleName,
                        Mobile1 = a.Mobile1,
                        SignOutDateTime = a.SignOutDateTime
                    });
                }
                // On success the old list is fully replaced. On any error it stays as it was,
                // because this line is never reached.
                MarshalsList.ReplaceRange(_marshals);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // The alert is awaited before the error is reported, so the report is sent only
                // after the user dismisses the dialog.
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignInListPageViewModel", "ExecuteGetMarshalsList" }
                };
                Crashes.TrackError(ex, attributes);
            }
            finally
            {
                // Clearing the flag here covers both success and failure, so a later call is not
                // blocked forever by the guard at the top.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sign-in and sign-out navigation both require an event. Without one, the user gets an
        /// "Event not selected." alert and stays on this page.
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navParms = new NavigationParameters
                    {
                        { "SelectedEvent", SelectedEvent }
                    };
                    await NavigationService.NavigateAsync("SignInPage", navParms);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignInListPageViewModel", "NavigateToSignIn" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        private async void NavigateToSignOut()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navParms = new NavigationParameters
                    {
                        { "SelectedEvent", SelectedEvent }
                    };
                    await NavigationService.NavigateAsync("SignOutPage", navParms);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignInListPageViewModel", "NavigateToSignOut" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Unlike sign-in and sign-out, this always navigates. The event is passed only when one is
        /// set.
        /// </summary>
        private async void NavigateToNotifications()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navParms = new NavigationParameters
                    {
                        { "SelectedEvent", SelectedEvent }
                    };
                    await NavigationService.NavigateAsync("NotificationsPage", navParms);
                }
                else
                {
                    await NavigationService.NavigateAsync("NotificationsPage");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignInListPageViewModel", "NavigateToNotifications" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Reading Properties["CPR"] throws if the key was never stored. That exception is caught
        /// below, and the list is then not loaded either.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (Application.Current.Properties["CPR"] != null)
                {
                    ProfileImage = App.MarshalPhotoUrl;
                }
                // When the parameter is missing or not a ClsEvents, SelectedEvent and the list
                // keep their previous values and nothing is reloaded.
                if (parameters["SelectedEvent"] is ClsEvents eventInfo)
                {
                    SelectedEvent = eventInfo;
                    // Execute starts the async load and returns before it finishes, so this method
                    // completes while the request may still be running.
                    GetMarshalsListCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignInListPageViewModel", "OnNavigatedTo" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Asks for confirmation, then looks up the locally stored account whose LoggedIn flag is
        /// set. SingleOrDefault throws when more than one account is flagged, and that exception is
        /// only logged.
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                // This prompt goes through the application's MainPage directly rather than
                // DialogService. OK returns true and Cancel returns false.
                var action = await Application.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                if (action)
                {
                    var allUsers = await App.Database.GetItemsAsync<TblUsersAccount>();
                    var loggedInUser = allUsers.Where(user => user.LoggedIn).SingleOrDefault();
                    if (loggedInUser != null)
                    {
                        // The stored CPR is cleared before the account is saved. If the save does
                        // not report exactly one row, the user stays on this page with CPR already
                        // cleared.
                        Application.Current.Properties["CPR"] = null;
                        loggedInUser.LoggedIn = false;
                        var status = await App.Database.SaveItemAsync(loggedInUser);
                        // SaveItemAsync's return value is treated as a row count, so 1 means the
                        // single account was written.
                        if (status == 1)
                        {
                            // The login page replaces the whole navigation stack, so back does
                            // not return to this page.
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                    { "SignOutListPageViewModel", "ExecuteLogout" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
