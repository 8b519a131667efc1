/*
 * Drives the read-only incident report page. OnNavigatedTo first installs an empty
 * ClsIncidentReport so bindings never see null. When a CPR is stored in the application
 * properties, it asks IRestService whether that marshal is senior and replaces the report with one
 * passed under the "report" navigation parameter. It then mirrors App.SelectedEvent into
 * SelectedEvent and the paired IsEventSelected and NoEventSelected flags, which the sign-in and
 * sign-out commands rely on when navigating. Logout clears the stored CPR and the local logged-in
 * user, then resets navigation to the login page. Each handler catches exceptions and reports them
 * to App Center Crashes with a method tag.
 */
using System;
using System.Collections.Generic;
using RalraVia.Services;
using Prism.Commands;
using Prism.Services;
using Prism.Navigation;
using RalraVia.Models;
using static RalraVia.Models.MarshalAppTables;
using System.Linq;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;

namespace RalraVia.ViewModels
{
    public class ViewIncidentReportPageViewModel : ViewModelBase
    {
        // The form is read-only, so no field is marked in error.
        public bool EventNameHasError { get; set; }
        public bool FullNameHasError { get; set; }
        public bool SecNumberHasError { get; set; }
        public bool FlagPointHasError { get; set; }
        public bool DateHasError { get; set; }
        public bool TimeHasError { get; set; }
        public bool DescriptionHasError { get; set; }

        /// <summary>
        /// Public backing fields skip Prism's SetProperty notification if written directly.
        /// </summary>
        public ClsIncidentReport _incidentReport;

        public ClsIncidentReport IncidentReport
        {
            get { return _incidentReport; }
            set
            {
                SetProperty(ref _incidentReport, value);
            }
        }

        public string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }

        public bool _isSenior = false;
        public bool IsSenior
        {
            get { return _isSenior; }
            set
            {
                SetProperty(ref _isSenior, value);
            }
        }
        DelegateCommand _commandLogout;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public DelegateCommand CommandLogout =>
        _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));

        /// <summary>
        /// Copied from App.SelectedEvent in OnNavigatedTo and passed on by the sign-in and sign-out
        /// commands.
        /// </summary>
        public ClsEvents _selectedEvent = null;

        public ClsEvents SelectedEvent
        {
            get { return _selectedEvent; }
            set { SetProperty(ref _selectedEvent, value); }
        }

        /// <summary>
        /// IsEventSelected and NoEventSelected are always set together, as opposites, in
        /// OnNavigatedTo.
        /// </summary>
        public bool _isEventSelected = false;

        public bool IsEventSelected
        {
            get { return _isEventSelected; }
            set { SetProperty(ref _isEventSelected, value); }
        }

        public bool _noEventSelected = false;

        public bool NoEventSelected
        {
            get { return _noEventSelected; }
            set { SetProperty(ref _noEventSelected, value); }
        }

        public StreamImageSource _image = null;


        public StreamImageSource Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }


        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public ViewIncidentReportPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService
            , ILocalService localService)
        : base(navigationService, dialogService)
        {
            _restService = restService;
            _localService = localService;

            // The commands are built in the constructor so they exist before the page binds to
            // them.
            NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
            NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);

            Title = "Incident Report";
        }

        /// <summary>
        /// Being async void, nothing awaits this method, so every error has to be caught and
        /// reported here.
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                if (SelectedEvent!=null)
                {
                    NavigationParameters p = new NavigationParameters();
                    p.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInPage", p);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>() {
                                { "AddIncidentReportPageViewModel", "NavigateToSignIn" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Mirrors NavigateToSignIn but targets SignOutPage.
        /// </summary>
        private async void NavigateToSignOut()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters p = new NavigationParameters();
                    p.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignOutPage", p);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>() {
                                { "AddIncidentReportPageViewModel", "NavigateToSignOut" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        public DelegateCommand NavigateToSignInCommand { get; set; }
        public DelegateCommand NavigateToSignOutCommand { get; set; }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Set before the try so the page always has a report object, even when no CPR is
            // stored, no report is passed or loading throws.
            IncidentReport = new ClsIncidentReport();
            try
            {
                // Logout sets this property to null, which skips the senior check and report
                // loading.
                if (Application.Current.Properties["CPR"] != null)
                {

                    IsBusy = true;

                    ProfileImage = App.MarshalPhotoUrl;

                    // Awaited before the report is read; only the exact status "Is Senior" sets
                    // IsSenior, and any other reply clears it.
                    var status = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());

                    if (status.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }


                    // as gives null for a missing or differently typed value, which leaves the
                    // empty report in place.
                    ClsIncidentReport rpt = parameters["report"] as ClsIncidentReport;

                    if (rpt!=null)
                    {
                        // Time is copied from DateTime, so both properties hold the same
                        // timestamp.
                        rpt.Time = rpt.DateTime;
                        // Assigning through the property raises change notification, so the view
                        // rebinds to the loaded report.
                        IncidentReport = rpt;
                    }

                    IsBusy = false;
                }

                // Runs even when no CPR is stored, so the event flags reflect App.SelectedEvent
                // unless an earlier step threw.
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
            catch (Exception ex)
            {
                // Cleared here because an exception skips the IsBusy reset inside the try.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");

                var attributes = new Dictionary<string, string>() {
                                { "AddIncidentReportPageViewModel", "OnNavigatedTo" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }


        private async void ExecuteLogout()
        {
            try
            {
                // Nothing happens unless the user confirms.
                bool answer = await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");

                if (answer == true)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one user row
                    // is marked logged in; that lands in the catch.
                    TblUsersAccount existingUser = (await App.Database.GetItemsAsync<TblUsersAccount>()).Where(user => user.LoggedIn == true).SingleOrDefault();

                    if (existingUser != null)
                    {
                        // The CPR is cleared before saving, so it stays cleared even if the save
                        // does not return 1.
                        Application.Current.Properties["CPR"] = null;
                        existingUser.LoggedIn = false;
                        if (await App.Database.SaveItemAsync(existingUser) == 1)
                        {
                            // The leading slash makes Prism replace the whole navigation stack, so
                            // Back cannot return to this page.
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>() {
                                { "AddIncidentReportPageViewModel", "ExecuteLogout" }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
