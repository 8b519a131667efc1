/*
 * Shows one marshal's profile and lets the user dial that marshal's first mobile number. Each
 * arrival at the page resets Profile, sets IsSenior from the senior check for the stored CPR,
 * copies App.SelectedEvent and the two selection flags, then turns the "marshal" parameter into a
 * profile. Call reads whichever Profile is current, so it depends on OnNavigatedTo having run.
 * Failures are passed to Crashes.TrackError, and a failed load also shows an alert.
 */
using RalraVia.Services;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// View model for one marshal's details and calling the marshal. The marshal arrives as the
    /// "marshal" navigation parameter.
    /// </summary>
    public class MarshalDetailsPageViewModel : ViewModelBase
    {

        #region Properties
        public Models.ClsMarshalProfile _profile;
        /// <summary>
        /// Replaced on every navigation, so Call always dials the marshal from the latest
        /// parameter.
        /// </summary>
        public Models.ClsMarshalProfile Profile
        {
            get { return _profile; }
            set { SetProperty(ref _profile, value); }
        }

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

        public Models.ClsEvents _selectedEvent;
        /// <summary>
        /// A copy of App.SelectedEvent, which the home page sets when its combo box selection
        /// changes. It is only read here.
        /// </summary>
        public Models.ClsEvents SelectedEvent
        {
            get { return _selectedEvent; }
            set { SetProperty(ref _selectedEvent, value); }
        }

        public bool _isEventSelected;
        /// <summary>
        /// IsEventSelected and NoEventSelected are set as opposites in both branches of
        /// OnNavigatedTo, so the page can bind one element to each state.
        /// </summary>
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
        


        #endregion

        #region Services
        private readonly IRestService _restService;
        private readonly ILocalService _localService;
        #endregion

        #region Commands

        public DelegateCommand CallCommand { get; set; }
        #endregion

        #region Constructor
        public MarshalDetailsPageViewModel(INavigationService navigationService, IPageDialogService dialogService,IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            try
            {
                _restService = restService;
                _localService = localService;
                Title = "Marshal Detail";
                CallCommand = new DelegateCommand(Call);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MarshalDetailsPageViewModel), nameof(MarshalDetailsPageViewModel) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Dials Profile.Mobile1. On a device without a dialer, Xamarin.Essentials throws
        /// FeatureNotSupportedException, which is logged here.
        /// </summary>
        private void Call()
        {
            try
            {
                // Before OnNavigatedTo has run, Profile is null and this throws, so the call is
                // only logged.
                PhoneDialer.Open(Profile.Mobile1);
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MarshalDetailsPageViewModel), nameof(Call) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;
                // A blank profile is set first, so the page binds to empty fields until the
                // parameter is applied and Call has a non-null Profile.
                Profile = new Models.ClsMarshalProfile();
                // With no signed-in marshal the senior check answers "Error", so IsSenior is false.
                Models.ClsStatus result = await _restService.CheckIfMarshalIsSenior(Application.Current.Properties["CPR"]?.ToString());
                // The result is not null-checked, so a null answer jumps to the catch, which shows
                // the alert and leaves the blank profile bound.
                if (result.Status == "Is Senior")
                {
                    IsSenior = true;
                }
                else
                {
                    IsSenior = false;
                }
                if (App.SelectedEvent != null)
                {
                    SelectedEvent = App.SelectedEvent;
                    IsEventSelected = true;
                    NoEventSelected = false;
                }
                else
                {
                    // Reassigning null has no effect, since this branch runs only when
                    // App.SelectedEvent is null.
                    App.SelectedEvent = null;
                    IsEventSelected = false;
                    NoEventSelected = true;
                }
                // A marshal tapped in a sign-in or sign-out list comes with its CPR only; the full profile is asked for.
                var cpr = (parameters["marshal"] as Models.ClsMarshalsSignInInfo)?.CPR ?? (parameters["marshal"] as Models.ClsMarshalsSignOutInfo)?.CPR;
                // A ClsMarshalProfile parameter is used as it is, with no request. Otherwise the
                // CPR from sign-in or sign-out info is used to fetch the profile. With neither,
                // the result is null and no request is made.
                Models.ClsMarshalProfile parameter = parameters["marshal"] as Models.ClsMarshalProfile ?? (cpr != null ? await _restService.GetMarshalProfile(cpr) : null);
                // A null here, from no usable parameter or a null service answer, keeps the blank
                // profile set earlier.
                if (parameter != null)
                {
                    Profile = parameter;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // There is no finally here, so both paths clear IsBusy themselves.
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Error Loading Data.", "OK");
                Dictionary<string, string> attributionsList = new Dictionary<string, string>{{ nameof(MarshalDetailsPageViewModel), nameof(OnNavigatedTo) }}; Crashes.TrackError(ex, attributionsList);
            }
        }
        #endregion
    }
}
