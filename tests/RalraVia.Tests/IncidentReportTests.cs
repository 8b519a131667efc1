/*
 * Walks an incident report from the empty form through the date, time and drawing pickers to the
 * list, the detail view and deletion. It also checks that an approved report cannot be deleted.
 * Pickers and the drawing pad are popups, so each must close by leaving PopupNavigation's stack
 * empty with the form back on top. Dates use the current year, read at run time, so the expected
 * text never rests on a fixed date. One test swaps the current culture and restores it in finally,
 * so later tests keep the culture they started with.
 */
using System;
using System.Globalization;
using System.Linq;
using RalraVia.ViewModels;
using RalraVia.Views;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>Incident reports: add with date, time and drawing, list, view and delete.</summary>
    public class IncidentReportTests
    {
        [Fact]
        public void AReportWithDateTimeAndDrawingIsSentListedViewedAndDeleted()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "INCIDENT REPORT");
            harness.Tap("Add New Report");
            Assert.IsType<AddIncidentReportPageViewModel>(harness.Top.BindingContext);
            harness.Tap("SUBMIT");
            Assert.Contains("Missing Information.", harness.Alerts.Last());
            // An empty submit marks the Event Name field with an error.
            Assert.Contains("(Event Name, error)", harness.Phone.Render());

            harness.Type("(Event Name", "Club Sprint Series Round 1");
            harness.Type("(Full Name", "Omar Khalid");
            harness.Type("(Sector Number", "5");
            harness.Type("(Flag Point Number", "2");
            harness.Type("(Description", "Car 12 spun at turn 3");

            var year = DateTime.Now.Year;
            harness.Tap("entryIconCal");
            Assert.IsType<SelectDate2ModalPage>(harness.Top);
            // A year twenty back is refused by the date picker, so the pick throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => harness.Phone.Do($"pick {harness.Number("picker")} Feb 14 {year - 20}"));
            harness.Phone.Do($"pick {harness.Number("picker")} Feb 14 {year}");
            harness.Tap("button Select");
            harness.Tap("entryIconTime");
            // The time picker takes the hour and then the minute, in 24-hour form.
            harness.Phone.Do($"pick {harness.Number("picker")} 14 35");
            harness.Tap("button Select");
            var screen = harness.Phone.Render();
            // The form shows the date as day, abbreviated month and year joined by hyphens, and
            // the time as 14:35.
            Assert.Contains($"): 14-Feb-{year}", screen);
            Assert.Contains("(Time): 14:35", screen);

            harness.Tap("Add Drawing");
            Assert.IsType<DrawIncidentPage>(harness.Top);
            harness.Phone.Do("save");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // Saving the drawing closes the pad and shows the drawing on the form as a stream
            // image.
            Assert.Contains("image StreamImageSource", harness.Phone.Render());

            harness.Tap("SUBMIT");
            Assert.Contains("Report Sent.", harness.Alerts.Last());
            Assert.IsType<IncidentReports>(harness.Top);
            // The list row shows the same time in 12-hour form, 14:35 becoming 02:35 PM, and
            // splits the date into day, month and year joined by ' | '.
            Assert.Contains($"Club Sprint Series Round 1 | Sector Number: 5 | Point Number: 2 | Time:  02:35 PM | 14 | Feb | {year}", harness.Phone.Render());

            harness.Tap("button VIEW");
            Assert.IsType<ViewIncidentReportPage>(harness.Top);
            screen = harness.Phone.Render();
            Assert.Contains("Car 12 spun at turn 3", screen);
            Assert.Contains($": 14-Feb-{year}", screen);
            Assert.Contains("(Time): 14:35", screen);

            // Back returns to the list, where the delete button is tapped with OK queued for its
            // confirmation.
            harness.Phone.Do("back");
            harness.Answers.Enqueue("OK");
            harness.Tap("button DELETE");
            Assert.Contains("Report Deleted.", harness.Alerts.Last());
            Assert.DoesNotContain("Club Sprint Series Round 1", harness.Phone.Render());
        }

        [Fact]
        public void TheDateIsPickedInThePhonesLanguage()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
            try
            {
                var harness = Harness.LoggedIn("920303003", "marshal3", "INCIDENT REPORT");
                harness.Tap("Add New Report");
                harness.Tap("entryIconCal");
                var year = DateTime.Now.Year;
                // Month names are given in the Chinese culture's own form; the second pick, April,
                // replaces the first, so the stored date is April 14.
                harness.Phone.Do($"pick {harness.Number("picker")} 二月 14 {year}");
                harness.Phone.Do($"pick {harness.Number("picker")} 四月 14 {year}");
                harness.Tap("button Select");
                Assert.Equal(new DateTime(year, 4, 14), ((AddIncidentReportPageViewModel)harness.Top.BindingContext).IncidentReport.DateTime);
            }
            finally
            {
                // Restores the culture even when an assertion has failed.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheDrawingPadClosesOnCancel()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "INCIDENT REPORT");
            harness.Tap("Add New Report");
            harness.Tap("Add Drawing");
            // Cancel on the drawing pad closes it and returns to the add form.
            harness.Tap("editor toolbar Cancel");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.IsType<AddIncidentReportPage>(harness.Top);
        }

        [Fact]
        public void AnApprovedReportIsNotDeleted()
        {
            var harness = Harness.LoggedIn("900202002", "marshal2", "INCIDENT REPORT");
            // This marshal's only report is approved, so no delete button is drawn; the command
            // run directly must still refuse.
            Assert.DoesNotContain("button DELETE", harness.Phone.Render());

            var reports = (IncidentReportsViewModel)harness.Top.BindingContext;
            harness.Answers.Enqueue("OK");
            harness.Phone.Run(() => reports.DeleteCommand.Execute(reports.IncidentReportList.Single()));
            Assert.Contains("Report Approved, Unable To Delete.", harness.Alerts.Last());
        }
    }
}
