/*
 * Supplies the address for the live timing page: each time the page is shown, OnNavigatedTo
 * assigns a fixed URL to LiveTimingUrl, whose setter raises the change notification. Any exception
 * is reported to App Center Crashes with the class and method names.
 */
using RalraVia.Services;
using Microsoft.AppCenter.Crashes;
using Plugin.ImageEdit;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class LiveTimingPageViewModel : ViewModelBase
    {
        public string _liveTimingUrl;

        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public string LiveTimingUrl { get => _liveTimingUrl; set => SetProperty(ref _liveTimingUrl, value); }
        
        public LiveTimingPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, ILocalService localService) : base(navigationService, dialogService)
        {
            _restService = restService;
            _localService = localService;
            Title = "Live Timing";
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // The address is a constant, and since SetProperty compares values, only the first
                // assignment on this instance raises a change.
                LiveTimingUrl = "https://livetiming.getraceresults.com/drarenex?nomobile=true";

            }
            catch (Exception ex)
            {

                var attributes = new Dictionary<string, string>
                 {
                 { nameof(LiveTimingPageViewModel), nameof(OnNavigatedTo) }
                 };

                Crashes.TrackError(ex, attributes);
            }
        }
    }
}
