using System;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace RalraVia.Views
{
    public partial class SignOutPage : ContentPage
    {
        public SignOutPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the scanner; the code it reads fills the CPR field, whose binding hands it to the
        /// view model.
        /// </summary>
        async void btnScanCode_Clicked(object sender, EventArgs e)
        {
            var btnCancel = new Button { Text = "CANCEL", TextColor = Color.White, FontSize = 18, BackgroundColor = Color.FromHex("#0047cc") };
            var scan = new ZXingScannerPage(customOverlay: new StackLayout { Children = { btnCancel } });
            btnCancel.Clicked += (s, a) => Device.BeginInvokeOnMainThread(async () =>
            {
                scan.IsScanning = false;
                await Navigation.PopModalAsync();
            });
            scan.OnScanResult += (result) =>
            {
                // Only the first result closes the scanner; a code read again meanwhile is ignored.
                if (!scan.IsScanning) return;
                scan.IsScanning = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopModalAsync();
                    txtCPR.Text = result.Text;
                });
            };
            await Navigation.PushModalAsync(scan);
        }
    }
}
