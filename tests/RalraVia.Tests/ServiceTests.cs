/*
 * Calls each group of service routes through the app's RestService: accounts, sign-ins and
 * sign-outs, incident reports, logistic calls and the minute-by-minute programme. Every test works
 * against the service the harness serves. Counts are read before changes, so assertions compare
 * differences, and records that are created are deleted again where the routes allow it. Replies
 * report their outcome through status strings such as Added, Exist and Not Found.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RalraVia.Models;
using Xunit;

namespace RalraVia.Tests
{
    /// <summary>Each route group of the web service stand-in, through the app's own RestService.</summary>
    public class ServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own RestService.
        /// </summary>
        readonly RestService rest;

        public ServiceTests()
        {
            // The address is read only for its side effect, so the harness finishes its setup
            // before RestService is built.
            _ = Harness.ServiceUrl;
            rest = new RestService();
        }

        /// <summary>
        /// The day-abbreviated month-four-digit year format uses the current culture and is the
        /// date string the list routes receive.
        /// </summary>
        static string Today => DateTime.Now.ToString("dd-MMM-yyyy");

        [Fact]
        public async Task AuthenticationChecksTheCprOrEmailAndThePassword()
        {
            // An email is accepted in the CPR field, and success returns the account's CPR with a
            // null Status.
            var good = await rest.AuthUser(new ClsUserAccount { CPR = "ali.hassan@marshals.test", Password = "senior1" });
            Assert.Null(good.Status);
            Assert.Equal("880101001", good.CPR);
            Assert.Equal("Ali Hassan", good.Profile.FullName);

            var wrong = await rest.AuthUser(new ClsUserAccount { CPR = "880101001", Password = "nope" });
            // A wrong password gets the same Not Found as an unknown user.
            Assert.Equal("Not Found", wrong.Status);
            Assert.Equal("Is Senior", (await rest.CheckIfMarshalIsSenior("880101001")).Status);
            Assert.Equal("Not Senior", (await rest.CheckIfMarshalIsSenior("900202002")).Status);
        }

        [Fact]
        public async Task AnAccountIsCreatedOnceForAKnownMarshal()
        {
            // An unknown CPR is refused and an existing account gives Exist, so this test never
            // creates an account.
            Assert.Equal("Not Found", (await rest.CreateNewAccount(new ClsUserAccount { CPR = "111111111", Password = "secret1" })).Status);
            Assert.Equal("Exist", (await rest.CreateNewAccount(new ClsUserAccount { CPR = "920303003", Password = "secret1" })).Status);
        }

        [Fact]
        public async Task ASignInShowsInTheListsCountsGroupsAndHistoryAndCanBeSignedOutOnce()
        {
            // Exactly one event must fall on today.
            var today = (await rest.GetEventsList()).Single();
            // Totals are taken first, so later checks are relative to sign-ins other tests may
            // have posted.
            var before = await rest.GetTotalSignInByEvent(today.Id, "880101001");
            var signedOut = await rest.GetTotalSignOutByEvent(today.Id, "880101001");

            // Signing out an ID that has not signed in is refused rather than recorded.
            Assert.Equal("Not Signed In", (await rest.PostMarshalSignOutAsync(new ClsMarshalsSignOut { CPR = "L-1002", EventId = today.Id, SignOutDateTime = DateTime.Now })).Status);
            // Sign-in info returns the marshal's name even before any sign-in.
            Assert.Equal("Sara Ahmed", (await rest.GetMarshalSignInInfo("900202002", today.Id)).FullName);
            var unknown = rest.PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = "123", EventId = today.Id, SignInDateTime = DateTime.Now });
            // The task must still be pending, so the call is really asynchronous rather than
            // completing on the calling thread.
            Assert.False(unknown.IsCompleted);
            Assert.Equal("Not Found", (await unknown).Status);
            Assert.Equal("Added", (await rest.PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = "900202002", EventId = today.Id, SignInDateTime = DateTime.Now })).Status);
            // A second sign-in for the same marshal and event is refused with Exist.
            Assert.Equal("Exist", (await rest.PostMarshalSignInAsync(new ClsMarshalsSignIn { CPR = "900202002", EventId = today.Id, SignInDateTime = DateTime.Now })).Status);
            Assert.Equal("Exist", (await rest.GetMarshalSignInInfo("900202002", today.Id)).Status);
            Assert.Equal("Not Found", (await rest.GetMarshalSignInInfo("123", today.Id)).Status);

            Assert.Equal(before + 1, await rest.GetTotalSignInByEvent(today.Id, "880101001"));
            var list = await rest.GetMarshalsSignInList(today.Id, "880101001", Today);
            // The senior sees the list as its admin and sees the new row with its group, while the
            // other marshal's list leaves it out.
            Assert.True(list.IsSignInAdmin);
            Assert.Contains(list.marshalsSignIn, m => m.CPR == "900202002" && m.GroupName == "Sector 3");
            Assert.Empty((await rest.GetMarshalsSignInList(today.Id, "920303003", Today)).marshalsSignIn.Where(m => m.CPR == "900202002"));
            Assert.Contains((await rest.GetMarshalsSignInGroupsList(today.Id, DateTime.Now)).Single(g => g.GroupName == "Sector 3").MarshalsList, m => m.Cpr == "900202002");
            Assert.Equal("Winter Endurance Cup", (await rest.GetMarshalsSignInList("900202002")).Single().EventTitle);
            // One category with one round, whose MatshalsList holds the marshal.
            Assert.Contains((await rest.GetMyMarshalsCategorySignInList("880101001")).Single().Rounds.Single().MatshalsList, m => m.Cpr == "900202002");

            Assert.Equal("Added", (await rest.PostMarshalSignOutAsync(new ClsMarshalsSignOut { CPR = "900202002", EventId = today.Id, SignOutDateTime = DateTime.Now })).Status);
            // Sign-out is accepted once; a repeat gives Exist and the total rises by only one.
            Assert.Equal("Exist", (await rest.PostMarshalSignOutAsync(new ClsMarshalsSignOut { CPR = "900202002", EventId = today.Id, SignOutDateTime = DateTime.Now })).Status);
            Assert.Equal(signedOut + 1, await rest.GetTotalSignOutByEvent(today.Id, "880101001"));
            Assert.Contains((await rest.GetMarshalsSignOutList(today.Id, "880101001", Today)).marshalsSignOut, m => m.CPR == "900202002");
        }

        [Fact]
        public async Task AReportIsAddedListedAndDeletedButAnApprovedOneStays()
        {
            var report = new ClsIncReport { CPR = "920303003", SectorNumber = "5", PointNumber = "2", Description = "Oil on track", DateTime = DateTime.Today, Time = DateTime.Now };
            Assert.Equal("Added", await rest.PostIncidentReportAsync(report));
            var stored = (await rest.GetMyIncidentReportsAsync("920303003")).Single();
            Assert.Equal("Oil on track", stored.Description);
            // A new report starts with the status Sent.
            Assert.Equal("Sent", stored.Status);

            Assert.Equal("Deleted", await rest.DeleteIncidentReportAsync(stored.Id));
            Assert.Empty(await rest.GetMyIncidentReportsAsync("920303003"));
            // Deleting again gives Not Found, and report 1, already approved, is refused with Is
            // Approved.
            Assert.Equal("Not Found", await rest.DeleteIncidentReportAsync(stored.Id));
            Assert.Equal("Is Approved", await rest.DeleteIncidentReportAsync(1));
        }

        [Fact]
        public async Task ACallIsAddedAndDeletedButAReceivedOneStays()
        {
            Assert.Equal("Added", await rest.PostLogisticCallsAsync(new ClsLogisticCall { CPR = "920303003", Message = "Need water", SectorNumber = "5", PointNumber = "2", DateTime = DateTime.Now }));
            var call = (await rest.GetMyLogisticCalls("920303003")).Single();
            Assert.Equal("Omar Khalid", call.FullName);

            Assert.Equal("Deleted", await rest.DeleteLogisticCallAsync(call.Id));
            Assert.Empty(await rest.GetMyLogisticCalls("920303003"));
            // Call 1 has already been received, so its deletion is refused.
            Assert.Equal("Received", await rest.DeleteLogisticCallAsync(1));
        }

        [Fact]
        public async Task TheMinuteByMinuteProgrammeLinksToItsPdf()
        {
            var programme = (await rest.GetMinByMin()).First();
            Assert.Equal("Winter Endurance Cup Round 2", programme.EventTitle);
            Assert.Equal(3, programme.MinByMin.Count);

            var pdf = await new HttpClient().GetByteArrayAsync(programme.PdfUrl);
            // The first four bytes must be the PDF file signature.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.StartsWith(Harness.ServiceUrl, programme.PdfUrl);
        }
    }
}
