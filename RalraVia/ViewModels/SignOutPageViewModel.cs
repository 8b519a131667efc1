/*
 * Lets a marshal record a sign-out by CPR or license number for an event, and lets them move
 * between pages that work on that same event. OnNavigatedTo takes the event from the incoming
 * navigation parameters and fills the profile photo. The navigation commands pass that same event
 * on under the same key, and they show an alert instead when no event is set. SignOut posts the
 * CPR, the event id and the current time through the REST service, then reports the returned
 * status string. CommandLogout asks for confirmation, marks the locally stored logged-in user as
 * logged out and resets navigation to the login page. Exceptions caught in the constructor and the
 * handlers are sent to App Center Crashes, tagged with the name of the method.
 */
using System;
using System.Collections.Generic;
using RalraVia.Models;
using RalraVia.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using static RalraVia.Models.MarshalAppTables;
using System.Linq;
using Microsoft.AppCenter.Crashes;

namespace RalraVia.ViewModels
{
    public class SignOutPageViewModel : ViewModelBase
    {
        /// <summary>
        /// REST client that SignOut uses to post the sign-out record.
        /// </summary>
        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public DelegateCommand NavigateToSignInCommand { get; set; }
        public DelegateCommand NavigateToSignOutCommand { get; set; }
        public DelegateCommand NavigateToNotificationsCommand { get; set; }
        public DelegateCommand ViewListCommand { get; set; }
        public DelegateCommand ScanQRCodeCommand { get; set; }
        public DelegateCommand SignOutCommand { get; set; }

        /// <summary>
        /// Backing field for SelectedEvent; writing the property instead of this field is what
        /// raises change notification through SetProperty.
        /// </summary>
        public ClsEvents _selectedEvent;
        /// <summary>
        /// Backing field for CPR; SignOut requires it to be non-empty and clears it after an
        /// "Added" or "Exist" reply.
        /// </summary>
        public string _cpr;
        /// <summary>
        /// Backing field for ProfileImage, which OnNavigatedTo fills from App.MarshalPhotoUrl.
        /// </summary>
        public string _profileImage;
        private DelegateCommand _commandLogout;
        public ClsEvents SelectedEvent
        {
            get
            {
                return _selectedEvent;
            }
            set
            {
                SetProperty(ref _selectedEvent, value);
            }
        }
        public string CPR
        {
            get
            {
                return _cpr;
            }
            set
            {
                SetProperty(ref _cpr, value);
            }
        }

        public string ProfileImage
        {
            get 
            { 
                return _profileImage; 
            }
            set 
            {
                SetProperty(ref _profileImage, value);
            }
        }

