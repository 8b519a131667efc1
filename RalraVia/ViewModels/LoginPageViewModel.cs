/*
 * Signs a marshal in and keeps the local database in step with the server. ExecuteLogin runs
 * through CommandLogin: it checks that User has a CPR and a password, then sends User to the rest
 * service. On success it either inserts a new local account and image row, or overwrites the
 * existing rows by their Id. The local store is reached both through _localService and directly
 * through App.Database. Only after the account row is saved is the CPR written to
 * Application.Current.Properties, where the other view models look for it, and then the app moves
 * to MainPage.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using System.Collections.Generic;
using RalraVia.Models;
using RalraVia.Services;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using static RalraVia.Models.MarshalAppTables;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Signs the marshal in against the server and mirrors the account and profile image into the
    /// local database.
    /// </summary>
    public class LoginPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for User; the constructor fills it with an empty account, so bindings to
        /// User.CPR and User.Password have an object to write into from the start.
        /// </summary>
        ClsUserAccount user;
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        private DelegateCommand _commandLogin;

        /// <summary>
        /// The view writes the typed credentials into this object's properties; only replacing the
        /// whole object raises a change for User.
        /// </summary>
        public ClsUserAccount User
        {
            get { return user; }
            set
            {
                // Raises a change only when the new object is not equal to the current one.
                if (!object.Equals(user, value))
                {
                    user = value;
                    RaisePropertyChanged(nameof(User));
                }
            }
        }
        /// <summary>
        /// Created on first access and then cached, so the view always binds to the same command
        /// instance.
        /// </summary>
        public DelegateCommand CommandLogin => _commandLogin ?? (_commandLogin = new DelegateCommand(ExecuteLogin));

        public LoginPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {            
            _restService = restService;
            _localService = localService;
            User = new ClsUserAccount();
            Title = "Login";
        }

        private async void ExecuteLogin()
        {
            try
            {
                // Both fields must be non-empty; values made only of spaces pass this check and
                // are sent to the server.
                if (!string.IsNullOrEmpty(User.CPR) && !string.IsNullOrEmpty(User.Password))
                {
                    IsBusy = true;

                    // The whole User object, holding the typed CPR and password, is sent for
                    // authentication.
                    var login = await _restService.AuthUser(User);
                    if (login != null)
                    {
                        // A null Status means success; any non-null status, including "Not Found",
                        // is treated as a failed login.
                        if (login.Status == null)
                        {
                            // The local lookup uses the CPR the server returned rather than the
                            // typed one, so the stored row matches the server's form of the CPR.
                            var user = await _localService.GetUserAccount(login.CPR);
                            if (user == null)
                            {
                                // A first login on this device creates the account row already
                                // marked LoggedIn, which the logout code in the menu and report
                                // pages searches for.
                                var result1 = await _localService.InsertUserAccount(new Models.MarshalAppTables.TblUsersAccount()
                                {
                                    CPR = login.CPR,
                                    Email = login.Email,
                                    LoggedIn = true
                                });

                                // The image row is inserted whatever the account insert returned,
                                // and its result is not checked.
                                await _localService.InsertMarshalImage(new Models.MarshalAppTables.TblMarshalImage()
                                {
                                    CPR = login.Profile.CPR,
                                    imgURL = login.Profile.PhotoUrl
                                });

                                // Only the account insert decides success; the CPR is stored
                                // before moving to the main page.
                                if (result1)
                                {

                                    // Set only after the local save succeeded; OnNavigatedTo on
                                    // the other pages reads this key to load reports, calls and
                                    // senior status.
                                    Application.Current.Properties["CPR"] = login.CPR;
                                    await NavigationService.NavigateAsync("MainPage");
                                }
                                else
                                {
                                    await DialogService.DisplayAlertAsync("Error", "In saving user information.", "OK");
                                }
                            }
                            else
                            {
                                // A new object with the existing Id is saved, so the stored row is
                                // replaced rather than a second row added.
                                var _user = new Models.MarshalAppTables.TblUsersAccount
                                {
                                    Id = user.Id,
                                    CPR = user.CPR,
                                    Email = login.Email,
                                    LoggedIn = true
                                };

                                // SaveItemAsync is taken as returning a row count; a value of 1 is
                                // treated below as a successful update.
                                var result2 = await App.Database.SaveItemAsync(_user);

                                // If no image row exists for this CPR, one is inserted as on a
                                // first login.
                                var mrImage = await _localService.GetProfileImage(login.CPR);
                                if (mrImage == null)
                                {
                                    await _localService.InsertMarshalImage(new Models.MarshalAppTables.TblMarshalImage { CPR = login.CPR, imgURL = login.Profile.PhotoUrl });
                                }
                                else
                                {
                                    // Built from the stored Id and CPR, so saving it updates the
                                    // existing image row with the photo URL from this login.
                                    var _mrImage = new Models.MarshalAppTables.TblMarshalImage
                                    {
                                        Id = mrImage.Id,
                                        CPR = mrImage.CPR,
                                        imgURL = login.Profile.PhotoUrl
                                    };
                                    var result3 = await App.Database.SaveItemAsync(_mrImage);
                                }


                                // Only the account save result decides success; result3 is not
                                // checked.
                                if (result2 == 1)
                                {
                                    Application.Current.Properties["CPR"] = login.CPR;
                                    await NavigationService.NavigateAsync("MainPage");
                                }
                                else
                                {
                                    await DialogService.DisplayAlertAsync("Error", "In saving user information.", "OK");
                                }
                            }
                        }
                        else if (login.Status == "Not Found")
                        {
                            // "Not Found" and any other non-null status show the same message, so
                            // the user cannot tell a wrong password from another refusal by the
                            // server.
                            await DialogService.DisplayAlertAsync("Login", "Login Failed, Wrong Username or Password.", "OK");
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Login", "Login Failed, Wrong Username or Password.", "OK");
                        }
                    }
                    else
                    {
                        // A null reply from AuthUser is also reported as wrong credentials.
                        await DialogService.DisplayAlertAsync("Login", "Login Failed, Wrong Username or Password.", "OK");
                    }
                    IsBusy = false;
                }
                else
                {
                    // IsBusy was never raised on this branch, so only the alert is shown.
                    await DialogService.DisplayAlertAsync("Login", "Login Failed, Missing Username or Password.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Cleared before the alert is awaited, so the busy indicator does not stay up
                // behind the dialog.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error In Login.", "OK");
                var attributes = new Dictionary<string, string>
                 {
                 { nameof(LoginPageViewModel), nameof(ExecuteLogin) }
                 };

                // Tagged with the class and method name, as in the other view models, so crash
                // reports can be grouped by where they came from.
                Crashes.TrackError(ex, attributes);
            }
            finally
            {
                // Runs on every path, including the early return of the missing-credentials
                // branch.
                IsBusy = false;
            }
        }
    }
}
