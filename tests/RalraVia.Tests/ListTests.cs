/*
 * Exercises the sign-in and sign-out lists of today's event, their groups and a marshal's details,
 * both from the seeded senior account and from a plain marshal. SignedIn posts a sign-in for event
 * 12 through the shared Rest service and waits, so the marshal is listed before the harness loads
 * anything. SeniorWithTodaysEvent logs the senior in and picks that event in the home combo. Tests
 * that change CultureInfo.CurrentCulture restore it in finally.
 */
using System;
using System.Globalization;
using System.Linq;
using RalraVia.Models;
using RalraVia.ViewModels;
using RalraVia.Views;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>The sign-in list, its groups, a marshal's details, and signing out.</summary>
    public class ListTests
    {
        /// <summary>
        /// Shared by all tests in the class for direct service calls that bypass the screens.
        /// </summary>
        static readonly RestService Rest = new RestService();

        /// <summary>
        /// Signs the marshal in at the current time through the service and blocks until the post
        /// completes.
        /// </summary>
        static void SignedIn(string cpr) => Rest.PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = cpr, EventId = 12, SignInDateTime = DateTime.Now }).Wait();

        static Harness SeniorWithTodaysEvent()
        {
            var harness = Harness.LoggedIn("880101001", "senior1");
            // Picking today's event sets App.SelectedEvent, which the lists in these tests depend
            // on.
            harness.Phone.Do($"pick {harness.Number("combo")} Winter Endurance Cup Round 2");
            return harness;
        }

        [Fact]
        public void TheSignInListShowsTheGroupsAndTheTappedMarshalsDetails()
        {
            SignedIn("970505005");
            var harness = SeniorWithTodaysEvent();
            harness.Tap("button View List");
            Assert.IsType<SignInListPage>(harness.Top);
            // A row joins the marshal's name and license number with ' | '.
            Assert.Contains("Huda Jaber | License Number: L-1005", harness.Phone.Render());

            harness.Tap("toolbar Groups");
            Assert.IsType<SignInDetailPage>(harness.Top);
            // Tapping a group opens its members, each listed with a CPR.
            harness.Phone.Do("tap " + harness.Number("Group Name: Sector 3"));
            Assert.IsType<SigninGroupDetailPage>(harness.Top);
            Assert.Contains("Huda Jaber | CPR: 970505005", harness.Phone.Render());

            harness.Phone.Do("back");
            // Two backs leave the group pages for the sign-in list, whose marshal row opens the
            // details page.
            harness.Phone.Do("back");
            harness.Phone.Do("tap " + harness.Number("Huda Jaber"));
            Assert.IsType<MarshalDetailsPage>(harness.Top);
            Assert.Contains("huda.jaber@marshals.test", harness.Phone.Render());

            // CALL opens the dialer with the marshal's phone number, read from the output that
            // Printed captures.
            Assert.Contains("[dialer] +97333000005", Harness.Printed(() => harness.Tap("button CALL")));
        }

        [Fact]
        public void TodaysListsAndGroupsLoadInAnotherLanguage()
        {
            SignedIn("970505005");
            var culture = CultureInfo.CurrentCulture;
            // French culture formats dates and numbers differently; loading the lists, the groups
            // and the sign-out list must still raise no alert mentioning Error.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var harness = SeniorWithTodaysEvent();
                harness.Tap("button View List");
                Assert.Contains("Huda Jaber | License Number: L-1005", harness.Phone.Render());
                harness.Tap("toolbar Groups");
                Assert.Contains("Group Name: Sector 3", harness.Phone.Render());

                harness.Phone.Do("back");
                harness.Phone.Do("back");
                harness.Tap("burgerIcon");
                harness.Tap("MY ID");
                harness.Tap("toolbar Sign Out");
                harness.Tap("button View List");
                Assert.IsType<SignOutListPage>(harness.Top);
                Assert.DoesNotContain(harness.Alerts, a => a.Contains("Error"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OnlyAnAdminOpensTheGroupsAndOnlyWithAnEventChosen()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3");
            harness.Tap("burgerIcon");
            harness.Tap("MY ID");
            harness.Tap("toolbar Sign In");
            // With no event chosen, the MY ID Sign In action stops with an alert.
            Assert.Contains("Event not selected.", harness.Alerts.Last());

            // Sets the event directly; Single requires the service to list exactly one event.
            App.SelectedEvent = Rest.GetEventsList().Result.Single();
            harness.Tap("burgerIcon");
            harness.Tap("MY ID");
            harness.Tap("toolbar Sign In");
            harness.Tap("button View List");
            Assert.IsType<SignInListPage>(harness.Top);
            // A plain marshal is not a sign-in admin, so the Groups toolbar item is rendered
            // disabled.
            Assert.False(((SignInListPageViewModel)harness.Top.BindingContext).IsSignInAdmin);
            Assert.Contains("toolbar Groups (disabled)", harness.Phone.Render());
        }

        [Fact]
        public void AMarshalIsSignedOutOnceAndListed()
        {
            SignedIn("970505005");
            var harness = SeniorWithTodaysEvent();
            harness.Tap("burgerIcon");
            harness.Tap("MY ID");
            harness.Tap("toolbar Sign Out");
            Assert.IsType<SignOutPageViewModel>(harness.Top.BindingContext);

            harness.Tap("SUBMIT");
            // Submit is checked in order: an empty entry, then a CPR the service rejects, then a
            // scanned marshal who had signed in.
            Assert.Contains("Please Select Enter CPR Number.", harness.Alerts.Last());
            harness.Type("License / CPR Number", "920303003");
            harness.Tap("SUBMIT");
            Assert.Contains("Error Adding Record.", harness.Alerts.Last());
            harness.Tap("SCAN BARCODE");
            harness.ScanTwice("970505005");
            // After the double scan the sign-out page is back on top, and the next submit uses the
            // scanned CPR.
            Assert.IsType<SignOutPage>(harness.Top);
            harness.Tap("SUBMIT");
            Assert.Contains("CPR/License 970505005 Added", harness.Alerts.Last());
            harness.Type("License / CPR Number", "970505005");
            harness.Tap("SUBMIT");
            // A second sign-out of the same marshal is refused as existing.
            Assert.Contains("970505005 Exist", harness.Alerts.Last());

            harness.Tap("button View List");
            Assert.IsType<SignOutListPage>(harness.Top);
            harness.Phone.Do("tap " + harness.Number("Huda Jaber"));
            Assert.IsType<MarshalDetailsPage>(harness.Top);
            Assert.Contains("huda.jaber@marshals.test", harness.Phone.Render());
        }

        [Fact]
        public void TheSignInPageSignsAMarshalInOnceAndBackShowsTheNewTotal()
        {
            var harness = SeniorWithTodaysEvent();
            // The total before this sign-in, compared once the test is back on the main page.
            var total = ((MainPageViewModel)harness.Top.BindingContext).TotalSignIn;
            harness.Tap("burgerIcon");
            harness.Tap("MY EVENTS");
            harness.Tap("toolbar Sign In");
            Assert.IsType<SignInPage>(harness.Top);

            // Signs in by license number; the scanned CPR afterwards is refused as existing, so
            // the service treats both as the same marshal.
            harness.Type("License / CPR Number", "L-1004");
            harness.Tap("SUBMIT");
            Assert.Contains("CPR/License L-1004 Added", harness.Alerts.Last());
            harness.Tap("SCAN BARCODE");
            harness.ScanTwice("950404004");
            Assert.IsType<SignInPage>(harness.Top);
            harness.Tap("SUBMIT");
            Assert.Contains("950404004 Exist", harness.Alerts.Last());

            harness.Phone.Do("back");
            // Two backs leave the sign-in page and the page MY EVENTS opened, so the main page,
            // whose total must have grown by exactly one, is on top.
            harness.Phone.Do("back");
            Assert.IsType<MainPage>(harness.Top);
            Assert.Equal(total + 1, ((MainPageViewModel)harness.Top.BindingContext).TotalSignIn);
        }
    }
}
