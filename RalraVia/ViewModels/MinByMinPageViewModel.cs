/*
 * Drives the minute-by-minute page. On each arrival with a logged-in CPR, it shows the photo URL
 * cached in App.MarshalPhotoUrl, sets the senior flag from the rest service and loads the
 * minute-by-minute entries. Tapping an entry opens MinByMinPDFPage with that entry. Logout follows
 * the same steps as on the main page: confirm, clear the stored CPR, mark the single logged-in
 * account row as logged out, and reset to the login page.
 */
using static RalraVia.Models.MarshalAppTables;
using RalraVia.Services;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class MinByMinPageViewModel : WithMenuViewModelBase
    {
        #region Properties

        public string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public bool _isSenior;
        public bool IsSenior
        {
            get { return _isSenior; }
            set { SetProperty(ref _isSenior, value); }
        }

        /// <summary>
        /// Replaced with a new collection on each non-empty load. An empty result keeps the
        /// previous list, which is still null before the first successful load.
        /// </summary>
        private ObservableRangeCollection<Models.MinByMinVM> _minByMinEventsList;
        public ObservableRangeCollection<Models.MinByMinVM> MinByMinEventsList
        {
            get { return _minByMinEventsList; }
            set { SetProperty(ref _minByMinEventsList, value); }
        }


        #endregion

        #region Services
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        #endregion
        #region Commands
        private DelegateCommand<Models.MinByMinVM> _minByMinTappedCommand;
        /// <summary>
        /// Created on first read. The tapped item arrives as the command parameter.
        /// </summary>
        public DelegateCommand<Models.MinByMinVM> MinByMinTappedCommand => _minByMinTappedCommand ?? (_minByMinTappedCommand = new DelegateCommand<Models.MinByMinVM>(ExecuteMinByMinTappedCommand));
        private DelegateCommand _commandLogout;
        public DelegateCommand CommandLogout => _commandLogout ?? (_commandLogout = new DelegateCommand(ExecuteLogout));
        #endregion
        #region Constructor
        public MinByMinPageViewModel(INavigationService navigationService, IPageDialogService dialogService,IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            _restService = restService;
            _localService = localService;
            Title = "Min By Min";
        }

        #endregion

        #region Methods
        /// <summary>
        /// Passes the tapped entry under the key "minByMin". A null parameter is passed on as null.
        /// </summary>
        private async void ExecuteMinByMinTappedCommand(Models.MinByMinVM obj)
        {
            try
            {
                NavigationParameters navigationParams = new NavigationParameters();
                navigationParams.Add("minByMin", obj);
                await NavigationService.NavigateAsync("MinByMinPDFPage", navigationParams);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MinByMinPageViewModel), "ExecuteCategoryTappedCommand" }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // The indexer throws if "CPR" was never stored. A stored null skips all loading
                // and never sets IsBusy.
                if (Application.Current.Properties["CPR"]!=null)
                {
                    IsBusy = true;
                       // App.MarshalPhotoUrl is set when the main page loads a profile, so this
                       // page shows whatever photo was cached last.
                       ProfileImage= App.MarshalPhotoUrl;

                    Models.ClsStatus result = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"].ToString());
                    if (result.Status == "Is Senior")
                    {
                        IsSenior = true;
                    }
                    else
                    {
                        IsSenior = false;
                    }
                    List<Models.MinByMinVM> minByMinList = await _restService.GetMinByMin();
                    // A null list throws here. The catch then clears IsBusy and shows "Error
                    // Loading Data."
                    if (minByMinList.Count > 0)
                    {
                        MinByMinEventsList = new ObservableRangeCollection<Models.MinByMinVM>(minByMinList);
                    }
                    // There is no finally block. IsBusy is cleared either here or in the catch.
                    IsBusy = false;
                }
               
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MinByMinPageViewModel), nameof(OnNavigatedTo) }}; Crashes.TrackError(ex, attributionsList);
            }
        }

        /// <summary>
        /// Same steps as the main page's logout. The difference is that a failure here is only
        /// logged to App Center and no alert is shown.
        /// </summary>
        private async void ExecuteLogout()
        {
            try
            {
                if (await App.Current.MainPage.DisplayAlert("Logout", "Are you sure you want to logout?", "OK", "Cancel"))
                {
                    var usersAccounts = (await App.Database.GetItemsAsync<TblUsersAccount>()).Where(user => user.LoggedIn).SingleOrDefault();

                    if (usersAccounts != null)
                    {

                        Application.Current.Properties["CPR"] = null;
                        //we will update the current logged in user to not logged in
                        usersAccounts.LoggedIn = false;
                        //we will save it
                        var isSaved = await App.Database.SaveItemAsync<TblUsersAccount>(usersAccounts);
                        if (isSaved == 1)
                        {
                            await NavigationService.NavigateAsync("/NavigationPage/LoginPage");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MinByMinPageViewModel), nameof(ExecuteLogout) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        #endregion
    }
}
