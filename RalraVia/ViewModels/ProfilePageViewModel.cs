/*
 * Fetches the logged-in marshal's profile from the server, using the CPR stored in App's
 * Properties, every time the page appears. The profile's photo URL is also exposed on its own as
 * ProfileImage.
 */
using Microsoft.AppCenter.Crashes;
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
    /// The logged-in marshal's profile as the server holds it.
    /// </summary>
    public class ProfilePageViewModel : WithMenuViewModelBase
    {
        private readonly IRestService _restService;
        private ClsMarshalProfile _profile;
        private string _profileImage;

        public ClsMarshalProfile Profile { get => _profile; set => SetProperty(ref _profile, value); }
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }

        public ProfilePageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Profile";
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                IsBusy = true;
                // This runs on each arrival, so returning to the page refreshes the data.
                Profile = await _restService.GetMarshalProfile(Application.Current.Properties["CPR"].ToString());
                // A null profile gives a null image rather than an exception.
                ProfileImage = Profile?.PhotoUrl;
            }
            catch (Exception ex)
            {
                // On failure, Profile and ProfileImage keep their previous values and the error is
                // only logged.
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(ProfilePageViewModel), nameof(OnNavigatedTo) } });
            }
            finally
            {
                // The finally block clears the busy flag after both success and failure.
                IsBusy = false;
            }
        }
    }
}
