/*
 * Checks the app's start: it opens at the login page, the local store keeps one account per CPR,
 * and the Android list renderer styles the list. The harness is started first in each test that
 * needs the app, including the local-store test. The renderer is found through the assembly's
 * export attribute and built by reflection, just as the platform would.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RalraVia.Droid;
using RalraVia.Models;
using RalraVia.Renderers;
using RalraVia.ViewModels;
using RalraVia.Views;
using Syncfusion.ListView.XForms.Android;
using Xamarin.Forms;
using Xunit;
using static RalraVia.Models.MarshalAppTables;

namespace RalraVia.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppOpensAtTheLoginPage()
        {
            // Starts the app without logging in.
            var harness = Harness.Start();

            var page = Assert.IsType<LoginPage>(harness.Top);
            Assert.IsType<LoginPageViewModel>(page.BindingContext);
            Assert.Contains("button Sign Up", harness.Phone.Render());
        }

        [Fact]
        public async Task TheLocalServiceKeepsOneAccountPerCpr()
        {
            // Called only so the app is running before the local service is used.
            Harness.Start();
            var local = new LocalService();

            Assert.True(await local.InsertUserAccount(new TblUsersAccount { CPR = "100000001", Password = "secret" }));
            // A second insert for the same CPR returns false.
            Assert.False(await local.InsertUserAccount(new TblUsersAccount { CPR = "100000001" }));

            var stored = await local.GetUserAccount("100000001");
            // After both inserts the stored account has a null Password.
            Assert.Null(stored.Password);
            // An unknown CPR returns null.
            Assert.Null(await local.GetUserAccount("100000002"));
        }

        [Fact]
        public void TheListRendererHidesScrollbarsDividersAndSelectionButNotForADetachedList()
        {
            // Single requires exactly one export mapping CustomListView in the Android assembly.
            var export = typeof(MainActivity).Assembly.GetCustomAttributes<ExportRendererAttribute>().Single(a => a.Handler == typeof(CustomListView));
            // The export's Target type is instantiated by reflection and cast to the list view
            // renderer.
            var renderer = (ListViewRenderer)System.Activator.CreateInstance(export.Target);

            renderer.SetElement(new CustomListView());

            Assert.False(renderer.Control.VerticalScrollBarEnabled);
            Assert.False(renderer.Control.HorizontalScrollBarEnabled);
            Assert.False(renderer.Control.FooterDividersEnabled);
            // The selector is set to transparent, so tapped rows show no highlight.
            Assert.Equal(Android.Resource.Color.Transparent, renderer.Control.Selector);

            renderer.Control.VerticalScrollBarEnabled = true;
            // Detaching the element must not reapply the styling, so the manually enabled
            // scrollbar stays on.
            renderer.SetElement(null);
            Assert.True(renderer.Control.VerticalScrollBarEnabled);
        }
    }
}
