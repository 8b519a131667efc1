using Microsoft.AppCenter.Crashes;
using Plugin.ImageEdit;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : ContentPage
    {
        ZXingScannerPage scan = new ZXingScannerPage();

        public SignInPage()
        {
            InitializeComponent();
        }

        void hamburgerButton_Clicked(object sender, System.EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }

        async void btnScanCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                StackLayout overLayView = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 50, 0, 0)
                };

                // The cancel button is the only control added to the overlay drawn over the
                // camera.
                var btnCancel = new Button()
                {
                    Text = "CANCEL",
                    TextColor = Color.White,
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#0047cc"),
                    CornerRadius = 5,
                    Margin = new Thickness(20, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                btnCancel.Clicked += Abort_Clicked;
                overLayView.Children.Add(btnCancel);

                //Instantiate the ZXingScannerPage and provide the view that is overlaid on top of the camera
                scan = new ZXingScannerPage(customOverlay: overLayView);

                //Then you need to call the view created from the ZXingScannerPage:
                await Navigation.PushModalAsync(scan);

                //After that, we need to assign an event in order to get back the result of scanning
                scan.OnScanResult += (result) =>
                {
                    // Only the first result closes the scanner: scanning stops, and a code read
                    // again meanwhile is ignored.
                    if (!scan.IsScanning) return;
                    scan.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                {
                    // The scan callback arrives off the UI thread, so closing and updating the
                    // field go through the main thread.
                    await Navigation.PopModalAsync();

                    // Writes to the Entry directly; the Text binding pushes the value into the
                    // view model's CPR, so the submit command sees it.
                    txtCPR.Text = result.Text;
                });
                };
            }
            catch(Exception ex)
            {
                // Failures in building or showing the scanner are reported to App Center and the
                // page stays open.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "SignInPage", "btnScanCode_Clicked" } });
            }
        }

        private void Abort_Clicked(object sender, EventArgs e)
        {
            // Closing the modal is a navigation call, so it is marshalled to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Stops the camera before closing the modal; scan is the page made by the latest
                // scan tap.
                scan.IsScanning = false;
                await Navigation.PopModalAsync();
            });               
        }
    }
}