        /// <summary>
        /// The command is created on the first read and cached in _commandLogout, so later reads
        /// return the same instance.
        /// </summary>
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));

        public SignOutPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                Title = "Sign-out";

                // Each page command is bound to a private async void handler, so exceptions are
                // handled inside the handler rather than by the caller.
                NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
                NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);
                NavigateToNotificationsCommand = new DelegateCommand(NavigateToNotifications);
                ViewListCommand = new DelegateCommand(ViewList);
                ScanQRCodeCommand = new DelegateCommand(ScanQRCode);

                SignOutCommand = new DelegateCommand(SignOut);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "SignOutPageViewModel" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Passes SelectedEvent under the key "SelectedEvent", which is the key OnNavigatedTo
        /// reads, so the target page receives the same event object.
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                // With no event chosen, the user stays on this page and sees an alert.
                if(SelectedEvent != null)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInPage", navigationParams);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "NavigateToSignIn" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Navigates to "SignOutPage" with the current event, the same page name this view model's
        /// title refers to, again under the "SelectedEvent" key.
        /// </summary>
        private async void NavigateToSignOut()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignOutPage", navigationParams);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "NavigateToSignOut" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }
        private async void NavigateToNotifications()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("NotificationsPage", navigationParams);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "NavigateToNotifications" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Opens "SignOutListPage" for the current event; like the other navigation handlers, it
        /// refuses with an alert when no event is set.
        /// </summary>
        private async void ViewList()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignOutListPage", navigationParams);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "ViewList" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Calls the base class first, then fills page state from the application properties and
        /// the navigation parameters.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // A CPR of null, which ExecuteLogout stores on logout, skips loading the photo.
                if (Xamarin.Forms.Application.Current.Properties["CPR"] != null)
                {
                    ProfileImage = App.MarshalPhotoUrl;
                }
                // A missing value or one of another type becomes null through the as cast, and the
                // SelectedEvent already held is kept rather than cleared.
                ClsEvents selectedEvent = parameters["SelectedEvent"] as ClsEvents;
                if(selectedEvent != null)
                {
                    SelectedEvent = selectedEvent;
                }
            }
            catch(Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "OnNavigatedTo" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }

        private async void ScanQRCode()
        {
        }

        /// <summary>
        /// Validates in order, first the event and then the CPR, and shows an alert for the first
        /// check that fails; the busy flag is raised only around the REST call.
        /// </summary>
        private async void SignOut()
        {
            try
            {
                if(SelectedEvent != null)
                {
                    if (!string.IsNullOrEmpty(CPR))
                    {
                        IsBusy = true;
                        // SignOutDateTime is the device's local time at the moment of posting, not
                        // a UTC value.
                        ClsStatus results = await _restService.PostMarshalSignOutAsync(new ClsMarshalsSignOut
                        {
                            CPR = CPR,
                            EventId = SelectedEvent.Id,
                            SignOutDateTime = DateTime.Now
                        });
                        // Only the exact strings "Added" and "Exist" count as handled; for
                        // example, CPR "123" with "Added" shows the message and resets CPR to "",
                        // while any other status keeps CPR so the user can try again.
                        if (results.Status == "Added")
                        {
                            await DialogService.DisplayAlertAsync("Signout", "CPR/License " + CPR + " Added", "OK");
                            CPR = "";
                        }
                        else if (results.Status == "Exist")
                        {
                            await DialogService.DisplayAlertAsync("Signout", "CPR/License  " + CPR + " Exist", "OK");
                            CPR = "";
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Signout", "Error Adding Record.", "OK");
                        }
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync("Signout", "Please Select Enter CPR Number.", "OK");
                    }
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Signout", "Please Select Event.", "OK");
                }
                // Reached after every branch, including the validation alerts, so the busy flag
                // ends up false whichever path was taken.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Resets the busy flag first, so the page does not stay busy while the alerts are
                // shown.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error In Signout.", "OK");

                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "SignIn" }
                };
                Crashes.TrackError(ex, attributes);
                await DialogService.DisplayAlertAsync("Signout", "Error Adding Record.", "OK");
            }
        }

        private async void ExecuteLogout()
        {
            try
            {
                // Uses the Xamarin.Forms alert on the main page, which returns true for "OK" and
                // false for "Cancel".
                var question = await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                if (question)
                {
                    IEnumerable<TblUsersAccount> users = await App.Database.GetItemsAsync<TblUsersAccount>();
                    // Expects at most one row flagged LoggedIn: with none, nothing happens, and
                    // with two or more, SingleOrDefault throws into the catch below.
                    var loggedInUser = users.Where(user => user.LoggedIn).SingleOrDefault();
                    if (loggedInUser != null)
                    {
                        // The CPR property is cleared before the save, so it stays null even when
                        // the save does not report one affected row.
                        Xamarin.Forms.Application.Current.Properties["CPR"] = null;
                        loggedInUser.LoggedIn = false;
                        // Navigation happens only when SaveItemAsync returns 1; the absolute URI
                        // starting with "/" replaces the navigation stack, so the user cannot go
                        // back to this page.
                        if (await App.Database.SaveItemAsync(loggedInUser) == 1)
                        {
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "SignOutPageViewModel", "ExecuteLogout" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
