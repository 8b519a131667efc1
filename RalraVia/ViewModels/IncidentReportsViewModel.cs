/*
 * Drives a page listing the signed-in marshal's incident reports, keyed by the CPR value stored in
 * Application.Current.Properties. OnNavigatedTo fills the header state (profile photo, senior flag
 * from the web service, the app-wide selected event) and then loads the reports, and the commands
 * act on that list. Delete confirms, calls the web service and removes the row locally only when
 * the service answers "Deleted". View, sign-in and sign-out navigate onward with the report or the
 * selected event as a parameter, and logout clears the stored login before resetting navigation.
 * Each handler catches its exceptions and reports them to App Center Crashes.
 */
using RalraVia.Models;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Mail;
using Xamarin.Forms.Xaml;
using Prism.Plugin.Popups;
using RalraVia.Services;

namespace RalraVia.ViewModels
{
    public class IncidentReportsViewModel : WithMenuViewModelBase
    {
        /// <summary>
        /// OnNavigatedTo replaces this list wholesale rather than clearing it, and it stays null
        /// until a load returns at least one report.
        /// </summary>
        ObservableRangeCollection<ClsIncidentReport> _incidentReportList;
        public string _profileImage;
        public bool _isSenior;
        public ClsEvents _selectedEvent;
        public bool _isEventSelected;
        public bool _noEventSelected;
        public ObservableRangeCollection<ClsIncidentReport> IncidentReportList { get { return _incidentReportList; } set { SetProperty(ref _incidentReportList, value); } }

        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public bool IsSenior { get => _isSenior; set => SetProperty(ref _isSenior, value); }
        /// <summary>
        /// Copied from App.SelectedEvent on each navigation and passed on to the sign-in and
        /// sign-out pages.
        /// </summary>
        public ClsEvents SelectedEvent { get => _selectedEvent; set => SetProperty(ref _selectedEvent, value); }
        /// <summary>
        /// IsEventSelected and NoEventSelected are set together as opposites, so a view can show
        /// one of two states.
        /// </summary>
        public bool IsEventSelected { get => _isEventSelected; set => SetProperty(ref _isEventSelected, value); }
        public bool NoEventSelected { get => _noEventSelected; set => SetProperty(ref _noEventSelected, value); }
        private DelegateCommand _commandLogout;
        /// <summary>
        /// Created on first read and cached, so every read returns the same command.
        /// </summary>
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));
        public DelegateCommand NavigateToSignInCommand { get; set; }
        public DelegateCommand NavigateToSignOutCommand { get; set; }
        public DelegateCommand<ClsIncidentReport> DeleteCommand { get; set; }
        public DelegateCommand<ClsIncidentReport> ViewCommand { get; set; }
        /// <summary>
        /// The commands are built once here, and DeleteCommand and ViewCommand take the tapped
        /// report as their parameter.
        /// </summary>
        public IncidentReportsViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {            
            _restService = restService;
            _localService = localService;
            NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
            NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);
            DeleteCommand = new DelegateCommand<ClsIncidentReport>(Delete);
            ViewCommand = new DelegateCommand<ClsIncidentReport>(View);            
            Title = "Incident Reports";
        }

        /// <summary>
        /// Confirms first, then deletes by report Id through the web service, which replies with a
        /// status string. "Deleted" removes the item locally, "Is Approved" means the server
        /// refuses because the report is approved, and any other reply shows a generic error.
        /// Cancelling returns without touching IsBusy.
        /// </summary>
        private async void Delete(ClsIncidentReport report)
        {
            try
            {
                var answer = await App.Current.MainPage.DisplayAlert("Incident Report", "Are you sure you want to Delete?", "OK", "Cancel");
                if (answer)
                {
                    IsBusy = true;

                    if (report != null)
                    {
                        // Check incident report received/not
                        var result = await _restService.DeleteIncidentReportAsync(report.Id);
                        if (result == "Deleted")
                        {
                            // Removing the item from the observable collection updates the shown
                            // list without fetching it again.
                            IncidentReportList.Remove(report);
                            await DialogService.DisplayAlertAsync("Incident Report", "Report Deleted.", "OK");
                        }
                        else if (result == "Is Approved")
                        {
                            await DialogService.DisplayAlertAsync("Incident Report", "Report Approved, Unable To Delete.", "OK");
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Incident Report", "Error Deleting Report.", "OK");
                        }


                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync("Incident Report", "Error Deleting Report.", "OK");
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // Reset here because the exception skips the reset at the end of the try block.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Deleting Record.", "OK");
                // The single attribute pairs the class name with the failing method, so reports
                // from this class can be told apart by handler.
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(Delete) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Passes the report under the key "report", and the target page has to read that exact
        /// key. A null report shows an error and stays on this page.
        /// </summary>
        private async void View(ClsIncidentReport report)
        {
            try
            {
                if (report != null)
                {
                    var param = new NavigationParameters
                    {
                        { "report",report}
                    };
                    await NavigationService.NavigateAsync("ViewIncidentReportPage", param);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Incident Report", "Error View Report.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(View) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Sign-in needs a chosen event, which goes to SignInPage under the key "SelectedEvent".
        /// With no event the user sees an error and stays on this page.
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    var param = new NavigationParameters
                    {
                        { "SelectedEvent",SelectedEvent}
                    };
                    await NavigationService.NavigateAsync("SignInPage", param);

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(NavigateToSignIn) }
                 };

                Crashes.TrackError(ex, attributes);
            }

        }

        /// <summary>
        /// Works like NavigateToSignIn, but targets SignOutPage with the same parameter key.
        /// </summary>
        private async void NavigateToSignOut()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    var param = new NavigationParameters
                    {
                        { "SelectedEvent",SelectedEvent}
                    };
                    await NavigationService.NavigateAsync("SignOutPage", param);

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(NavigateToSignOut) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Prism calls this each time the page becomes current, so the senior check, event state
        /// and report list are refreshed on every return.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (Application.Current.Properties["CPR"] != null)
                {
                    ProfileImage = App.MarshalPhotoUrl;
                    // IsSenior becomes true only when Status equals "Is Senior" exactly, and any
                    // other status clears it.
                    var result = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    if (result.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }
                }

                // The event choice is held on App so it is shared across pages, and this page only
                // mirrors it.
                if (App.SelectedEvent!= null)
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

                IsBusy = true;
                var result1 = await _restService.GetMyIncidentReportsAsync(Application.Current.Properties["CPR"].ToString());
                // Only a non-empty result replaces the list. An empty one leaves
                // IncidentReportList as it was, which is null on a first visit.
                if (result1.Count > 0)
                {
                    IncidentReportList = new ObservableRangeCollection<ClsIncidentReport>(result1);
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(OnNavigatedTo) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Logout looks up the local account flagged LoggedIn, clears the stored CPR, marks the
        /// account logged out and saves it. SingleOrDefault throws when more than one row is
        /// flagged, and the catch below reports that.
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                var answer = await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                if (answer)
                {
                    var user = (await App.Database.GetItemsAsync<Models.MarshalAppTables.TblUsersAccount>()).Where(user => user.LoggedIn).SingleOrDefault();
                    if (user != null)
                    {
                        Application.Current.Properties["CPR"] = null;
                        user.LoggedIn = false;
                        var Save = await App.Database.SaveItemAsync(user);
                        // Navigation happens only when the save reports exactly 1, and any other
                        // value leaves the user on this page.
                        if (Save == 1)
                        {
                            // The absolute path replaces the whole navigation stack with the
                            // login page.
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(IncidentReportsViewModel), nameof(ExecuteLogout) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
