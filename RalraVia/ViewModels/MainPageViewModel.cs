/*
 * Drives the marshals' main page. On each arrival it loads the profile and senior flag for the CPR
 * kept in Application.Current.Properties, then the countdown with its coming events, then today's
 * events, and it restores any event already held in App.SelectedEvent. A one-second timer then
 * rewrites the countdown fields on the main thread. Choosing an event in the combo box stores it
 * in both SelectedEvent and App.SelectedEvent and fetches its sign-in total; the sign-in and
 * view-list commands need that choice. A StatusEvent "Added" message empties the typed CPR, and
 * logout clears the stored CPR and the local logged-in flag.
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
using System.Linq;
using System.Timers;
using Xamarin.Forms;
using System.Collections.Specialized;
using System.Windows.Input;
using static RalraVia.Models.MarshalAppTables;
using RalraVia.Events;
using Prism.Events;
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;

namespace RalraVia.ViewModels
{
    public class MainPageViewModel : WithMenuViewModelBase
    {
        #region Properties
        /// <summary>
        /// Replaced as a whole on each arrival. The timer reads this object on every tick and
        /// writes its Day, Hour, Min and Sec strings.
        /// </summary>
        public ClsCountdown _countdown;
        public ClsCountdown Countdown
        {
            get { return _countdown; }
            set { SetProperty(ref _countdown, value); }
        }

        public string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }

        /// <summary>
        /// The CPR or license number typed for a sign-in. This is separate from the logged-in
        /// marshal's CPR in Application.Current.Properties["CPR"]. EventChanged empties it when an
        /// "Added" status arrives.
        /// </summary>
        public string _cpr;
        public string CPR
        {
            get { return _cpr; }
            set { SetProperty(ref _cpr, value); }
        }

        /// <summary>
        /// Paired with IsEventNotAvailable. OnNavigatedTo always sets the two together to opposite
        /// values, depending on whether a countdown came back.
        /// </summary>
        public bool _isEventAvailable;
        public bool IsEventAvailable
        {
            get { return _isEventAvailable; }
            set { SetProperty(ref _isEventAvailable, value); }
        }

        public bool _isEventNotAvailable;
        public bool IsEventNotAvailable
        {
            get { return _isEventNotAvailable; }
            set { SetProperty(ref _isEventNotAvailable, value); }
        }

        /// <summary>
        /// Paired with IsComingEventNotAvailable. Each branch in OnNavigatedTo sets the two to
        /// opposite values.
        /// </summary>
        public bool _isComingEventAvailable;
        public bool IsComingEventAvailable
        {
            get { return _isComingEventAvailable; }
            set { SetProperty(ref _isComingEventAvailable, value); }
        }

        public bool _isComingEventNotAvailable;
        public bool IsComingEventNotAvailable
        {
            get { return _isComingEventNotAvailable; }
            set { SetProperty(ref _isComingEventNotAvailable, value); }
        }

        private ObservableRangeCollection<ClsEvents> _comingEventsList;
        public ObservableRangeCollection<ClsEvents> ComingEventsList
        {
            get { return _comingEventsList; }
            set { SetProperty(ref _comingEventsList, value); }
        }

        public bool _isSenior;
        public bool IsSenior
        {
            get { return _isSenior; }
            set { SetProperty(ref _isSenior, value); }
        }

        /// <summary>
        /// Mirrored in App.SelectedEvent, so OnNavigatedTo can restore the choice when the user
        /// comes back to this page.
        /// </summary>
        public ClsEvents _selectedEvent;
        public ClsEvents SelectedEvent
        {
            get { return _selectedEvent; }
            set { SetProperty(ref _selectedEvent, value); }
        }

        /// <summary>
        /// OnNavigatedTo sets this and NoEventSelected as opposites. SelectionChanged sets only
        /// this one, so NoEventSelected keeps its earlier value in that case.
        /// </summary>
        public bool _isEventSelected;
        public bool IsEventSelected
        {
            get { return _isEventSelected; }
            set { SetProperty(ref _isEventSelected, value); }
        }

        public bool _noEventSelected;
        public bool NoEventSelected
        {
            get { return _noEventSelected; }
            set { SetProperty(ref _noEventSelected, value); }
        }

        /// <summary>
        /// The count from the rest service for the selected event's id and the logged-in CPR. It is
        /// refreshed on each selection and on each arrival that has a selected event.
        /// </summary>
        public int _totalSignIn;
        public int TotalSignIn {
            get { return _totalSignIn; }
            set { SetProperty(ref _totalSignIn, value); }
        }

        /// <summary>
        /// The same instance is cleared and refilled, so existing bindings keep working. A null
        /// result from GetEventsList leaves the previous contents in place.
        /// </summary>
        private ObservableRangeCollection<ClsEvents> _todayEventsList;
        public ObservableRangeCollection<ClsEvents> TodayEventsList
        {
            get { return _todayEventsList; }
            set { SetProperty(ref _todayEventsList, value); }
        }

        #endregion

        #region Services
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread. For that reason
        /// Timer_Elapsed marshals its property writes to the main thread.
        /// </summary>
        private Timer timer;
        #endregion

        #region Commands
        private DelegateCommand _commandLogout;
        /// <summary>
        /// Created on first read and reused after that.
        /// </summary>
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));
        public DelegateCommand SelectEventsCommand { get; set; }
        public DelegateCommand SignInCommand { get; set; }
        public ICommand SelectionChangedCommand { get; set; }
        public DelegateCommand ViewListCommand { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates both event collections and the countdown before any navigation, so OnNavigatedTo
        /// can call Clear and AddRange on them without null checks. Any failure here is only
        /// reported to App Center, and the view model is still built.
        /// </summary>
        public MainPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService,IEventAggregator aggregator) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService; ComingEventsList = new ObservableRangeCollection<ClsEvents>();
                
                
                Title = "Contoso | Marshals";
                SelectEventsCommand = new DelegateCommand(SelectEvents);
                SelectionChangedCommand = new Command<object>(SelectionChanged);
                SignInCommand = new DelegateCommand(SignIn);
                ViewListCommand = new DelegateCommand(ViewList);
                // EventChanged receives the string payload of every StatusEvent that is published.
                aggregator.GetEvent<StatusEvent>().Subscribe(EventChanged);
                Countdown = new ClsCountdown();
                TodayEventsList = new ObservableRangeCollection<ClsEvents>();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // The attribution maps the class name to the member name, so App Center crash
                // reports show where the error came from. Every catch block below follows the same
                // pattern.
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(MainPageViewModel) }}; Crashes.TrackError(ex, attributionsList);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Only the exact payload "Added" has an effect. Any other string is ignored, and
        /// exceptions are swallowed silently.
        /// </summary>
        private void EventChanged(string obj)
        {
            try
            {
                if(obj== "Added")
                {
                    CPR = "";
                }
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Signs in the marshal with the entered CPR for the chosen event. It requires a selected
        /// event and a CPR.
        /// </summary>
        private async void SignIn()
        {
            try
            {
                // The event is checked before the CPR. With both missing, the user sees only
                // "Please Select Event."
                if (SelectedEvent != null)
                {
                    if (!string.IsNullOrEmpty(CPR))
                    {
                        IsBusy = true;
                        ClsSignInInfo SignInInfo = await _restService.GetMarshalSignInInfo(CPR, SelectedEvent.Id);
                        // A null Status is the only case that moves on to the confirm modal. The
                        // returned info is stamped with the chosen event's id and passed under the
                        // key "info".
                        if (SignInInfo.Status == null)
                        {
                            SignInInfo.EventId = SelectedEvent.Id;
                            NavigationParameters navigationParams = new NavigationParameters();
                            navigationParams.Add("info", SignInInfo);
                            await NavigationService.NavigateAsync("ConfirmSignInModal", navigationParams);
                        }
                        else if (SignInInfo.Status == "Exist")
                        {
                            await DialogService.DisplayAlertAsync("Signin", "CPR/License Number " + CPR + " Exist", "OK");
                        }
                        else if (SignInInfo.Status == "Not Found")
                        {
                            await DialogService.DisplayAlertAsync("Signin", "CPR/License Number " + CPR + " Not Found", "OK");
                        }
                        else
                        {
                            await DialogService.DisplayAlertAsync("Signin", "Error Adding Record", "OK");
                        }
                        // IsBusy is raised only on the request path. The validation alerts below
                        // never set it.
                        IsBusy = false;
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync("Signin", "Please Select Enter CPR Number.", "OK");
                    }
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Signin", "Please Select Event.", "OK");
                }

            }
            catch (Exception ex)
            {

                // The user sees two alerts in turn: first "Error In Signin.", then "Error Adding
                // Record."
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error In Signin.", "OK");
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(SignIn) }}; Crashes.TrackError(ex, attributionsList);
                await DialogService.DisplayAlertAsync("Signin", "Error Adding Record.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Opens SignInListPage with the chosen event under the key "SelectedEvent". Without a
        /// chosen event it shows an alert instead.
        /// </summary>
        private async void ViewList()
        {
            try
            {
                if(SelectedEvent!=null)
                {
                    NavigationParameters navigationParams = new NavigationParameters();
                    navigationParams.Add("SelectedEvent", SelectedEvent);
                    await NavigationService.NavigateAsync("SignInListPage", navigationParams);
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Error", "Event not selected.", "OK");
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(SignInPageViewModel), nameof(ViewList) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        private async void SelectionChanged(object obj)
        {
            try
            {
                // The argument is expected to be Syncfusion's combo box SelectionChangedEventArgs.
                // Any other type yields null here, and reading Value then throws into the catch
                // below.
                ClsEvents item = (obj as Syncfusion.XForms.ComboBox.SelectionChangedEventArgs).Value as ClsEvents;
                if (item != null)
                {
                    IsEventSelected = true;
                    App.SelectedEvent = item;
                    SelectedEvent = item;
                    // Reading Application.Current.Properties["CPR"] throws if the key was never
                    // set or holds null. The catch only logs that, and it happens after the event
                    // is already stored.
                    TotalSignIn = await _restService.GetTotalSignInByEvent(App.SelectedEvent.Id, Application.Current.Properties["CPR"].ToString());
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(SelectionChanged) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        private async void SelectEvents()
        {
            try
            {
                await NavigationService.NavigateAsync("SelectEventModalPage");
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(SelectEvents) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        /// <summary>
        /// Runs once a second. StartDateTime is read before marshalling, but the UI fields are
        /// written only inside BeginInvokeOnMainThread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime myDate;
            try
            {
                if (Countdown != null)
                {
                    myDate = Countdown.StartDateTime;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The two dates are compared as day strings, so on the start day itself
                        // every field shows 0, whatever the hour. For example, with a start at
                        // 18:00 today and the time now 09:00, both strings match and the display
                        // shows 0, not 9 hours.
                        if(DateTime.Now.ToString("dd-MMM-yyyy")==Countdown.StartDateTime.ToString("dd-MMM-yyyy"))
                        {
                            Countdown.Sec = "0";
                            Countdown.Min = "0";
                            Countdown.Hour = "0";
                            Countdown.Day = "0";

                        }
                        else
                        {
                            // Otherwise the difference is split into its parts. A start 1 day, 2
                            // hours, 3 minutes and 4 seconds away gives Day "1", Hour "2", Min
                            // "3", Sec "4". Once the start day has passed, the span is negative,
                            // so the parts read as zero or negative numbers such as "-1".
                            TimeSpan timeSpan = myDate.Subtract(DateTime.Now);
                            Countdown.Sec = timeSpan.Seconds.ToString();
                            Countdown.Min = timeSpan.Minutes.ToString();
                            Countdown.Hour = timeSpan.Hours.ToString();
                            Countdown.Day = timeSpan.Days.ToString();
                        }
                        
                    });
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(Timer_Elapsed) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        /// <summary>
        /// Runs on every arrival at the page. Each visit reloads the profile, the senior flag, the
        /// countdown and today's events, then starts the countdown timer.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                
                IsBusy = true;
                // The indexer throws if "CPR" was never stored; the catch ends the whole load. A
                // stored null skips the profile and the senior check, but the countdown and events
                // still load.
                if (Application.Current.Properties["CPR"]!=null)
                {
                    ClsMarshalProfile profile = await _restService.GetMarshalProfile(Application.Current.Properties["CPR"].ToString());
                    if (profile!=null)
                    {
                        ProfileImage = profile.PhotoUrl;
                        App.MarshalPhotoUrl = profile.PhotoUrl;
                        FullName = profile.FullName;
                    }
                    ClsStatus result = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    // Any status other than "Is Senior" clears the flag. A null result throws, and
                    // the rest of the loading is skipped.
                    if(result.Status=="Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }
                }

                // Replaces the object that the timer reads. Ticks after this point count down to
                // the new StartDateTime.
                Countdown = await _restService.GetCountdown();
                if (Countdown != null)
                {
                    if (Countdown.ComingEvents != null)
                    {
                        // An empty ComingEvents list shows the "not available" state, as a null
                        // list does.
                        if (Countdown.ComingEvents.Count > 0)
                        {
                            IsComingEventAvailable = true;
                            IsComingEventNotAvailable = false;
                            ComingEventsList.Clear();
                            ComingEventsList.AddRange(Countdown.ComingEvents, NotifyCollectionChangedAction.Add);
                        }
                        else
                        {
                            IsComingEventAvailable = false;
                            IsComingEventNotAvailable = true;
                        }
                    }
                    else
                    {
                        IsComingEventAvailable = false;
                        IsComingEventNotAvailable = true;
                    }
                    // Set whenever a countdown object came back, whether or not it has any coming
                    // events.
                    IsEventAvailable = true;
                    IsEventNotAvailable = false;
                }
                else
                {
                    IsEventAvailable = false;
                    IsEventNotAvailable = true;
                    IsComingEventAvailable = false;
                    IsComingEventNotAvailable = true;
                    // A fresh countdown with an empty event list replaces null. This keeps
                    // Timer_Elapsed and the bindings working with an object instead of skipping
                    // it.
                    Countdown = new ClsCountdown();
                    Countdown.ComingEvents = new List<ClsEvents>();
                }
                List<ClsEvents> eventsList = await _restService.GetEventsList();
                if (eventsList!=null)
                {
                    TodayEventsList.Clear();
                    TodayEventsList.AddRange(eventsList.ToList(), NotifyCollectionChangedAction.Add);
                }
                if (App.SelectedEvent!=null)
                {
                    SelectedEvent = App.SelectedEvent;
                    IsEventSelected = true;
                    NoEventSelected = false;
                    // Needs the stored CPR in the same way as SelectionChanged. If it is missing,
                    // the exception ends loading before the timer starts.
                    TotalSignIn = await _restService.GetTotalSignInByEvent(App.SelectedEvent.Id, Application.Current.Properties["CPR"].ToString());
                }
                else
                {
                    App.SelectedEvent = null;
                    IsEventSelected = false;
                    NoEventSelected = true;
                }
                // The one-second timer is made on the first visit only; a return to this page
                // starts the same timer again, and Destroy releases it.
                if (timer == null)
                {
                    timer = new Timer();
                    timer.Interval = 1000;
                    timer.Elapsed += Timer_Elapsed;
                }
                timer.Start();
                // Cleared here and again in finally, so a failed load does not leave the busy
                // indicator on.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(OnNavigatedTo) }}; Crashes.TrackError(ex, attributionsList);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Called when Prism tears down the view model. The null check covers a page that is
        /// destroyed before its first arrival creates the timer.
        /// </summary>
        public override void Destroy()
        {
            timer?.Dispose();
        }

        /// <summary>
        /// Ends the session: clears the stored CPR and marks the single logged-in account row as
        /// logged out, then opens the login page in place of the whole navigation stack.
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                if (await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel"))
                {
                    // SingleOrDefault gives null when no row is logged in. If more than one row is
                    // logged in, it throws, which leads to the "Error In Logout." alert.
                    var usersAccounts = (await App.Database.GetItemsAsync<TblUsersAccount>()).Where(user => user.LoggedIn).SingleOrDefault();

                    if (usersAccounts != null)
                    {

                        // The stored CPR is cleared before the save. It stays cleared even when
                        // the save does not report exactly one row and no navigation follows.
                        Application.Current.Properties["CPR"] = null;
                        //we will update the current logged in user to not logged in
                        usersAccounts.LoggedIn = false;
                        //we will save it
                        var isSaved = await App.Database.SaveItemAsync<TblUsersAccount>(usersAccounts);
                        if (isSaved == 1)
                        {
                            // The absolute URI replaces the whole navigation stack with a new
                            // NavigationPage holding LoginPage.
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogService.DisplayAlertAsync("Error", "Error In Logout.", "OK");
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MainPageViewModel), nameof(ExecuteLogout) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        #endregion


    }
}
