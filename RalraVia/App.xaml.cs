/*
 * Sets up the shared application: the dependency container registers the REST and local services
 * and every page that can be navigated to, and start-up chooses the first page from the local
 * database. The database is created on first access of Database and then kept in a static field,
 * so all pages share one instance. SelectedEvent and MarshalPhotoUrl are static values that any
 * page can read or set. Properties["CPR"] holds the logged-in account's CPR, which the view models
 * read whenever they call the server for the current marshal.
 */
using Prism;
using Prism.Ioc;
using Prism.Plugin.Popups;
using RalraVia.Data;
using RalraVia.Models;
using RalraVia.Services;
using RalraVia.Views;
using System.Linq;
using Xamarin.Forms;
using static RalraVia.Models.MarshalAppTables;

namespace RalraVia
{
    public partial class App
    {
        static MarshalAppDatabase database;

        /// <summary>
        /// The local database, opened on first use in the file the platform gives for it.
        /// </summary>
        public static MarshalAppDatabase Database => database ?? (database = new MarshalAppDatabase(DependencyService.Get<IFileHelper>().GetLocalFilePath("MarshalApp.db3")));

        /// <summary>
        /// The event chosen on the home page, read by the sign-in and sign-out pages.
        /// </summary>
        public static ClsEvents SelectedEvent { get; set; }

        public static string MarshalPhotoUrl { get; set; }

        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// Opens the home page for the account still logged in on this phone, else the login page.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the App.xaml resources before navigation creates any page.
            InitializeComponent();

            // Picks the first stored account flagged LoggedIn. If several rows carry the flag,
            // table order decides which one is used, and an empty table gives null.
            var user = (await Database.GetItemsAsync<TblUsersAccount>()).FirstOrDefault(u => u.LoggedIn);
            // Stores the CPR, or null when nobody is logged in, under the key the view models
            // read.
            Properties["CPR"] = user?.CPR;
            // The path starts with a NavigationPage so the chosen page gets a navigation bar and a
            // back stack for later NavigateAsync calls.
            await NavigationService.NavigateAsync(user != null ? "NavigationPage/MainPage" : "NavigationPage/LoginPage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registers the Prism popups plugin's navigation service in place of the default one,
            // so popup pages can be navigated to.
            containerRegistry.RegisterPopupNavigationService();
            // One RestService instance serves every view model, while a new LocalService is built
            // each time one is resolved.
            containerRegistry.RegisterSingleton<IRestService, RestService>();
            containerRegistry.Register<ILocalService, LocalService>();

            // Every page name used in a navigation path must be registered here, or NavigateAsync
            // with that name fails.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<AddIncidentReportPage>();
            containerRegistry.RegisterForNavigation<AddLogisticCallPage>();
            containerRegistry.RegisterForNavigation<CalendarPage>();
            containerRegistry.RegisterForNavigation<ConfirmSignInModal>();
            containerRegistry.RegisterForNavigation<DrawIncidentPage>();
            containerRegistry.RegisterForNavigation<ForgotPasswordPage>();
            containerRegistry.RegisterForNavigation<IncidentReports>();
            containerRegistry.RegisterForNavigation<LiveTimingPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<LogisticCallsPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<MarshalDetailsPage>();
            containerRegistry.RegisterForNavigation<MinByMinPDFPage>();
            containerRegistry.RegisterForNavigation<MinByMinPage>();
            containerRegistry.RegisterForNavigation<MyEventsPage>();
            containerRegistry.RegisterForNavigation<MyIdPage>();
            containerRegistry.RegisterForNavigation<MyMarshalsListPage>();
            containerRegistry.RegisterForNavigation<MyMarshalsSignInDetailsPage>();
            containerRegistry.RegisterForNavigation<MyMarshalsSignInPage>();
            containerRegistry.RegisterForNavigation<MyMarshalsSignInRoundsPage>();
            containerRegistry.RegisterForNavigation<ProfilePage>();
            containerRegistry.RegisterForNavigation<RoundsCalendarPage>();
            containerRegistry.RegisterForNavigation<SelectDate2ModalPage>();
            containerRegistry.RegisterForNavigation<SelectDateModalPage>();
            containerRegistry.RegisterForNavigation<SelectEventModalPage>();
            containerRegistry.RegisterForNavigation<SelectTimeModalPage>();
            containerRegistry.RegisterForNavigation<SignInDetailPage>();
            containerRegistry.RegisterForNavigation<SignInHistoryPage>();
            containerRegistry.RegisterForNavigation<SignInListPage>();
            containerRegistry.RegisterForNavigation<SignInPage>();
            containerRegistry.RegisterForNavigation<SignOutListPage>();
            containerRegistry.RegisterForNavigation<SignOutPage>();
            containerRegistry.RegisterForNavigation<SignUpPage>();
            containerRegistry.RegisterForNavigation<SigninGroupDetailPage>();
            containerRegistry.RegisterForNavigation<ViewIncidentReportPage>();
        }
    }
}
