/*
 * Drives the account screens through the test harness as a marshal would, then checks both what
 * the phone shows and what the local database and application properties hold. Each test starts
 * its own harness. The helper Stored reads a user row straight from App.Database by CPR, blocking
 * on the task, so SingleOrDefault yields null when no row has that CPR and throws if two do. Where
 * a tap asks for confirmation, the test first queues the answer OK in Answers.
 */
using System.Linq;
using RalraVia.Models;
using RalraVia.ViewModels;
using RalraVia.Views;
using Xamarin.Forms;
using Xunit;
using static RalraVia.Models.MarshalAppTables;

namespace RalraVia.Tests
{
    /// <summary>Log in, sign up, forgot password, the side menu and log out, as a marshal does them.</summary>
    public class AccountTests
    {
        static TblUsersAccount Stored(string cpr) => App.Database.GetItemsAsync<TblUsersAccount>().Result.SingleOrDefault(u => u.CPR == cpr);

        [Fact]
        public void ASeededMarshalLogsInLogsOutAndLogsInAgain()
        {
            var harness = Harness.Start();
            // Logs in by email address here and later by CPR, so both forms of username are
            // covered.
            harness.LogIn("sara.ahmed@marshals.test", "marshal2");

            Assert.IsType<MainPage>(harness.Top);
            Assert.True(Stored("900202002").LoggedIn);
            // Login stores exactly one image row for this marshal; the later check after deleting
            // it shows that a fresh login stores it again.
            Assert.Single(App.Database.GetItemsAsync<TblMarshalImage>().Result, i => i.CPR == "900202002");
            Assert.Equal("900202002", Application.Current.Properties["CPR"]);

            harness.Tap("burgerIcon");
            // This marshal is not a senior, so the menu lacks MY MARSHALS; the senior in the next
            // test sees it.
            Assert.DoesNotContain("MY MARSHALS", harness.Phone.Render());
            harness.Answers.Enqueue("OK");
            harness.Tap("LOGOUT");
            Assert.IsType<LoginPage>(harness.Top);
            Assert.False(Stored("900202002").LoggedIn);
            Assert.Null(Application.Current.Properties["CPR"]);
            // Going back from the login page after logout must not return to the main page.
            harness.Phone.Do("back");
            Assert.IsType<LoginPage>(harness.Top);

            // Removes the stored image so the second login has to fetch and store it anew.
            App.Database.DeleteItemAsync(App.Database.GetItemsAsync<TblMarshalImage>().Result.Single(i => i.CPR == "900202002")).Wait();
            harness.LogIn("900202002", "marshal2");
            Assert.IsType<MainPage>(harness.Top);
            Assert.True(Stored("900202002").LoggedIn);
            Assert.Single(App.Database.GetItemsAsync<TblMarshalImage>().Result, i => i.CPR == "900202002");
            // The login request returns to the main thread while the service answers.
            Assert.False(new RestService().AuthUser(new ClsUserAccount { CPR = "900202002", Password = "marshal2" }).IsCompleted);
        }

        [Fact]
        public void TheNextStartOpensTheHomePageOnlyAfterALoginWithoutLogout()
        {
            // The first harness logs in and is left without logging out; a second start with
            // keepLogin must open the main page, with the senior's MY MARSHALS entry in its menu.
            Harness.Start().LogIn("880101001", "senior1");
            var restarted = Harness.Start(keepLogin: true);
            Assert.IsType<MainPage>(restarted.Top);
            restarted.Tap("burgerIcon");
            Assert.Contains("MY MARSHALS", restarted.Phone.Render());

            // A start without keepLogin opens the login page even after that login.
            Assert.IsType<LoginPage>(Harness.Start().Top);
        }

        [Fact]
        public void AWrongOrMissingPasswordIsRefused()
        {
            var harness = Harness.Start();
            // Tapping Login with both fields empty raises the first missing-field alert.
            harness.Tap("button Login");
            harness.LogIn("880101001", "wrong");
            harness.LogIn("880101001", "");

            // Each alert is cut down to its middle message, the text after the first ': ' and
            // before ' (', so 'T: M (B)' gives M; the three messages must come in tap order.
            Assert.Equal(new[] { "Login Failed, Missing Username or Password.", "Login Failed, Wrong Username or Password.", "Login Failed, Missing Username or Password." }, harness.Alerts.Select(a => a.Split(": ")[1].Split(" (")[0]));
            Assert.IsType<LoginPage>(harness.Top);
        }

        [Fact]
        public void AMarshalSignsUpThenLogsIn()
        {
            var harness = Harness.Start();
            harness.Tap("Sign Up");
            harness.Type("CPR Number", "950404004");
            harness.Type("Email Address", "noor.salman@marshals.test");
            harness.Type("Password", "noor123");
            harness.Type("Confirm Password", "noor124");
            // The email is cleared so the first submit fails on the missing field before the
            // mismatched confirmation is checked.
            harness.Type("Email Address", "");
            harness.Tap("Create Account");
            Assert.Contains("Missing Information.", harness.Alerts.Last());

            harness.Type("Email Address", "noor.salman@marshals.test");
            harness.Tap("Create Account");
            Assert.Contains("Password Don't Match Confrim Password.", harness.Alerts.Last());

            harness.Type("Confirm Password", "noor123");
            harness.Tap("Create Account");
            // Creating the account returns to the login page later, so the test waits for it
            // before reading the last alert.
            harness.WaitFor(() => harness.Top is LoginPage);
            Assert.Contains("User Created.", harness.Alerts.Last());
            Assert.IsType<LoginPage>(harness.Top);

            // The new account logs in with the password it was created with.
            harness.LogIn("950404004", "noor123");
            Assert.IsType<MainPage>(harness.Top);
        }

        [Fact]
        public void ForgotPasswordSendsThePasswordOfAKnownAccount()
        {
            var harness = Harness.Start();
            harness.Tap("Forgot your password?");
            // The forgot-password page is identified by its view model type.
            Assert.IsType<ForgotPasswordPageViewModel>(harness.Top.BindingContext);

            harness.Type("Email / CPR Number", "920303003");
            harness.Tap("SEND");
            harness.Type("Email / CPR Number", "123");
            harness.Tap("SEND");

            // The known CPR yields an alert naming the account's email; the three-digit value
            // matches no account.
            Assert.Contains("sent to omar.khalid@marshals.test", harness.Alerts[0]);
            Assert.Contains("No account has this CPR.", harness.Alerts[1]);
        }
    }
}
