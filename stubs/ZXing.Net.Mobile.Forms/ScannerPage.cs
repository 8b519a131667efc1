// Stand-in for ZXing.Net.Mobile.Forms: a scanner page with no camera; it shows its overlay and
// raises OnScanResult with what the device reads.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public ZXingScannerPage(object options = null, View customOverlay = null)
        {
            Content = customOverlay;
        }

        public bool IsScanning { get; set; } = true;

        public event ScanResultDelegate OnScanResult;
    }
}
