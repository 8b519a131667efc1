/*
 * Confirms a marshal's sign-in to an event. The page is opened with an "info" parameter that holds
 * the marshal found for the entered CPR. Confirm posts a sign-in for that CPR and event, timed at
 * the current moment. On success it publishes StatusEvent with the status and closes itself; any
 * other reply only shows an alert.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Events;
using RalraVia.Models;
using RalraVia.Services;
using System;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Shows the marshal found for the CPR and signs them in to the event once confirmed.
    /// </summary>
    public class ConfirmSignInModalViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        private readonly IEventAggregator _aggregator;
        private ClsSignInInfo _marshalInfo;

        public ClsSignInInfo MarshalInfo { get => _marshalInfo; set => SetProperty(ref _marshalInfo, value); }
        public DelegateCommand ConfirmCommand { get; }
        public DelegateCommand CloseCommand { get; }

        public ConfirmSignInModalViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, IEventAggregator aggregator) : base(navigationService, dialogService)
        {
            _restService = restService;
            _aggregator = aggregator;
            ConfirmCommand = new DelegateCommand(Confirm);
            CloseCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If the parameter is missing or of another type, MarshalInfo becomes null.
            MarshalInfo = parameters["info"] as ClsSignInInfo;
        }

        private async void Confirm()
        {
            try
            {
                IsBusy = true;
                // Uses the CPR and EventId from the passed info and the phone's current time as
                // the sign-in time.
                var result = await _restService.PostMarshalSignInAsync(new ClsMarshalsSignIn
                {
                    CPR = MarshalInfo.CPR,
                    EventId = MarshalInfo.EventId,
                    SignInDateTime = DateTime.Now
                });
                IsBusy = false;
                // The reply is judged by its Status. "Added" closes the modal, "Exist" shows a
                // message naming the CPR, and any other status shows a generic error; in the last
                // two cases the modal stays open.
                if (result.Status == "Added")
                {
                    _aggregator.GetEvent<StatusEvent>().Publish(result.Status);
                    await NavigationService.GoBackAsync();
                }
                else if (result.Status == "Exist")
                {
                    await DialogService.DisplayAlertAsync("Signin", $"CPR/License {MarshalInfo.CPR} Exist", "OK");
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Signin", "Error Adding Record.", "OK");
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(ConfirmSignInModalViewModel), nameof(Confirm) } });
            }
        }
    }
}
