/*
 * Records a marshal's sign-in for the selected event by CPR or license number, opens the sign-in
 * list for that event, and logs the user out. OnNavigatedTo takes the event from the
 * "SelectedEvent" navigation parameter and sets the profile photo from App.MarshalPhotoUrl. SignIn
 * posts the CPR, the event id and the current local time to the REST service and reacts to the
 * returned Status string, while ViewList passes the event on to SignInListPage. Logout clears the
 * stored CPR and the LoggedIn flag in the local database and then resets navigation to the login
 * page.
 */
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Services;
using Prism.Commands;
using RalraVia.Models;
using static RalraVia.Models.MarshalAppTables;
using Microsoft.AppCenter.Crashes;
using System.Linq;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Receives the navigation and dialog services through WithMenuViewModelBase.
    /// </summary>
    public class SignInPageViewModel : WithMenuViewModelBase
    {
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        public ClsEvents _selectedEvent;
        /// <summary>
        /// Bound to the CPR/license entry; SignIn clears it after an "Added" or "Exist" reply and
        /// keeps it after any other reply, so the user can retry.
        /// </summary>
        public string _cpr;
        /// <summary>
        /// Set from App.MarshalPhotoUrl in OnNavigatedTo whenever the stored CPR is non-null.
        /// </summary>
        public string _profileImage;
        public ClsEvents SelectedEvent
        {
            get => _selectedEvent;
            set => SetProperty(ref _selectedEvent, value);
        }
        public string CPR
        {
            get => _cpr;
            set => SetProperty(ref _cpr, value);
        }

        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        public DelegateCommand ViewListCommand
        {
            get;
            set;
        }

        public DelegateCommand ScanQRCodeCommand
        {
            get;
            set;
        }

        public DelegateCommand SignInCommand
        {
            get;
            set;
        }
        public SignInPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                Title = "Sign-in";



                // None of these commands has a CanExecute predicate; each method checks its own
                // preconditions and shows an alert when one is not met.
                ViewListCommand = new DelegateCommand(ViewList);
                ScanQRCodeCommand = new DelegateCommand(ScanQRCode);
                SignInCommand = new DelegateCommand(SignIn);



            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPageViewModel", "SignInPageViewModel" } };
                Crashes.TrackError(ex, attributes);
            }
        }
        private async void NavigateToSignIn()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInPage", navigationParameters);

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");

                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPageViewModel", "NavigateToSignIn" } };
                Crashes.TrackError(ex, attributes);
            }

        }

        /// <summary>
        /// Sends the current event to SignInListPage under "SelectedEvent"; with no event selected
        /// it shows an alert instead.
        /// </summary>
        private async void ViewList()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInListPage", navigationParameters);

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");

                }

            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPageViewModel", "ViewList" } };
                Crashes.TrackError(ex, attributes);
            }
        }


        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // A missing "CPR" key throws here, which skips reading the event parameter below;
                // the catch only tracks the error, so SelectedEvent keeps its old value.
                if (Application.Current.Properties["CPR"] != null)
                {
                    ProfileImage = App.MarshalPhotoUrl;

                }
                // An absent parameter, or one of another type, leaves SelectedEvent unchanged.
                if (parameters["SelectedEvent"] is ClsEvents selectedEvent)
                {



                    SelectedEvent = selectedEvent;


                }

            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPageViewModel", "OnNavigatedTo" } };
                Crashes.TrackError(ex, attributes);
            }



        }

        private async void ScanQRCode()
        {
        }

        /// <summary>
        /// Checks the event first and then the CPR; each missing piece gets its own alert, and
        /// nothing is posted.
        /// </summary>
        private async void SignIn()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    if (!string.IsNullOrEmpty(CPR))
                    {
                        // IsBusy is true only around the post and is cleared after the result
                        // alert or in the catch.
                        IsBusy = true;
                        // SignInDateTime is the device's local time at the moment of posting.
                        var result = await _restService.PostMarshalSignInAsync(new ClsMarshalsSignIn
                        {
                            CPR = CPR,
                            EventId = SelectedEvent.Id,
                            SignInDateTime = DateTime.Now
                        });

                        // Status is compared case-sensitively with "Added" and "Exist"; any other
                        // value, including null, shows the generic "Error Adding Record." alert.
                        if (result.Status == "Added")
                        {
                            await DialogService.DisplayAlertAsync("Signin", $"CPR/License {CPR} Added", "OK");
                            CPR = "";
                        }
                        else if (result.Status == "Exist")
                        {
                            await DialogService.DisplayAlertAsync("Signin", $"CPR/License  {CPR} Exist", "OK");
                            CPR = "";

                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Signin", "Error Adding Record.", "OK");
                        }
                        IsBusy = false;
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync("Signin", "Please Select Enter CPR Number.", "OK");
                    }

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Signin", "Please Select Event.", "OK");
                }






            }
            catch (Exception ex)
            {
                // On an exception the user sees "Error In Signin." and then "Error Adding
                // Record.", with the crash tracked between the two alerts.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error In Signin.", "OK");
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPage", "SignIn" } };
                Crashes.TrackError(ex, attributes);
                await DialogService.DisplayAlertAsync("Signin", "Error Adding Record.", "OK");
            }
        }

        private DelegateCommand _commandLogout;
        /// <summary>
        /// Created on first access and then reused for every binding.
        /// </summary>
        public DelegateCommand CommandLogout =>
            _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));


        /// <summary>
        /// Asks for confirmation through App.Current.MainPage rather than DialogService; choosing
        /// Cancel returns false and nothing changes.
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                var response = await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                if (response)
                {
                    // SingleOrDefault returns null when no row is logged in, so nothing happens;
                    // with two or more logged-in rows it throws, the catch tracks the error, and
                    // logout stops.
                    TblUsersAccount loginAccount = (await App.Database.GetItemsAsync<TblUsersAccount>()).Where(user => user.LoggedIn).SingleOrDefault();
                    if (loginAccount != null)
                    {
                        // The key is kept but given a null value, so later "Properties["CPR"] !=
                        // null" checks return false instead of throwing; it is cleared before the
                        // save, so it stays cleared even when the save does not return 1.
                        Application.Current.Properties["CPR"] = null;

                        loginAccount.LoggedIn = false;
                        // Navigation to the login page happens only when exactly one row was
                        // saved; the login page then replaces the whole navigation stack.
                        if (await App.Database.SaveItemAsync<TblUsersAccount>(loginAccount) == 1)
                        {
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInPageViewModel", "ExecuteLogout" } };
                Crashes.TrackError(ex, attributes);
            }



        }
    }
}
