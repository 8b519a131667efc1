/*
 * Holds a user account bound to a sign-up form, checks it locally, then asks the REST service to
 * create the account. SignUp checks the rules in order: all four fields filled, a password of at
 * least six characters, and a matching confirmation. It shows an alert for the first rule that
 * fails. When all pass, the service call runs on a background task, and its alerts are sent back
 * to the main thread through Device.BeginInvokeOnMainThread. On "Added" the page goes back to the
 * previous page, which is also what NavigateToLogin does.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalraVia.Models;
using RalraVia.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using static RalraVia.Models.MarshalAppTables;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class SignUpPageViewModel : ViewModelBase
    {

        private readonly IRestService _restService;
        ClsUserAccount user;
        public ClsUserAccount User
        {
            get => user;
            set
            {
                // The field is assigned only when the new value differs according to Equals; no
                // change notification is raised.
                if (!Equals(user, value))
                {
                    user = value;
                }
            }
        }

        public DelegateCommand SignUpCommand { get; set; }
        public DelegateCommand NavigateToLoginCommand { get; set; }


        public SignUpPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            _restService = restService;
            // Starts with an empty account object, so the form binds to a non-null object from the
            // start.
            User = new ClsUserAccount();
            Title = "Sign Up";
            SignUpCommand = new DelegateCommand(SignUp);
            NavigateToLoginCommand = new DelegateCommand(NavigateToLogin);
        }

        private async void NavigateToLogin()
        {
            await NavigationService.GoBackAsync();
        }

        private async void SignUp()
        {
            try
            {
               if(User != null)
               {
                   // A null or empty value in any of the four fields gives "Missing Information."
                   if (!string.IsNullOrEmpty(User.CPR) && !string.IsNullOrEmpty(User.Email) && !string.IsNullOrEmpty(User.Password) && !string.IsNullOrEmpty(User.ConfirmPassword))
                   {
                        // Length counts characters: "abc12" (5) is rejected, while "abc123" (6)
                        // passes.
                        if (User.Password.Length >= 6)
                        {
                            // The string == comparison is ordinal and case-sensitive, so "Secret1"
                            // and "secret1" do not match.
                            if (User.Password == User.ConfirmPassword)
                            {
                                // Because the task is awaited, an exception inside the lambda
                                // reaches the catch below.
                                await Task.Run(async () =>
                                {
                                    IsBusy = true;
                                    var result = await _restService.CreateNewAccount(User);
                                    if (result.Status == "Added")
                                    {
                                        // UI calls are dispatched to the main thread without
                                        // waiting, so the IsBusy = false after them can run before
                                        // an alert appears.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DialogService.DisplayAlertAsync("Sign Up", "User Created.", "OK");
                                            await NavigationService.GoBackAsync();
                                        });
                                    }
                                    else if(result.Status == "Exist")
                                    {
                                        // "Exist" keeps the user on the form with the entered data
                                        // intact.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DialogService.DisplayAlertAsync("Sign Up", "User Already Exist.", "OK");
                                        });
                                    }
                                    else
                                    {
                                        // Every status other than "Added" or "Exist" ends up in
                                        // this branch.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DialogService.DisplayAlertAsync("Sign Up", "Profile Not Found.", "OK");
                                        });
                                    }
                                    IsBusy = false;
                                });
                            }
                            else
                            {
                                await DialogService.DisplayAlertAsync("Sign Up", "Password Don't Match Confrim Password.", "OK");
                            }
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Sign Up", "Password Must be 6 or More.", "OK");
                        }
                   }
                   else
                   {
                       await DialogService.DisplayAlertAsync("Sign Up", "Missing Information.", "OK");
                   }
               }
               else
               {
                   await DialogService.DisplayAlertAsync("Sign Up", "Missing Information.", "OK");
               }

            }
            catch (Exception ex)
            {
                // Clears the busy flag, tells the user that creation failed, then reports the
                // exception with an attributes dictionary.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Creating Account.", "OK");
                Dictionary<string, string> attributes = new Dictionary<string, string> {
                { "ForgotPasswordPage", "ForgotPassword" }
            };
                Crashes.TrackError(ex, attributes);
            }
        }

    }
}
