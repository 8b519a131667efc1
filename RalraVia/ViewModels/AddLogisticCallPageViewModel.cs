/*
 * Lets the logged-in marshal send a logistic call. Each time the page is navigated to, the
 * marshal's profile is fetched and a fresh call is started with the profile's full name filled in,
 * so earlier input is dropped. Submit checks the four required fields, then stamps the call with
 * the stored CPR and the current time before posting it.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using RalraVia.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Sends a logistic call for the logged-in marshal.
    /// </summary>
    public class AddLogisticCallPageViewModel : WithMenuViewModelBase
    {
        private readonly IRestService _restService;
        private ClsLogisticCall _call = new ClsLogisticCall();
        private ClsMarshalProfile _profile;
        private bool _fullNameHasError, _secNumberHasError, _flagPointHasError, _messageHasError;
        private DelegateCommand _commandSubmit;

        public ClsLogisticCall Call { get => _call; set => SetProperty(ref _call, value); }
        public ClsMarshalProfile Profile { get => _profile; set => SetProperty(ref _profile, value); }
        public bool FullNameHasError { get => _fullNameHasError; set => SetProperty(ref _fullNameHasError, value); }
        public bool SecNumberHasError { get => _secNumberHasError; set => SetProperty(ref _secNumberHasError, value); }
        public bool FlagPointHasError { get => _flagPointHasError; set => SetProperty(ref _flagPointHasError, value); }
        public bool MessageHasError { get => _messageHasError; set => SetProperty(ref _messageHasError, value); }
        public DelegateCommand CommandSubmit => _commandSubmit ?? (_commandSubmit = new DelegateCommand(ExecuteSubmit));

        public AddLogisticCallPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Logistic Call";
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // This runs on every arrival, including a return from a page above, so the call and
            // any typed text are reset then too.
            Profile = await _restService.GetMarshalProfile(Application.Current.Properties["CPR"].ToString());
            // A null profile leaves FullName null, and the submit check then flags it.
            Call = new ClsLogisticCall { FullName = Profile?.FullName };
        }

        private async void ExecuteSubmit()
        {
            try
            {
                // All flags are set before the test so the page can mark every missing field at
                // once, not just the first one.
                FullNameHasError = string.IsNullOrWhiteSpace(Call.FullName);
                SecNumberHasError = string.IsNullOrWhiteSpace(Call.SectorNumber);
                FlagPointHasError = string.IsNullOrWhiteSpace(Call.PointNumber);
                MessageHasError = string.IsNullOrWhiteSpace(Call.Message);
                if (FullNameHasError || SecNumberHasError || FlagPointHasError || MessageHasError)
                {
                    await DialogService.DisplayAlertAsync("Logistic Call", "Missing Information.", "OK");
                    return;
                }
                IsBusy = true;
                // CPR and DateTime are written onto the bound Call object itself, so they stay on
                // it if sending fails; the next attempt overwrites them.
                Call.CPR = Application.Current.Properties["CPR"].ToString();
                Call.DateTime = DateTime.Now;
                var result = await _restService.PostLogisticCallsAsync(Call);
                IsBusy = false;
                // Only the reply "Added" counts as sent and closes the page; any other reply
                // leaves the form filled in for another attempt.
                if (result == "Added")
                {
                    await DialogService.DisplayAlertAsync("Logistic Call", "Call Sent.", "OK");
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Logistic Call", "Error Sending Call.", "OK");
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(AddLogisticCallPageViewModel), nameof(ExecuteSubmit) } });
            }
        }
    }
}
