/*
 * Drives a page listing the signed-in marshal's logistic calls, along the same lines as the
 * incident reports view model. OnNavigatedTo runs only when a CPR is stored, and then loads the
 * senior flag, the app-wide selected event and the call list for that CPR. Delete confirms,
 * deletes by call Id through the web service and removes the row locally only when the service
 * answers "Deleted". A "Received" reply means the call can no longer be removed. Failures are
 * shown in a dialog and reported to App Center Crashes.
 */
using RalraVia.Models;
using RalraVia.Services;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class LogisticCallsPageViewModel : WithMenuViewModelBase
    {
        public string _profileImage;        
        public bool _isSenior;
        public ClsEvents _selectedEvent;
        public bool _isEventSelected;
        public bool _noEventSelected;

        /// <summary>
        /// Replaced wholesale on load and null until a load returns at least one call. Delete
        /// removes rows from it in place.
        /// </summary>
        ObservableRangeCollection<ClsLogisticCall> _callsList;
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public bool IsSenior { get => _isSenior; set => SetProperty(ref _isSenior, value); }
        /// <summary>
        /// Mirrors App.SelectedEvent, and the two flags below are set as opposites whenever a CPR
        /// is stored.
        /// </summary>
        public ClsEvents SelectedEvent { get => _selectedEvent; set => SetProperty(ref _selectedEvent, value); }
        public bool IsEventSelected { get => _isEventSelected; set => SetProperty(ref _isEventSelected, value); }
        public bool NoEventSelected { get => _noEventSelected; set => SetProperty(ref _noEventSelected, value); }

        public ObservableRangeCollection<ClsLogisticCall> CallsList { get { return _callsList; } set { SetProperty(ref _callsList, value); } }
        public DelegateCommand<ClsLogisticCall> DeleteCommand { get; set; }
        public LogisticCallsPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            _restService = restService;
            _localService = localService;
            Title = "My Logistic Calls";
            DeleteCommand = new DelegateCommand<ClsLogisticCall>(Delete);
        }

        /// <summary>
        /// IsBusy is raised only after the user confirms, and cancelling returns at once. Any reply
        /// other than "Deleted" or "Received" is shown as a generic error.
        /// </summary>
        private async void Delete(ClsLogisticCall report)
        {
            try
            {
                var answer = await App.Current.MainPage.DisplayAlert("Logistic Call", "Are you sure you want to Delete?", "OK", "Cancel");
                if (answer)
                {
                    IsBusy = true;

                    if (report != null)
                    {
                        // Check logistic call received/not
                        var result = await _restService.DeleteLogisticCallAsync(report.Id);
                        if (result == "Deleted")
                        {
                            // Removed from the observable collection so the list updates without
                            // another fetch.
                            CallsList.Remove(report);
                            await DialogService.DisplayAlertAsync("Logistic Call", "Record Deleted.", "OK");
                        }
                        else if (result == "Received")
                        {
                            await DialogService.DisplayAlertAsync("Logistic Call", "Report Received, Unable To Delete.", "OK");
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Logistic Call", "Error Deleting Record.", "OK");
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
                await DialogService.DisplayAlertAsync("Error", "Deleting Record.", "OK");
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(LogisticCallsPageViewModel), nameof(Delete) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Runs each time the page becomes current. With no CPR stored the whole body is skipped,
        /// so the list is not loaded and both event flags keep their default of false.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (Application.Current.Properties["CPR"] != null)
                {
                    // IsBusy spans the senior check and the call load, and is cleared only on
                    // success or in the catch.
                    IsBusy = true;
                    ProfileImage = App.MarshalPhotoUrl;
                    var result = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    // Only the exact status "Is Senior" sets the flag.
                    if (result.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }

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
                    var result1 = await _restService.GetMyLogisticCalls(Application.Current.Properties["CPR"].ToString());
                    // An empty result leaves CallsList as it was.
                    if (result1.Count > 0)
                    {                        
                        CallsList = new ObservableRangeCollection<ClsLogisticCall>(result1);
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Unlike the incident reports page, a load failure here is also shown to the user.
                await DialogService.DisplayAlertAsync("Error", "Loading Calls.", "OK");
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(LogisticCallsPageViewModel), nameof(OnNavigatedTo) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
