/*
 * Tests a senior marshal's "my marshals" screens by driving the app through a logged-in harness.
 * The harness taps and types on screen labels, reads the rendered phone text and exposes the top
 * page, whose BindingContext is cast to the view model under test. One test searches, clears and
 * opens the list. Another seeds a sign-in, then walks the history, its rounds and its details and
 * sends the email. The last checks that a marshal who is not senior gets no list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using RalraVia.Models;
using RalraVia.ViewModels;
using RalraVia.Views;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>A senior's marshals: the list and its search, their details and their sign-ins.</summary>
    public class MyMarshalsTests
    {
        [Fact]
        public void TheListIsSearchedClearedAndOpensAMarshal()
        {
            var harness = Harness.LoggedIn("880101001", "senior1", "MY MARSHALS");
            var marshals = (MyMarshalsListPageViewModel)harness.Top.BindingContext;
            // The unfiltered list holds three marshals in alphabetical order by full name.
            Assert.Equal(new[] { "Huda Jaber", "Noor Salman", "Sara Ahmed" }, marshals.MyMarshalsList.Select(m => m.FullName));

            // The test's own thread ID is captured so that change notifications raised on another
            // thread can be detected.
            var mainThread = Environment.CurrentManagedThreadId;
            var threads = new List<int>();
            // Only notifications for MyMarshalsList are recorded, so each replacement of the list
            // adds one entry.
            marshals.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(marshals.MyMarshalsList)) threads.Add(Environment.CurrentManagedThreadId); };
            harness.Type("search (Search Marshal)", "sa");
            harness.Tap("search (Search Marshal)");
            // The search may finish later, so the test polls until exactly one match is left
            // instead of asserting at once.
            harness.WaitFor(() => marshals.MyMarshalsList.Count == 1);
            Assert.Equal("Sara Ahmed", marshals.MyMarshalsList.Single().FullName);
            // Requires exactly one list change, raised on the captured thread; a second
            // replacement or one from a worker thread fails.
            Assert.Equal(new[] { mainThread }, threads);

            harness.Tap("button CLEAR");
            // No wait here, so clearing must restore all three marshals before the tap returns.
            Assert.Equal(3, marshals.MyMarshalsList.Count);

            // Rows are tapped through a phone command that uses the number the harness finds for a
            // label.
            harness.Phone.Do("tap " + harness.Number("Sara Ahmed"));
            Assert.IsType<MarshalDetailsPage>(harness.Top);
            Assert.Contains("sara.ahmed@marshals.test", harness.Phone.Render());
        }

        [Fact]
        public void TheSignInsGoByCategoryRoundAndMarshalAndTheListIsEmailed()
        {
            // Seeds a sign-in for event 12 before logging in, so the senior's history has a row;
            // Wait blocks because the test is synchronous.
            new RestService().PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = "970505005", EventId = 12, SignInDateTime = DateTime.Now }).Wait();
            var harness = Harness.LoggedIn("880101001", "senior1", "MY MARSHALS");
            harness.Tap("button History");
            Assert.IsType<MyMarshalsSignInPage>(harness.Top);

            harness.Phone.Do("tap " + harness.Number("Winter Endurance Cup"));
            Assert.IsType<MyMarshalsSignInRoundsPage>(harness.Top);
            // The rounds page must offer a total row, which is tapped next.
            Assert.Contains("Total Count", harness.Phone.Render());

            harness.Phone.Do("tap " + harness.Number("Total Count"));
            Assert.IsType<MyMarshalsSignInDetailsPage>(harness.Top);
            Assert.Contains("Huda Jaber", harness.Phone.Render());
            Assert.Contains("Sector 3", harness.Phone.Render());

            harness.Tap("toolbar Send Email");
            // The send is confirmed through an alert, and the latest one is checked.
            Assert.Contains("Sign-In List Sent to Your Email.", harness.Alerts.Last());

            harness.Phone.Do("back");
            // Going back returns to the rounds page with its total row.
            Assert.Contains("Total Count", harness.Phone.Render());
        }

        [Fact]
        public void AMarshalWhoIsNotSeniorHasNoMarshals()
        {
            // No menu entry is given here, so the page is reached by navigating to it by name.
            var harness = Harness.LoggedIn("920303003", "marshal3");
            harness.Phone.Run(() => new PageNavigationService(harness.Top).NavigateAsync("MyMarshalsListPage"));

            var marshals = (MyMarshalsListPageViewModel)harness.Top.BindingContext;
            Assert.False(marshals.IsSenior);
            // A non-senior's list stays null rather than being set to an empty collection.
            Assert.Null(marshals.MyMarshalsList);
        }
    }
}
