/*
 * Collects an incident report from its form and from three other pages, then posts it to the
 * server. The date, time and drawing pages answer by publishing events, and the constructor's
 * subscriptions copy those values into IncidentReport, so those pages must be opened from here
 * while this view model is alive. Submit sets each required field's error flag and stops with an
 * alert if any flag is set. Otherwise it builds a server report whose DateTime joins the picked
 * day with the picked time of day.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Events;
using RalraVia.Models;
using RalraVia.Services;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// A new incident report: its fields, the date and time from their popups and the drawing
    /// from the drawing pad; Submit sends it for the logged-in marshal, the time of day within DateTime.
    /// </summary>
    public class AddIncidentReportPageViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        /// <summary>
        /// Starts as an empty report so the form and the event handlers always have an object to
        /// write into.
        /// </summary>
        private ClsIncidentReport _incidentReport = new ClsIncidentReport();
        private ImageSource _image;
        /// <summary>
        /// Each flag is recomputed on every submit, so a corrected field clears its error on the
        /// next attempt.
        /// </summary>
        private bool _eventNameHasError, _fullNameHasError, _secNumberHasError, _flagPointHasError, _dateHasError, _timeHasError, _descriptionHasError;

        public ClsIncidentReport IncidentReport { get => _incidentReport; set => SetProperty(ref _incidentReport, value); }
        public ImageSource Image { get => _image; set => SetProperty(ref _image, value); }
        public bool EventNameHasError { get => _eventNameHasError; set => SetProperty(ref _eventNameHasError, value); }
        public bool FullNameHasError { get => _fullNameHasError; set => SetProperty(ref _fullNameHasError, value); }
        public bool SecNumberHasError { get => _secNumberHasError; set => SetProperty(ref _secNumberHasError, value); }
        public bool FlagPointHasError { get => _flagPointHasError; set => SetProperty(ref _flagPointHasError, value); }
        public bool DateHasError { get => _dateHasError; set => SetProperty(ref _dateHasError, value); }
        public bool TimeHasError { get => _timeHasError; set => SetProperty(ref _timeHasError, value); }
        public bool DescriptionHasError { get => _descriptionHasError; set => SetProperty(ref _descriptionHasError, value); }
        public DelegateCommand CommandShowCal { get; }
        public DelegateCommand CommandShowTime { get; }
        public DelegateCommand AddDrawingCommand { get; }
        public DelegateCommand CommandSubmit { get; }

        public AddIncidentReportPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService, IEventAggregator aggregator) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Incident Report";
            CommandShowCal = new DelegateCommand(async () => await NavigationService.NavigateAsync("SelectDate2ModalPage"));
            CommandShowTime = new DelegateCommand(async () => await NavigationService.NavigateAsync("SelectTimeModalPage"));
            AddDrawingCommand = new DelegateCommand(async () => await NavigationService.NavigateAsync("DrawIncidentPage"));
            CommandSubmit = new DelegateCommand(ExecuteSubmit);
            // Each pick overwrites the previous one. TimeSelectedEvent carries today's date with
            // the chosen hour and minute, so only its time of day matters, and submit takes just
            // that part.
            aggregator.GetEvent<DateSelectedEvent>().Subscribe(date => IncidentReport.DateTime = date);
            aggregator.GetEvent<TimeSelectedEvent>().Subscribe(time => IncidentReport.Time = time);
            aggregator.GetEvent<IncidentRepImageEvent>().Subscribe(image =>
            {
                // The raw image bytes are kept for upload and a preview is made from them; the
                // stream factory creates a new MemoryStream each time the image is loaded.
                IncidentReport.img = image;
                Image = ImageSource.FromStream(() => new MemoryStream(image));
            });
        }

        private async void ExecuteSubmit()
        {
            try
            {
                var report = IncidentReport;
                EventNameHasError = string.IsNullOrWhiteSpace(report.EventName);
                FullNameHasError = string.IsNullOrWhiteSpace(report.OfficialName);
                SecNumberHasError = string.IsNullOrWhiteSpace(report.SectorNumber);
                FlagPointHasError = string.IsNullOrWhiteSpace(report.PointNumber);
                // default(DateTime) means no date has arrived yet, because the report starts
                // empty.
                DateHasError = report.DateTime == default;
                TimeHasError = report.Time == default;
                DescriptionHasError = string.IsNullOrWhiteSpace(report.Description);
                if (EventNameHasError || FullNameHasError || SecNumberHasError || FlagPointHasError || DateHasError || TimeHasError || DescriptionHasError)
                {
                    await DialogService.DisplayAlertAsync("Incident Report", "Missing Information.", "OK");
                    return;
                }
                // IsBusy is set only after validation passes, so the alert for missing fields
                // never shows the busy state.
                IsBusy = true;
                // The server copy gets the stored CPR, a fresh Guid and the current time as
                // LastUpdate. DateTime joins the two picks: a picked day at midnight plus a Time
                // of today at 14:30 gives the picked day at 14:30.
                var result = await _restService.PostIncidentReportAsync(new ClsIncReport
                {
                    CPR = Application.Current.Properties["CPR"].ToString(),
                    EventName = report.EventName,
                    OfficialName = report.OfficialName,
                    SectorNumber = report.SectorNumber,
                    PointNumber = report.PointNumber,
                    DateTime = report.DateTime.Date + report.Time.TimeOfDay,
                    Time = report.Time,
                    LapNumber = report.LapNumber,
                    VehiclesNumbers = report.VehiclesNumbers,
                    Description = report.Description,
                    WName1 = report.WName1,
                    WPhone1 = report.WPhone1,
                    WName2 = report.WName2,
                    WPhone2 = report.WPhone2,
                    WName3 = report.WName3,
                    WPhone3 = report.WPhone3,
                    img = report.img,
                    LastUpdate = DateTime.Now,
                    Guid = Guid.NewGuid()
                });
                IsBusy = false;
                // Only the exact string "Added" counts as success; any other reply, including
                // null, shows the error alert and keeps the form open.
                if (result == "Added")
                {
                    await DialogService.DisplayAlertAsync("Incident Report", "Report Sent.", "OK");
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    await DialogService.DisplayAlertAsync("Incident Report", "Error Sending Report.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are sent to App Center Crashes, tagged with the class and method
                // name, and no alert is shown to the user.
                IsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(AddIncidentReportPageViewModel), nameof(ExecuteSubmit) } });
            }
        }
    }
}
