/*
 * Shows today's marshal sign-ins for the current event and lets the user open one record or, when
 * the server grants admin rights, go on to a sign-in detail page. On arrival, OnNavigatedTo checks
 * the stored CPR, fetches the marshal profile, copies the app-wide selected event and runs
 * GetMarshalsListCommand. That command asks the REST service for the list, sets IsSignInAdmin from
 * the reply and swaps the rows into MarshalsList in one step. IsSignInAdmin decides whether
 * NavigateToSignInDetailCommand can run, and IsBusy stops a second load from starting while one is
 * running. Each method reports its exceptions to App Center Crashes, tagged with the class and
 * method names.
 */
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Services;
using Prism.Commands;
using MvvmHelpers;
using RalraVia.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using static RalraVia.Models.MarshalAppTables;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Relies on ViewModelBase for NavigationService, DialogService, Title and IsBusy.
    /// </summary>
    public class SignInListPageViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        /// <summary>
        /// Backing field of SelectedEvent; within this class it is set only in OnNavigatedTo, from
        /// App.SelectedEvent.
        /// </summary>
        public ClsEvents _selectedEvent;
        /// <summary>
        /// Backing field of MarshalsList; the constructor creates it once and later loads refill it
        /// in place, so bindings keep the same instance.
        /// </summary>
        private ObservableRangeCollection<ClsMarshalsSignInInfo> _marshalsList;
        public bool _isSignInAdmin;
        public ClsEvents SelectedEvent
        {
            get => _selectedEvent;
            set => SetProperty(ref _selectedEvent, value);
        }
        public ObservableRangeCollection<ClsMarshalsSignInInfo> MarshalsList
        {
            get => _marshalsList;
            set => SetProperty(ref _marshalsList, value);
        }

        public bool IsSignInAdmin
        {
            get => _isSignInAdmin;
            // Raising CanExecuteChanged makes bound controls re-check the predicate "() =>
            // IsSignInAdmin", so the detail button turns on or off as soon as the flag changes;
            // the null-conditional covers the case where the command has not been assigned yet.
            set { SetProperty(ref _isSignInAdmin, value); NavigateToSignInDetailCommand?.RaiseCanExecuteChanged(); }
        }




        private DelegateCommand _getMarshalsListCommand;
        /// <summary>
        /// Created on first access and then reused, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand GetMarshalsListCommand =>
            _getMarshalsListCommand ?? (_getMarshalsListCommand = new DelegateCommand(ExecuteGetMarshalsList));


        private DelegateCommand<ClsMarshalsSignInInfo> _marshalTappedCommand;
        public DelegateCommand<ClsMarshalsSignInInfo> MarshalTappedCommand =>
            _marshalTappedCommand ?? (_marshalTappedCommand = new DelegateCommand<ClsMarshalsSignInInfo>(ExecuteMarshalTappedCommand));

        /// <summary>
        /// Passes the tapped row to MarshalDetailsPage under the key "marshal", which the receiving
        /// page must read; a failure is only tracked, and the user sees no alert.
        /// </summary>
        private async void ExecuteMarshalTappedCommand(ClsMarshalsSignInInfo obj)
        {



            try
            {
                NavigationParameters navigationParameters = new NavigationParameters
                {
                    { "marshal", obj }
                };
                await NavigationService.NavigateAsync("MarshalDetailsPage", navigationParameters);





            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInListPageViewModel", "ExecuteMarshalTappedCommand" } };
                Crashes.TrackError(ex, attributes);
            }



        }


        /// <summary>
        /// Exceptions here are tracked and not rethrown, so the page still opens.
        /// </summary>
        public SignInListPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                Title = "Sign-in List";

                // IsSignInAdmin starts false, so this command stays disabled until a load reports
                // admin rights.
                NavigateToSignInDetailCommand = new DelegateCommand(NavigateToSignInDetail, () => IsSignInAdmin);

                // Starts with an empty list so that ReplaceRange in ExecuteGetMarshalsList always
                // has a target.
                MarshalsList = new ObservableRangeCollection<ClsMarshalsSignInInfo>();



            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInListPageViewModel", "SignInListPageViewModel" } };
                Crashes.TrackError(ex, attributes);
            }


        }

        public DelegateCommand NavigateToSignInDetailCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Sends the current event to SignInDetailPage under "SelectedEvent"; with no event
        /// selected it shows an alert and does not navigate.
        /// </summary>
        private async void NavigateToSignInDetail()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInDetailPage", navigationParameters);

                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");

                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInDetailPageViewModel", "NavigateToSignIn" } };
                Crashes.TrackError(ex, attributes);
            }

        }


        /// <summary>
        /// Loads the sign-in list for SelectedEvent, using the CPR stored in
        /// Application.Current.Properties.
        /// </summary>
        private async void ExecuteGetMarshalsList()
        {
            // Re-entry guard: a call made while a load is still running returns at once.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // Rows are collected here first and then handed to ReplaceRange, so the bound list
                // changes once instead of once per row.
                ObservableRangeCollection<ClsMarshalsSignInInfo> _marshals = new ObservableRangeCollection<ClsMarshalsSignInInfo>();

                // The list is requested for today's date in local time, formatted like
                // "05-Mar-2024" in any language; the stored "CPR" property must already exist,
                // since reading a missing key throws and lands in the catch.
                var result = await _restService.GetMarshalsSignInList(SelectedEvent.Id, Application.Current.Properties["CPR"].ToString(), DateTime.Now.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture));
                // Setting the property rather than the field also refreshes the detail command's
                // CanExecute.
                if (result != null)
                {
                    if (result.IsSignInAdmin)
                    {
                        IsSignInAdmin = true;
                    }
                    else
                    {
                        IsSignInAdmin = false;
                    }
                }

                foreach (var item in result.marshalsSignIn)
                {
                    // Copies only the listed fields into a new ClsMarshalsSignInInfo; any other
                    // field of the returned item is not carried over.
                    _marshals.Add(new ClsMarshalsSignInInfo
                    {
                        CPR = item.CPR,
                        EventId = item.EventId,
                        FullName = item.FullName,
                        Gender = item.Gender,
                        GroupName = item.GroupName,
                        LicenseNumber = item.LicenseNumber,
                        PhotoUrl = item.PhotoUrl,
                        RoleName = item.RoleName,
                        Mobile1 = item.Mobile1,
                        SignInDateTime = item.SignInDateTime
                    });

                }
                // ObservableRangeCollection.ReplaceRange clears the old rows and adds the new ones
                // with a single change notification.
                MarshalsList.ReplaceRange(_marshals);



            }
            catch (Exception ex)
            {
                // The finally block clears IsBusy again after the alert, so the flag ends false on
                // every path.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInListPageViewModel", "ExecuteGetMarshalsList" } };
                Crashes.TrackError(ex, attributes);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Loads the list only when a stored CPR exists and the profile request returns a non-null
        /// result; the profile itself is not used further here.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // If the "CPR" key is missing, this read throws, and the catch shows the "Error
                // Loading Data." alert.
                if (Application.Current.Properties["CPR"] != null)
                {
                    var result = await _restService.GetMarshalProfile(Application.Current.Properties["CPR"].ToString());
                    if (result != null)
                    {
                        // When App.SelectedEvent is null, SelectedEvent keeps its previous value;
                        // if that is also null, reading its Id in the load throws, and the load's
                        // catch shows its own error alert.
                        if (App.SelectedEvent != null)
                        {
                            SelectedEvent = App.SelectedEvent;
                        }

                        // The command runs an async void method, so this call returns before the
                        // list has loaded.
                        GetMarshalsListCommand.Execute();
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                Dictionary<string, string> attributes = new Dictionary<string, string> { { "SignInListPageViewModel", "OnNavigatedTo" } };
                Crashes.TrackError(ex, attributes);
            }





        }









    }
}
