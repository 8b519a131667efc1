/*
 * Tests the personal menu entries of a logged-in marshal: events with their sign-in history, the
 * ID card, the profile and the event calendar with its rounds. Each test logs in through the
 * harness, opens one entry and asserts on the top page, its view model or the rendered screen
 * text. Some tests post a sign-in first, so the screen has data to show.
 */
using System;
using RalraVia.Models;
using RalraVia.ViewModels;
using RalraVia.Views;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>My events and their sign-in history, my ID, the profile, the calendar and its rounds.</summary>
    public class MyTests
    {
        [Fact]
        public void MyEventsListsTheSignInsPerCategoryAndTheirDates()
        {
            // The logged-in marshal signs in for event 12, so MY EVENTS has a category to list.
            new RestService().PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = "880101001", EventId = 12, SignInDateTime = DateTime.Now }).Wait();
            var harness = Harness.LoggedIn("880101001", "senior1", "MY EVENTS");
            Assert.IsType<MyEventsPage>(harness.Top);

            harness.Phone.Do("tap " + harness.Number("Winter Endurance Cup"));
            // Tapping a category opens a page bound to the sign-in history view model.
            Assert.IsType<SignInHistoryPageViewModel>(harness.Top.BindingContext);
            var screen = harness.Phone.Render();
            Assert.Contains("Winter Endurance Cup | Sign-In Time:", screen);
            // The sign-in used the current time, so today's day of the month must appear among the
            // shown dates.
            Assert.Contains(DateTime.Now.ToString("dd"), screen);
        }

        [Fact]
        public void AMarshalWithNoSignInsHasNoEvents()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "MY EVENTS");
            // A null list is replaced by an empty collection, so both null and empty pass.
            Assert.Empty(((MyEventsPageViewModel)harness.Top.BindingContext).SignInHistoryList ?? new MvvmHelpers.ObservableRangeCollection<ClsSignInHistory>());
        }

        [Fact]
        public void MyIdShowsTheProfileAndItsBarcode()
        {
            var screen = Harness.LoggedIn("900202002", "marshal2", "MY ID").Phone.Render();
            Assert.Contains("Sara Ahmed", screen);
            Assert.Contains("Sector 3", screen);
            Assert.Contains("A+", screen);
            // The barcode is rendered from the marshal's ID value, not the CPR.
            Assert.Contains("barcode L-1002", screen);
        }

        [Fact]
        public void TheProfileIsTheServersProfileOfTheLoggedInMarshal()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "PROFILE");
            Assert.IsType<ProfilePage>(harness.Top);
            var screen = harness.Phone.Render();
            Assert.Contains("omar.khalid@marshals.test", screen);
            // The labels are matched exactly as the page renders them.
            Assert.Contains("Memeber Since: 2020", screen);
            Assert.Contains("03 Mar 1992", screen);
        }

        [Fact]
        public void TheCalendarListsTheCategoriesAndACategoryItsRounds()
        {
            var harness = Harness.LoggedIn("920303003", "marshal3", "CALENDAR");
            var screen = harness.Phone.Render();
            // The calendar lists each category with its current round.
            Assert.Contains("Winter Endurance Cup | Round 2", screen);
            Assert.Contains("Club Sprint Series | Round 2", screen);

            harness.Phone.Do("tap " + harness.Number("Winter Endurance Cup"));
            Assert.IsType<RoundsCalendarPage>(harness.Top);
            screen = harness.Phone.Render();
            // A category's page lists all its rounds, including ones before and after the current
            // one.
            Assert.Contains("Round: 1", screen);
            Assert.Contains("Round: 3", screen);
        }
    }
}
