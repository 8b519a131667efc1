/*
 * Shows a PDF whose address arrives in a navigation parameter, and offers a command that opens a
 * calendar link for the same item in the browser. OnNavigatedTo first resets MinByMin to an empty
 * item. It then swaps in the passed MinByMinVM, downloads the whole PDF into memory and exposes it
 * as PDFDocumentStream for the page to bind to. AddToCalendar reads MinByMin.Id, so it depends on
 * that reset having run. Failures in either path are reported to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using RalraVia.Models;
using RalraVia.Services;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    public class MinByMinPDFPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for MinByMin; writes should go through the property so SetProperty raises
        /// change notifications for bound views.
        /// </summary>
        public MinByMinVM _minByMin;
        /// <summary>
        /// Replaced with a fresh MemoryStream on each successful download.
        /// </summary>
        private Stream _pdfDocumentStream;
        private readonly IRestService _restService;
        private readonly ILocalService _localService;

        public MinByMinVM MinByMin
        {
            get => _minByMin;
            set => SetProperty(ref _minByMin, value);
        }

        public Stream PDFDocumentStream
        {
            get => _pdfDocumentStream;
            set => SetProperty(ref _pdfDocumentStream, value);
        }

        public DelegateCommand AddToCalendar { get; set; }

        public MinByMinPDFPageViewModel(
           INavigationService navigationService,
           IPageDialogService dialogService,
           IRestService restService,
           ILocalService localService
        ) : base(navigationService, dialogService)
        {
            _restService = restService;
            _localService = localService;
            Title = "Min X Min";

            AddToCalendar = new DelegateCommand(AddCalendar);
        }

        /// <summary>
        /// Nothing awaits this async void handler, so every exception has to be caught inside it.
        /// </summary>
        private async void AddCalendar()
        {
            try
            {
                // The Id becomes the last path segment, so an item with Id 42 opens a path ending
                // in /42.
                var uri = "http://marshals.example/api/iCalendar/" + MinByMin.Id;

                await Browser.OpenAsync(uri, new BrowserLaunchOptions()
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,  //Uri will be opened in the system preferred browser
                    TitleMode = BrowserTitleMode.Show,              //Title of the uri host will be displayed
                    PreferredToolbarColor = Xamarin.Forms.Color.FromHex("#070C40"), //Sets the toolbar color
                    PreferredControlColor = Xamarin.Forms.Color.White          //Sets the color of controls on the toolbar
                });
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "MarshalDetailsPageViewModel", "Call" } };
                Crashes.TrackError(ex, properties);
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Resetting first means MinByMin is never null afterwards, even when no item is
            // passed.
            MinByMin = new MinByMinVM();
            try
            {
                IsBusy = true;
                // A missing parameter or a value of another type skips the download and leaves
                // PDFDocumentStream unchanged.
                if(parameters["minByMin"] is MinByMinVM minByMin)
                {
                    MinByMin = minByMin;

                    // The viewer gets a stream once the whole file has arrived; meanwhile the busy
                    // indicator shows. A failed download drops to the catch and shows the error
                    // alert.
                    using (WebClient wc = new WebClient())
                        PDFDocumentStream = new MemoryStream(await wc.DownloadDataTaskAsync(MinByMin.PdfUrl));
                }
                // Reached only on success; the catch clears the flag itself because a throw skips
                // this line.
                IsBusy = false;

            }catch(Exception ex)
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync("Error", "Loading Min X Min File.", "OK");
                var properties = new Dictionary<string, string> { { "MinByMinPDFPageViewModel", "OnNavigatedTo" } };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
