/*
 * Checks the home page of the seeded senior account: profile, countdown, coming events and the
 * choice of event. It then covers the QR popup and signing another marshal in to the chosen event.
 * Picking in the combo sets App.SelectedEvent, which the home view model shares, and its sign-in
 * total is compared with what RestService reports for the same event. Popups are checked through
 * PopupNavigation.Instance.PopupStack, which the popup stub fills on push and empties on remove.
 */
using System.Linq;
using RalraVia.Models;
using RalraVia.ViewModels;
using RalraVia.Views;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>The home page and signing a marshal in to today's event.</summary>
    public class HomeTests
    {
        [Fact]
        public void TheHomePageShowsTheProfileCountdownAndComingEvents()
        {
            var harness = Harness.LoggedIn("880101001", "senior1");
            var screen = harness.Phone.Render();

            // The screen must carry the profile name and photo, the countdown event and the coming
            // events, whose name and round are joined with ' | '.
            Assert.Contains("Ali Hassan", screen);
            Assert.Contains("image http://127.0.0.1:5080/photos/880101001.png", screen);
            Assert.Contains("Winter Endurance Cup Round 2", screen);
            Assert.Contains("Winter Endurance Cup | Round 3", screen);
            Assert.Contains("Club Sprint Series | Round 2", screen);
            // The event combo shows today's event between brackets.
            Assert.Contains("combo (Select Event) [Winter Endurance Cup Round 2]", screen);
            Assert.True(((MainPageViewModel)harness.Top.BindingContext).IsSenior);
        }

        [Fact]
        public void ChoosingTodaysEventSelectsItAndCountsItsSignIns()
        {
            var harness = Harness.LoggedIn("880101001", "senior1");
            harness.Phone.Do($"pick {harness.Number("combo")} Winter Endurance Cup Round 2");

            var home = (MainPageViewModel)harness.Top.BindingContext;
            // Today's event has Id 12, and App.SelectedEvent and the home view model hold the same
            // object.
            Assert.Equal(12, App.SelectedEvent.Id);
            Assert.Same(App.SelectedEvent, home.SelectedEvent);
            // TotalSignIn must equal the service's count for event 12, as asked with the senior's
            // CPR.
            Assert.Equal(new RestService().GetTotalSignInByEvent(12, "880101001").Result, home.TotalSignIn);
        }

        [Fact]
        public void TheQrPopupOpensAndCloses()
        {
            var harness = Harness.LoggedIn("880101001", "senior1");
            harness.Tap("button QrIcon");
            Assert.IsType<SelectEventModalPage>(harness.Top);

            harness.Tap("button Close");
            // Close removes the popup, leaving the stack empty and the main page on top.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.IsType<MainPage>(harness.Top);
        }

        [Fact]
        public void AScannedMarshalIsConfirmedAndSignedInOnce()
        {
            var harness = Harness.LoggedIn("880101001", "senior1");
            var rest = new RestService();
            // Read before any sign-in, so the later check can demand exactly one more.
            var before = rest.GetTotalSignInByEvent(12, "920303003").Result;
            harness.Tap("button Sign-In");
            // Sign-In is checked in order: with no event chosen first, then with an empty CPR
            // entry.
            Assert.Contains("Please Select Event.", harness.Alerts.Last());

            harness.Phone.Do($"pick {harness.Number("combo")} Winter Endurance Cup Round 2");
            harness.Tap("button Sign-In");
            Assert.Contains("Please Select Enter CPR Number.", harness.Alerts.Last());
            harness.Tap("QrIconBlack");
            // The scanner delivers the code twice; the main page must be back on top with the code
            // in the CPR entry.
            harness.ScanTwice("990606006");
            Assert.IsType<MainPage>(harness.Top);
            Assert.Contains("entry (License ID / CPR Number): 990606006", harness.Phone.Render());

            harness.Tap("button Sign-In");
            Assert.IsType<ConfirmSignInModal>(harness.Top);
            Assert.Contains("Yusuf Ali", harness.Phone.Render());
            // Confirm signs the marshal in, clears the CPR entry to an empty string and returns to
            // the main page.
            harness.Tap("button Confirm");

            var home = Assert.IsType<MainPage>(harness.Top);
            Assert.Equal("", ((MainPageViewModel)home.BindingContext).CPR);
            Assert.Equal(before + 1, rest.GetTotalSignInByEvent(12, "920303003").Result);
            harness.Tap("button Sign-In");
            Assert.Contains("Please Select Enter CPR Number.", harness.Alerts.Last());

            harness.Type("License ID / CPR Number", "990606006");
            harness.Tap("button Sign-In");
            // Signing the same CPR in again is refused as existing, and a CPR the service does not
            // know is refused as not found.
            Assert.Contains("CPR/License Number 990606006 Exist", harness.Alerts.Last());
            harness.Type("License ID / CPR Number", "999");
            harness.Tap("button Sign-In");
            Assert.Contains("CPR/License Number 999 Not Found", harness.Alerts.Last());

            harness.Tap("button View List");
            Assert.IsType<SignInListPage>(harness.Top);
        }
    }
}
