// Stand-in for Syncfusion.SfBarcode.XForms: a barcode view holding the text it encodes.
using Xamarin.Forms;

namespace Syncfusion.SfBarcode.XForms
{
    public enum BarcodeSymbolType { QRCode, Code128 }

    /// <summary>
    /// Stores Text only; no barcode is drawn, unlike Syncfusion's SfBarcode.
    /// </summary>
    public class SfBarcode : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfBarcode));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public BarcodeSymbolType Symbology { get; set; }
        public bool ShowText { get; set; }
    }
}
