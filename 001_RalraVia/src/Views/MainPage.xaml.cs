using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using LayoutOptions = Xamarin.Forms.LayoutOptions;

namespace RalraVia.Views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Replaced with a new scanner page on every scan button press; Abort_Clicked stops and
        /// pops whichever page this field holds at that moment.
        /// </summary>
        ZXingScannerPage scan = new ZXingScannerPage();
        public MainPage()
        {
            InitializeComponent();
        }
        private void hamburgerButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        private void btnScanCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                var overlay = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 50, 0, 0)
                };

                var btnCancel = new Button
                {
                    Text = "CANCEL",
                    TextColor = Color.White,
                    FontSize = 18,
                    BackgroundColor = Color.FromHex("#0047cc"),
                    CornerRadius = 5,
                    Margin = new Thickness(20, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                };
                btnCancel.Clicked += Abort_Clicked;
                overlay.Children.Add(btnCancel);
                // The overlay is laid over the camera view, so the cancel button sits on top of
                // the live preview while scanning.
                scan = new ZXingScannerPage(null, overlay);

                Device.BeginInvokeOnMainThread(async () => {
                    // Launch an async-style QR scanner
                    await Navigation.PushModalAsync(scan);
                });

                // The handler runs off the UI thread, so the pop and the text update are
                // marshalled back to the main thread.
                scan.OnScanResult += (result) => {
                    Device.BeginInvokeOnMainThread(async () => {
                        // Pop the page and show the result
                        await Navigation.PopModalAsync();
                        txtCPR.Text = result.Text;
                    });
                };
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string>
                {
                    { "MainPage", "btnScanCode_Clicked" }
                };
                // Only exceptions thrown while building and wiring the page land here; failures
                // inside the queued async lambdas are not caught by this block.
                Crashes.TrackError(ex, attributes);
            }
        }

        private void Abort_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Scanning is stopped before the pop so no result fires while the page is closing.
                scan.IsScanning = false;
                await Navigation.PopModalAsync();
            });
        }

        public void AddMessage(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }
    }
}
