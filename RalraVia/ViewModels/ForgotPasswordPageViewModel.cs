/*
 * Asks the server to act on a forgotten password for the email or CPR the user typed, then shows
 * the server's message. One field accepts either value, and it is sent unchanged.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Services;
using System;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Asks the server to send the account's password to the marshal.
    /// </summary>
    public class ForgotPasswordPageViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        private string _cpr;
        private DelegateCommand _forgotPasswordCommand;

        public string CPR { get => _cpr; set => SetProperty(ref _cpr, value); }
        public DelegateCommand ForgotPasswordCommand => _forgotPasswordCommand ?? (_forgotPasswordCommand = new DelegateCommand(ExecuteForgotPassword));

        public ForgotPasswordPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Forgot Password";
        }

        private async void ExecuteForgotPassword()
        {
            try
            {
                // Only a null or empty entry is refused here; an entry of only whitespace is
                // passed on to the server.
                if (string.IsNullOrEmpty(CPR))
                {
                    await DialogService.DisplayAlertAsync("Forgot Password", "Please Enter Your Email / CPR Number.", "OK");
                    return;
                }
                IsBusy = true;
                var result = await _restService.SendAccountPassword(CPR);
                IsBusy = false;
                // The server's Message is shown whatever the outcome; a null result or a null
                // Message falls back to the generic error text.
                await DialogService.DisplayAlertAsync("Forgot Password", result?.Message ?? "Error Sending Password.", "OK");
            }
            catch (Exception ex)
            {
                // Clears the busy state so the page can be used again after a failure.
                IsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(ForgotPasswordPageViewModel), nameof(ExecuteForgotPassword) } });
            }
        }
    }
}
