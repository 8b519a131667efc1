/*
 * Backs the main menu, whose single account command means logout or login depending on whether a
 * CPR was stored in Application.Current.Properties when the view model was built. When logged in,
 * the constructor also starts a senior check that sets IsSenior once the web service answers.
 * ExecuteLogout clears the stored login and resets navigation to the login page, or opens the
 * login page when no one is logged in.
 */
using static RalraVia.Models.MarshalAppTables;
using Microsoft.AppCenter.Crashes;
using RalraVia.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class MainMenuViewModel : ViewModelBase
    {
        public string _loginStatus;
        public bool _isLogin;

        public string LoginStatus { get => _loginStatus; set => SetProperty(ref _loginStatus, value); }
        public bool IsLogin { get => _isLogin; set => SetProperty(ref _isLogin, value); }
        bool _isSenior;
        public bool IsSenior { get => _isSenior; set => SetProperty(ref _isSenior, value); }
        private DelegateCommand _commandLogout;
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));
        public MainMenuViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            if (Application.Current.Properties["CPR"] != null)
            {
                LoginStatus = "LOGOUT"; IsLogin = true;
                // Not awaited, so the constructor returns at once and IsSenior changes later,
                // raising its notification then.
                CheckIfSenior(Application.Current.Properties["CPR"].ToString());
            }
            else
            {
                LoginStatus = "LOGIN"; IsLogin = false;
            }
        }

        /// <summary>
        /// MY MARSHALS shows only for a senior, as the web service answers.
        /// </summary>
        private async void CheckIfSenior(string cpr)
        {
            // No IRestService is injected into this view model, so a RestService is created for
            // the call, and only the exact status "Is Senior" sets the flag.
            IsSenior = (await new RestService().CheckIfMarshalIsSenior(cpr)).Status == "Is Senior";
        }

        private async void ExecuteLogout()
        {
            try
            {
                // IsLogin is set only in the constructor, so the command follows the login state
                // at construction, not the current one.
                if (IsLogin)
                {
                    var answer = await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                    if (answer)
                    {
                        // SingleOrDefault throws when more than one account is flagged LoggedIn,
                        // and the catch reports that.
                        var user = (await App.Database.GetItemsAsync<TblUsersAccount>()).Where(user => user.LoggedIn).SingleOrDefault();
                        if (user != null)
                        {
                            Application.Current.Properties["CPR"] = null;
                            user.LoggedIn = false;
                            var Save = await App.Database.SaveItemAsync(user);
                            if (Save == 1)
                            {
                                await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                            }
                            
                        }
                    }
                }
                else
                {
                    // The third argument asks Prism for modal navigation, pushing the login page
                    // over the menu instead of replacing the stack.
                    await NavigationService.NavigateAsync("LoginPage", null, true);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(MainMenuViewModel), nameof(ExecuteLogout) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }
      
    }
}
