/*
 * Shows the sign-in list for one round received through navigation, and can ask the service to
 * email that list to the logged-in user. OnNavigatedTo reads the "round" parameter, keeps it in
 * Round, and exposes its MatshalsList ordered by sign-in time. SendEmail depends on Round having
 * been set this way, because it takes the event id from it.
 */
namespace RalraVia.ViewModels
{
    using RalraVia.Models;
    using RalraVia.Services;
    using MvvmHelpers;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.AppCenter.Crashes;
    using Xamarin.Forms;
    public class MyMarshalsSignInDetailsPageViewModel : ViewModelBase
    {
        public ClsMyMarshalsSignInHistory.Round _round;
        private ObservableRangeCollection<ClsMyMarshalsSignInHistory.MatshalsList> _marshalsList;
        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public ClsMyMarshalsSignInHistory.Round Round { get => _round; set => SetProperty(ref _round, value); }
        public ObservableRangeCollection<ClsMyMarshalsSignInHistory.MatshalsList> MarshalsList { get => _marshalsList; set => SetProperty(ref _marshalsList, value); }
        public DelegateCommand SendEmailCommand { get; set; }
        public MyMarshalsSignInDetailsPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                Title = "Round History";
                SendEmailCommand = new DelegateCommand(SendEmail);
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsSignInDetailsPageViewModel), nameof(MyMarshalsSignInDetailsPageViewModel) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        private async void SendEmail()
        {
            try
            {
                IsBusy = true;
                // Needs both the "CPR" entry and a Round set by OnNavigatedTo; a missing one
                // throws, and the catch shows the error alert and clears IsBusy.
                string cpr = Application.Current.Properties["CPR"].ToString();
                int eventId = Round.EventId;
                string response = await _restService.SendSignInListEmailAsync(cpr, eventId);
                // Only the exact response "Email Sent" counts as success; any other text shows the
                // error alert.
                if(response == "Email Sent")
                {
                    await DialogService.DisplayAlertAsync("Sign-In List", "Sign-In List Sent to Your Email.", "OK");
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Sign-In List", "Error Sending Sign-In List.", "OK");
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await DialogService.DisplayAlertAsync("Sign-In List", "Error Sending Sign-In List.", "OK");
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(SendEmail), nameof(MyMarshalsSignInDetailsPageViewModel) }
                };
                Crashes.TrackError(ex, attributes);
                IsBusy = false;
            }
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // The as cast gives null when the value is not a Round, and the method then leaves
                // both properties unchanged.
                ClsMyMarshalsSignInHistory.Round round = parameters["round"] as ClsMyMarshalsSignInHistory.Round;
                if (round != null)
                {
                    Round = round;
                    // An empty list leaves MarshalsList unset, which is null on a first visit.
                    if (Round.MatshalsList.Count > 0)
                    {
                        // The sort is ascending, so the earliest sign-in comes first.
                        MarshalsList = new ObservableRangeCollection<ClsMyMarshalsSignInHistory.MatshalsList>(Round.MatshalsList.OrderBy(a => a.SignInDateTime));
                    }
                }
            }
            catch (Exception ex)
            {
                // The alert is awaited before the error is logged, so logging waits until the user
                // dismisses it.
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsSignInDetailsPageViewModel), nameof(OnNavigatedTo) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
