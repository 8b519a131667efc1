/*
 * Covers the logistic calls list, the minute-by-minute programme page with its PDF and calendar
 * link, and the live timing page. Harness.LoggedIn takes a CPR, a password and a menu entry, and
 * each test begins on the page that entry opens. Deletions are confirmed by queueing OK in Answers
 * before the tap. Where the screen offers no delete button, a refusal is checked by running the
 * view model's DeleteCommand inside Phone.Run. Outside effects such as opening a browser are read
 * from the text Harness.Printed captures.
 */
using System;
using System.Linq;
using Prism.Navigation;
using RalraVia.ViewModels;
using RalraVia.Views;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>Logistic calls, the minute-by-minute programme with its PDF, and live timing.</summary>
    public class CallsAndProgrammeTests
    {
        [Fact]
        public void AMarshalSendsACallThatIsListedAndDeleted()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "LOGISTIC CALLS");
            Assert.IsType<LogisticCallsPage>(harness.Top);
            harness.Tap("button Add");
            Assert.IsType<AddLogisticCallPageViewModel>(harness.Top.BindingContext);
            // The add page fills in the logged-in marshal's name, shown after ': '.
            Assert.Contains(": Omar Khalid", harness.Phone.Render());

            harness.Type("Sector Number", "5");
            harness.Tap("SUBMIT");
            Assert.Contains("Missing Information.", harness.Alerts.Last());
            // Besides the alert, a field left empty is rendered with an error marker.
            Assert.Contains("error)", harness.Phone.Render());

            harness.Type("Flag Point Number", "7");
            harness.Type("editor (Message", "Broom needed at post 7");
            harness.Tap("SUBMIT");
            Assert.Contains("Call Sent.", harness.Alerts.Last());
            Assert.IsType<LogisticCallsPage>(harness.Top);
            Assert.Contains("Broom needed at post 7", harness.Phone.Render());

            harness.Answers.Enqueue("OK");
            harness.Tap("button DELETE");
            Assert.Contains("Record Deleted.", harness.Alerts.Last());
            Assert.DoesNotContain("Broom needed at post 7", harness.Phone.Render());
        }

        [Fact]
        public void AReceivedCallIsNotDeleted()
        {
            var harness = Harness.LoggedIn("900202002", "marshal2", "LOGISTIC CALLS");
            // This marshal's only call was received, so no delete button is drawn.
            Assert.DoesNotContain("button DELETE", harness.Phone.Render());

            var calls = (LogisticCallsPageViewModel)harness.Top.BindingContext;
            harness.Answers.Enqueue("OK");
            // Calls DeleteCommand directly with that one call; CallsList.Single fails the test if
            // the list holds more or fewer than one.
            harness.Phone.Run(() => calls.DeleteCommand.Execute(calls.CallsList.Single()));
            Assert.Contains("Report Received, Unable To Delete.", harness.Alerts.Last());
            Assert.Contains("Extra fire extinguisher at post 12.", harness.Phone.Render());
        }

        [Fact]
        public void AProgrammeOpensItsPdfAndItsCalendarLink()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "MIN X MIN");
            harness.Phone.Do("tap " + harness.Number("Winter Endurance Cup Round 2"));
            Assert.IsType<MinByMinPDFPage>(harness.Top);
            // The regex needs a byte count starting with 1 to 9, so an empty PDF of 0 bytes fails.
            Assert.Matches(@"pdf viewer [1-9]\d* bytes", harness.Phone.Render());

            var pdf = (MinByMinPDFPageViewModel)harness.Top.BindingContext;
            var busyWhileLoading = false;
            // Loads again inside Phone.Run: IsBusy is true right after OnNavigatedTo returns,
            // while loading is still running, and false once Run has finished, so the busy flag is
            // cleared when loading ends.
            harness.Phone.Run(() => { pdf.OnNavigatedTo(new NavigationParameters { { "minByMin", pdf.MinByMin } }); busyWhileLoading = pdf.IsBusy; });
            Assert.True(busyWhileLoading);
            Assert.False(pdf.IsBusy);

            // The calendar toolbar item opens the browser at the programme's calendar address,
            // which ends in 1.
            Assert.Contains("[browser] http://marshals.example/api/iCalendar/1", Harness.Printed(() => harness.Tap("toolbar Add Calendar")));
        }

        [Fact]
        public void AProgrammeWhosePdfFailsSaysSo()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "MIN X MIN");
            harness.Phone.Do("tap " + harness.Number("Club Sprint Series Round 2"));
            // This programme's PDF does not load, and the alert names the file being loaded.
            Assert.Contains("Loading Min X Min File.", harness.Alerts.Last());
        }

        [Fact]
        public void LiveTimingShowsItsAddress()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "LIVE TIMING");
            // The page shows a web view at the fixed live timing address.
            Assert.Contains("web https://livetiming.getraceresults.com/drarenex?nomobile=true", harness.Phone.Render());
        }
    }
}
