/*
 * Shows the marshals linked to the logged-in user, whose key is read from
 * Application.Current.Properties["CPR"], and routes taps and buttons to detail, sign-in, sign-out
 * and login pages. OnNavigatedTo loads the user's senior status, the marshal list sorted by full
 * name, and the event already held in App.SelectedEvent. The search and clear commands share
 * _searchText, so a slower search result cannot overwrite a newer one. Each list update fetches
 * the whole list from the REST service again instead of filtering the list already held. Logout
 * clears the CPR entry and the local LoggedIn flag before resetting navigation to LoginPage.
 */
namespace RalraVia.ViewModels
{
    using RalraVia.Models;
    using static RalraVia.Models.MarshalAppTables;
    using RalraVia.Services;
    using RalraVia.Views;
    using MvvmHelpers;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Microsoft.AppCenter.Crashes;
    using Xamarin.Forms;
    public class MyMarshalsListPageViewModel : WithMenuViewModelBase
    {
        public string _profileImage;
        /// <summary>
        /// Replaced as a whole on every load, search or clear, so the view gets one change
        /// notification per update.
        /// </summary>
        private ObservableRangeCollection<ClsMarshalProfile> _myMarshalsList;
        public bool _isSenior;
        public ClsEvents _selectedEvent;
        public bool _isEventSelected;
        public bool _noEventSelected;
        public int _totalSignIn;
        private ICommand _searchCommand;
        /// <summary>
        /// Holds the text from the latest SearchCommand call, or null after ClearList; a finished
        /// search keeps its result only while this still equals its own text.
        /// </summary>
        private string _searchText;
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }
        public ObservableRangeCollection<ClsMarshalProfile> MyMarshalsList { get => _myMarshalsList; set => SetProperty(ref _myMarshalsList, value); }
        public bool IsSenior { get => _isSenior; set => SetProperty(ref _isSenior, value); }
        public ClsEvents SelectedEvent { get => _selectedEvent; set => SetProperty(ref _selectedEvent, value); }
        public bool IsEventSelected { get => _isEventSelected; set => SetProperty(ref _isEventSelected, value); }
        public bool NoEventSelected { get => _noEventSelected; set => SetProperty(ref _noEventSelected, value); }
        public int TotalSignIn { get => _totalSignIn; set => SetProperty(ref _totalSignIn, value); }
        public ICommand SearchCommand
        {
            get
            {
                // Built once on first read and then reused, so every binding shares one command
                // and one _searchText.
                return _searchCommand ?? (_searchCommand = new Command<string>(async (string text) =>
                {
                    try
                    {
                        // Set before any await, so a later call replaces it even while an earlier
                        // fetch is still running.
                        _searchText = text;
                        // A null text reloads the whole list sorted by full name.
                        if (text == null)
                        {
                            IsBusy = true;
                            // The indexer throws when "CPR" is missing and ToString throws when it
                            // is null; in both cases the outer catch only clears IsBusy and
                            // nothing is reported.
                            List<ClsMarshalProfile> marshalsList = await _restService.GetMyMarshalsList(Application.Current.Properties["CPR"].ToString());
                            MyMarshalsList = new ObservableRangeCollection<ClsMarshalProfile>(marshalsList.OrderBy(a => a.FullName));
                            IsBusy = false;
                        }
                        else
                        {
                            // A non-null text refetches the list on the main thread, and the
                            // result is filtered but not sorted; a result that arrives after a
                            // newer search or clear is dropped. An empty string matches every
                            // marshal, because every name starts with "". Failures here reach only
                            // the inner catch, which clears IsBusy and reports the error.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    IsBusy = true;
                                    List<ClsMarshalProfile> marshalsList = await _restService.GetMyMarshalsList(Application.Current.Properties["CPR"].ToString());
                                    // For example, typing "Al" then "Ali" leaves _searchText at
                                    // "Ali", so when the "Al" fetch finishes the test fails and
                                    // its result is skipped.
                                    if (text == _searchText)
                                        MyMarshalsList = new ObservableRangeCollection<ClsMarshalProfile>(marshalsList.Where(a => a.FullName.ToLower().StartsWith(text.ToLower()) || a.CPR.Contains(text.ToLower())));
                                    // IsBusy is cleared even when the result was skipped as stale.
                                    IsBusy = false;
                                }
                                catch (Exception ex)
                                {
                                    IsBusy = false;
                                    Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(MyMarshalsListPage), nameof(SearchCommand) } });
                                }
                            });
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                }));
            }
        }

        public DelegateCommand NavigateToSignInCommand { get; set; }
        public DelegateCommand NavigateToSignOutCommand { get; set; }
        public DelegateCommand ClearListCommand { get; set; }

        private DelegateCommand<ClsMarshalProfile> _marshalTappedCommand;
        /// <summary>
        /// The tapped profile is passed under the key "marshal", which MarshalDetailsPage must read
        /// under the same key.
        /// </summary>
        public DelegateCommand<ClsMarshalProfile> MarshalTappedCommand => _marshalTappedCommand ?? (_marshalTappedCommand = new DelegateCommand<ClsMarshalProfile>(ExecuteMarshalTappedCommand));
        private async void ExecuteMarshalTappedCommand(ClsMarshalProfile obj)
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { "marshal", obj }
                };
                await NavigationService.NavigateAsync(nameof(Views.MarshalDetailsPage), parameters);
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
              {
                  { nameof(MyMarshalsListPageViewModel), nameof(ExecuteMarshalTappedCommand)},
              };
                Crashes.TrackError(ex, attributes);
            }
        }

        private DelegateCommand _commandLogout;
        /// <summary>
        /// Built lazily on first read like the other command properties.
        /// </summary>
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));

        /// <summary>
        /// A failure while setting up the commands is only logged, so the page can still open
        /// without them.
        /// </summary>
        public MyMarshalsListPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                NavigateToSignInCommand = new DelegateCommand(NavigateToSignIn);
                NavigateToSignOutCommand = new DelegateCommand(NavigateToSignOut);
                ClearListCommand = new DelegateCommand(ClearList);
                Title = "My Marshals";
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPage), nameof(MyMarshalsListPage) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // With a null CPR nothing is loaded and the event flags keep their earlier values;
                // if the key is missing, the indexer throws and the catch shows the error alert.
                if (Application.Current.Properties["CPR"] != null)
                {
                    IsBusy = true;
                    ProfileImage = App.MarshalPhotoUrl;
                    ClsStatus isMarshalSenior = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    // Only the exact string "Is Senior" gives true; any other status, including
                    // another casing, gives false.
                    if (isMarshalSenior.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }
                    List<ClsMarshalProfile> marshalsList = await _restService.GetMyMarshalsList(Application.Current.Properties["CPR"].ToString());
                    // An empty result leaves MyMarshalsList as it was, so a list from an earlier
                    // visit stays on screen.
                    if (marshalsList.Count > 0)
                    {
                        MyMarshalsList = new ObservableRangeCollection<ClsMarshalProfile>(marshalsList.OrderBy(a => a.FullName));
                    }
                    // Cleared only after both service calls succeed; if either throws, the catch
                    // clears it instead.
                    IsBusy = false;
                    // IsEventSelected and NoEventSelected are always set as opposites, so the view
                    // can bind either one without a converter.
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
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPage), nameof(OnNavigatedTo) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// SelectedEvent is set only in OnNavigatedTo from App.SelectedEvent; with no event, an
        /// alert is shown instead of navigating.
        /// </summary>
        private async void NavigateToSignIn()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    // SignInPage has to read the event under this exact "SelectedEvent" key.
                    NavigationParameters parameters = new NavigationParameters
                        {
                            { "SelectedEvent", SelectedEvent }
                        };
                    await NavigationService.NavigateAsync(nameof(Views.SignInPage), parameters);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPage), nameof(NavigateToSignIn) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// Follows the same rule as NavigateToSignIn but opens SignOutPage, passing the event under
        /// the same key.
        /// </summary>
        private async void NavigateToSignOut()
        {
            try
            {
                if (SelectedEvent != null)
                {
                    NavigationParameters parameters = new NavigationParameters
                    {
                        { "SelectedEvent", SelectedEvent }
                    };
                    await NavigationService.NavigateAsync(nameof(Views.SignOutPage), parameters);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPage), nameof(NavigateToSignOut) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        /// <summary>
        /// This throws away any search filter and reloads the full list sorted by name.
        /// </summary>
        private async void ClearList()
        {
            try
            {
                // This must happen before the await, so any search still waiting on the service
                // fails its text comparison when it returns.
                _searchText = null;
                IsBusy = true;
                List<ClsMarshalProfile> marshalsList = await _restService.GetMyMarshalsList(Application.Current.Properties["CPR"].ToString());
                MyMarshalsList = new ObservableRangeCollection<ClsMarshalProfile>(marshalsList.OrderBy(a => a.FullName));
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPage), nameof(ClearList) }
                };
                Crashes.TrackError(ex, attributes);
            }
        }
        private async void ExecuteLogout()
        {
            try
            {
                // The confirmation goes through MainPage.DisplayAlert directly, and Cancel returns
                // false, which ends the method with no change.
                bool answer = await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel");
                if (answer)
                {
                    var users = await App.Database.GetItemsAsync<TblUsersAccount>();
                    // SingleOrDefault throws if more than one stored account has LoggedIn set; the
                    // catch then logs the error and the user stays logged in.
                    TblUsersAccount localUser = users.Where(user => user.LoggedIn == true).SingleOrDefault();
                    if (localUser != null)
                    {
                        Xamarin.Forms.Application.Current.Properties["CPR"] = null;
                        localUser.LoggedIn = false;
                        int updateLocal = await App.Database.SaveItemAsync<TblUsersAccount>(localUser);
                        // Navigation happens only when the save reports exactly one row written;
                        // any other count ends the method silently.
                        if (updateLocal == 1)
                        {
                            // LoginPage replaces the whole navigation stack, so back does not
                            // return to this page.
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>()
                {
                    {nameof(MyMarshalsListPageViewModel), nameof(ExecuteLogout)}
                };
                Crashes.TrackError(ex, attributes);
            }
        }

    }
}
